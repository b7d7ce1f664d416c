/*
 * Builds the fixed-width text body of a drop-off slip from the form's slipItems, with one method
 * per layout; each returns a string of lines padded with PadLeft and PadRight.
 * getHouseHoldBodyString lists only items whose ItemCode contains "O", getShirtBodyString_42Cols
 * lists only L-coded shirt items, and getBodyString_42Cols lists every item, sums pieces and
 * amounts per category and writes those totals into slip. All three reset Page_boBox and set it
 * again when a shirt line mentions a box, so the flag reflects whichever method ran last; only the
 * 42-column body resets and refills the Page_ piece counters. In the household and shirt layouts a
 * future-priced option prints "A: LATER" instead of an amount and sets slip.InvoiceStatusCode to
 * 2. Each method catches any exception, logs it, shows a message box and returns the text it built
 * before the failure.
 */
using System;
using System.Linq;

namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Returns one block per item whose ItemCode contains "O": a header line, then that item's
        /// options joined by commas and wrapped near 33 characters. Option objects are changed in
        /// place by the Comment join below. If no item matches, the result is "".
        /// </summary>
        string getHouseHoldBodyString()
        {
            string strBody = "";
            int newDcPcs = 0;
            int newLdPcs = 0;
            int newPoPcs = 0;
            int newAlPcs = 0;
            int newOtPcs = 0;
            int newShirtPcs = 0;
            decimal newDcAmt = 0;
            decimal newLdAmt = 0;
            decimal newPoAmt = 0;
            decimal newAlAmt = 0;
            decimal newOtAmt = 0;
            decimal newShirtAmt = 0;
            // Cleared at the start of every call; in this method the switch below is the only
            // place that sets it again.
            Page_boBox = false;

            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    //// COMBINE HOUSEHOLD ITEMS
                    if (mySlipItem.ItemCode.Contains("O"))
                    {
                        // Header line: group code, quantity right-aligned in 2 columns (3 becomes
                        // " 3"), two spaces, description padded to 33, then nine spaces. PadRight
                        // never shortens, so a description longer than 33 characters makes the
                        // line longer.
                        string singleLine = "";
                        // charOver counts the lines the options take: it stays 1 until the first
                        // wrap and goes up by one for each wrap; the price logic below acts only
                        // while it is 1.
                        int charOver = 1;           
                        singleLine = getCurrentGroupCode(mySlipItem.GroupID);
                        singleLine += mySlipItem.Quantity.ToString().PadLeft(2);
                        singleLine += "  ";
                        singleLine += mySlipItem.ItemDescription.PadRight(33);
                        singleLine += "         \n";

                        // Pieces add UnitPieces times Quantity (2 items of 3 pieces add 6), and
                        // amounts add the matching per-category amount field. Two-letter codes
                        // starting with A count toward the alteration totals as well as their base
                        // category.
                        switch (mySlipItem.ItemCode)
                        {
                            case "D": newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newDcAmt += mySlipItem.DCAmount;   break;
                            case "L": newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);  newLdAmt += mySlipItem.LDAmount;
                                {
                                    // Shirt detection uses ToUpper, so any casing matches; a
                                    // description that contains both SHIRT and BOX also sets
                                    // Page_boBox.
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        newShirtAmt += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                }
                                break;
                            case "A": newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newAlAmt += mySlipItem.ALAmount;   break;
                            case "P": newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newPoAmt += mySlipItem.POAmount;   break;
                            case "O": newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newOtAmt += mySlipItem.OTAmount;   break;
                            case "AD": newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                {
                                    newDcAmt += mySlipItem.DCAmount;   newAlAmt += mySlipItem.ALAmount;
                                }
                                break;
                            case "AL": newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                {
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        newShirtAmt += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    newLdAmt += mySlipItem.LDAmount;   newAlAmt += mySlipItem.ALAmount;
                                }
                                break;
                            case "AP": newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                {
                                    newPoAmt += mySlipItem.POAmount;
                                    newAlAmt += mySlipItem.ALAmount;
                                }
                                break;
                            case "AO": newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                {
                                    newOtAmt += mySlipItem.OTAmount;
                                    newAlAmt += mySlipItem.ALAmount;
                                }
                                break;
                        }
                        // A null option list leaves only the header line, and an empty list adds
                        // nothing because x stays "".
                        if (mySlipItem.listSlipItemOptions != null)
                        {
                            // line is the option's index in the list, and x collects the option
                            // text, which may span several lines.
                            int line = 0;
                            string x = "";
                            foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                            {
                                // An empty Comment is skipped, so nothing extra is added to the
                                // description, and so is one the description already ends with.
                                if (mySlipItemOption.Comment != "" && !mySlipItemOption.Description.EndsWith(mySlipItemOption.Comment ?? "", StringComparison.Ordinal))
                                {
                                    // The join writes back to the option object, so it stays after
                                    // the call; the EndsWith test stops a later call from
                                    // appending the same Comment again. A null Comment passes the
                                    // first test, but EndsWith("") is true, so it is skipped too.
                                    mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                }

                                // Only the last physical line of x is measured, so lines that
                                // already wrapped do not count. For the first option x is "" and
                                // Split still returns one element, so lastLine is "".
                                string lastLine = x.Split('\n').LastOrDefault();
                                // headRoom and secondPart count whole 33-character blocks before
                                // and after the option is added, and a larger secondPart means the
                                // option would cross a block boundary. Example: a 30-character
                                // last line and option "1 Hem" give 30 + 2 + 1 + 3 = 36, so 36 /
                                // 33 = 1 is more than 30 / 33 = 0 and the option wraps.
                                int headRoom = lastLine.Length / 33;
                                int secondPart = (lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;

                                // The first option always opens the block with a five-space
                                // indent, whatever its length.
                                if (line == 0)
                                {
                                    x = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    // With exactly one option on an item whose code starts with A,
                                    // no later option will place the price, so it goes here. The
                                    // text is padded to 38 and the price is right-aligned in 10,
                                    // giving 48 columns; SubtotalAL 12.5 gives " A: $12.50". Text
                                    // longer than 38 pushes the price right.
                                    if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        // A future-priced option prints LATER instead of an amount
                                        // and sets the slip's InvoiceStatusCode to 2; nothing in
                                        // this file sets it back.
                                        if (mySlipItemOption.isFuturePrice)    {   x = x.PadRight(38) + "A: LATER".PadLeft(10);   slip.InvoiceStatusCode = 2;   }
                                        else    {   x = x.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                    }

                                }
                                else if (secondPart > headRoom)
                                {
                                    // On the first wrap of an item whose code contains 'A', the
                                    // price goes onto the line being closed, so it sits beside the
                                    // first line of options. Later wraps, with charOver above 1,
                                    // only break the line. The LATER test looks at the whole
                                    // option list, so one future-priced option anywhere shows
                                    // LATER.
                                    if(charOver == 1 && System.Linq.Enumerable.Contains(mySlipItem.ItemCode, 'A'))
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)    {   x = x.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;   slip.InvoiceStatusCode = 2;   }
                                            else    {   x = x.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                        }
                                        else
                                        {
                                            // When the current option is not future-priced, the
                                            // line break is added here together with the price, as
                                            // in the branch above.
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)    {   x = x.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;   slip.InvoiceStatusCode = 2;   }
                                            else    {   x = x.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;   }
                                        }
                                    }
                                    else    {   x = x + Environment.NewLine;   }

                                    // The option that caused the wrap starts the new line with the
                                    // same five-space indent.
                                    x = x + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    charOver = charOver + 1;
                                }
                                else if (charOver == 1 && mySlipItem.listSlipItemOptions.Count - 1 == line)
                                {
                                    // Reached only while nothing has wrapped and this is the last
                                    // option. It joins with a comma, and an item whose code
                                    // contains 'A' gets its price here because no wrap has placed
                                    // it. Middle options that fit are joined with ", " by the
                                    // final else.
                                    x = x + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    if (System.Linq.Enumerable.Contains(mySlipItem.ItemCode, 'A'))
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                        {    x = x.PadRight(38) + "A: LATER".PadLeft(10);   slip.InvoiceStatusCode = 2;   }
                                        else
                                        {    x = x.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                    }
                                }
                                else    {    x = x + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;    }

                                line++;
                            }
                            if (x != "")    {   singleLine += x + "\n";   }
                        }
                        // Item blocks are appended in slipItems order, with no blank line between
                        // them.
                        strBody += singleLine;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // On any exception the error is logged and shown, and the blocks finished before
                // the failure are returned; the block being built is dropped.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
            }

            return strBody;
        }
        
        /// <summary>
        /// Lists every item in 42 columns: a header with the price, then alteration lines, then
        /// other options. The per-category piece and amount totals are written to slip only when
        /// every item is processed, and the Page_ piece counters and box flag are rebuilt in the
        /// same pass.
        /// </summary>
        string getBodyString_42Cols()
        {
            // x is the description width and y the price width; with the six-space indent an
            // alteration line is 6 + 26 + 10 = 42 characters.
            int x = 26; /// CHARACTER QTY FOR THE DESCRIPTION + ADDITIONAL CHARGES
            int y = 10;
            string singleLine = "";
            int newDcPcs = 0;
            int newLdPcs = 0;
            int newAlPcs = 0;
            int newPoPcs = 0;
            int newOtPcs = 0;
            int newShirtPcs = 0;
            decimal newDcAmt = 0;
            decimal newLdAmt = 0;
            decimal newAlAmt = 0;
            decimal newPoAmt = 0;
            decimal newOtAmt = 0;
            decimal newShirtAmt = 0;

            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            Page_boBox = false;
            // The Page_ counters are zeroed here and rebuilt only by the loop below, so they match
            // the items of the latest call.
            Page_intLaundryPcs = 0;
            Page_intShirtPcs = 0;
            Page_intBoxPcs = 0;
            Page_intHHPcs = 0;
            string tmpBox = "";
            string tmpStarch = "";
            string tmpAdditional = "";
            string tmpComment = "";
            string tmpOption = "";
            int iOption = 0;

            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    string tmpSingleLine = "";
                    switch (mySlipItem.ItemCode)
                    {
                        case "D":  newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newDcAmt += mySlipItem.DCAmount;   break;
                        // A laundry description containing LBS counts as one piece whatever its
                        // Quantity, so Quantity 12 still adds 1; other laundry lines add
                        // UnitPieces times Quantity.
                        case "L":
                            {
                                if (mySlipItem.ItemDescription.ToUpper().Contains("LBS"))    {    newLdPcs++;    Page_intLaundryPcs++;    }
                                else
                                {
                                    newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    Page_intLaundryPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                }
                                newLdAmt += mySlipItem.LDAmount;
                                // Shirt lines feed the shirt totals; a shirt line that also says
                                // BOX sets Page_boBox and adds its pieces to Page_intBoxPcs.
                                if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    newShirtAmt += mySlipItem.ShirtAmount;
                                    Page_intShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        Page_intBoxPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    }
                                }
                            }
                            break;
                        case "A": newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newAlAmt += mySlipItem.ALAmount;   break;
                        case "P": newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newPoAmt += mySlipItem.POAmount;   break;
                        // Only O and AO items add to Page_intHHPcs.
                        case "O": newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);   newOtAmt += mySlipItem.OTAmount;
                            Page_intHHPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            break;
                        // Combined codes split the item's money: SubtotalButAL goes to the base
                        // category and SubtotalAL to alterations. Pieces count in both, so an AD
                        // item of 2 pieces adds 2 to the DC pieces and 2 to the AL pieces.
                        case "AD": newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            {
                                newDcAmt += mySlipItem.SubtotalButAL;   newAlAmt += mySlipItem.SubtotalAL;
                            }
                            break;
                        // AL does not use the LBS rule of plain L; its laundry pieces are always
                        // UnitPieces times Quantity.
                        case "AL": newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            {
                                Page_intLaundryPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    newShirtAmt += mySlipItem.SubtotalButAL;
                                    Page_intShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        Page_intBoxPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    }
                                }
                                newLdAmt += mySlipItem.SubtotalButAL;   newAlAmt += mySlipItem.SubtotalAL;
                            }
                            break;
                        case "AP":   newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            {
                                newPoAmt += mySlipItem.SubtotalButAL;   newAlAmt += mySlipItem.SubtotalAL;
                            }
                            break;
                        case "AO":   newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            {
                                newOtAmt += mySlipItem.SubtotalButAL;   newAlAmt += mySlipItem.SubtotalAL;
                                Page_intHHPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                            }
                            break;
                    }
                    // The option buffers are reset for each item, so an item without options
                    // prints none of the previous item's options.
                    tmpBox = "";
                    tmpStarch = "";
                    tmpComment = "";
                    tmpAdditional = "";
                    tmpOption = "";
                    iOption = 0;
                    // A null option list leaves every buffer empty, so the item prints only its
                    // header line.
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                        {
                            // Each option goes into exactly one bucket, tested in this order: BOX,
                            // then STARCH, then IsAlteration, and otherwise additional. An option
                            // with both BOX and STARCH counts only as box. Box and starch text is
                            // appended straight after the item description, with no separator.
                            if (mySlipItemOption.Description.ToUpper().Contains("BOX"))    {   tmpBox += "BOX";   }
                            else if (mySlipItemOption.Description.ToUpper().Contains("STARCH"))    {   tmpStarch = tmpStarch + mySlipItemOption.Description;   }
                            else if (mySlipItemOption.IsAlteration)
                            {
                                // The first alteration carries the item's SubtotalAL as "A:$"
                                // right-aligned in 10 columns on its first line; later alterations
                                // print no price.
                                if (iOption == 0)
                                {
                                    // The alteration text is quantity, description and Comment
                                    // joined by spaces; a text of at most 26 characters fits on
                                    // one line.
                                    string lastLine = mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + " " + mySlipItemOption.Comment;
                                    if (lastLine.Length <= x)
                                    {
                                        // Example: "1 Hem" is padded to 26 after six spaces, then
                                        // SubtotalAL 8 gives "A:$8.00" padded to "   A:$8.00", 42
                                        // characters in all.
                                        tmpComment = "      " + (mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + " " + mySlipItemOption.Comment).PadRight(x);
                                        tmpComment = tmpComment + ("A:$" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(y);
                                    }
                                    else
                                    {
                                        // Word wrap to x characters. A word moves to a new line
                                        // when the current part, a joining space and the word are
                                        // longer than x, so a kept line is at most x characters
                                        // and longer text always wraps. Example with x = 26: "1 Shorten sleeves
                                        // and take in waist" breaks before the word that would
                                        // push the part past 26.
                                        string[] sentence = lastLine.Split(' ');
                                        // part holds the words of the line being filled, and i2
                                        // stays 1 until the first line, the one with the price,
                                        // has been written.
                                        string part = "";
                                        int i2 = 1;
                                        for (int i = 0; i < sentence.Count(); i++)
                                        {
                                            if (i == 0)    {   part = sentence[i];   }
                                            else if (part.Length + 1 + sentence[i].Length > x)
                                            {
                                                // The first full line replaces tmpComment, which is
                                                // empty for an item's first alteration, and carries
                                                // the price.
                                                if (i2 == 1)
                                                {
                                                    tmpComment = "      " + part.PadRight(x);
                                                    tmpComment = tmpComment + ("A:$" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(y);
                                                    part = sentence[i];
                                                    i2++;
                                                }
                                                else
                                                {
                                                    // Later full lines start on a new line with the same
                                                    // six-space indent and no price.
                                                    tmpComment = tmpComment + "\n      " + part.PadRight(x);
                                                    part = sentence[i];
                                                }
                                            }
                                            else    {   part = part + " " + sentence[i];   }
                                        }
                                        // The leftover words go on a final line indented eight
                                        // spaces instead of six.
                                        if (part.Length > 0)    {   tmpComment = tmpComment + "\n        " + part;   }
                                    }
                                    iOption++;
                                }
                                else
                                {
                                    // Later alterations always start on a new line; a short one is
                                    // padded to 26 with no price column.
                                    string lastLine = mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + " " + mySlipItemOption.Comment;
                                    if (lastLine.Length <= x)    {   tmpComment = tmpComment + "\n      " + (mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + " " + mySlipItemOption.Comment).PadRight(x);   }                                    
                                    else
                                    {
                                        // Same wrapping as the first alteration, but without a
                                        // price: each full line starts with a newline and six
                                        // spaces, and the remainder gets eight.
                                        string[] sentence = lastLine.Split(' ');
                                        string tmpSentence = "";
                                        int i2 = 1;
                                        for (int i = 0; i < sentence.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                tmpSentence = sentence[i];
                                                i2 = 1;
                                            }
                                            else if (tmpSentence.Length + sentence[i].Length > x)
                                            {
                                                if (i2 == 1)    {   tmpComment = tmpComment + "\n      " + tmpSentence.PadRight(x);   tmpSentence = sentence[i];   }
                                                else    {   tmpComment = tmpComment + "\n      " + tmpSentence.PadRight(x);   tmpSentence = sentence[i];   }
                                            }
                                            else    {   tmpSentence = tmpSentence + " " + sentence[i];   }
                                        }
                                        if (tmpSentence.Length > 0)    {   tmpComment = tmpComment + "\n        " + tmpSentence;   }
                                    }
                                    iOption++;
                                }
                            }
                            else    {   tmpAdditional = tmpAdditional + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + " " + mySlipItemOption.Comment;   }
                        }
                        // Additional options were collected as ", quantity description comment"
                        // pieces, so removing the first ", " leaves a list. With empty Comments,
                        // "1 Button" and "2 Patch" become "1 Button , 2 Patch ".
                        if (tmpAdditional.Length > 0)
                        {
                            if (tmpAdditional.Substring(0, 2) == ", ")    {   tmpAdditional = tmpAdditional.Substring(2);   }
                            // Wrapped to 26 like the alterations. Split(' ') yields empty strings
                            // for doubled or trailing spaces, and these are joined back as extra
                            // spaces.
                            string[] sentence = tmpAdditional.Split(' ');
                            string tmpSentence = "";
                            int i2 = 1;
                            for (int i = 0; i < sentence.Count(); i++)
                            {
                                if (i == 0)
                                {
                                    tmpSentence = sentence[i];
                                    i2 = 1;
                                }
                                else if (tmpSentence.Length + sentence[i].Length > x)
                                {
                                    if (i2 == 1)
                                    {
                                        // Each full line goes into tmpOption on a new line with a
                                        // six-space indent.
                                        tmpOption = tmpOption + "\n      " + tmpSentence.PadRight(x);
                                        tmpSentence = sentence[i];
                                    }
                                    else
                                    {
                                        tmpOption = tmpOption + "\n      " + tmpSentence.PadRight(x);
                                        tmpSentence = sentence[i];
                                    }
                                }
                                else    {   tmpSentence = tmpSentence + " " + sentence[i];   }
                            }
                            // The remainder goes on its own line only when earlier lines exist;
                            // otherwise it is the whole option text, with six spaces and no
                            // leading newline.
                            if (tmpSentence.Length > 0)    
                            {
                                if (tmpOption.Length > 0)    {   tmpOption = tmpOption + "\n      " + tmpSentence;   }
                                else    {   tmpOption = tmpOption + "      " + tmpSentence;   }
                            }
                        }
                    }
                    // Item header: a space, the group code, quantity in 2 columns, two spaces,
                    // description plus box and starch text padded to 26, then SubtotalButAL
                    // right-aligned in 10 columns (7.5 gives "     $7.50"). SubtotalAL appears
                    // only on the first alteration line.
                    tmpSingleLine = " " + getCurrentGroupCode(mySlipItem.GroupID);
                    tmpSingleLine += mySlipItem.Quantity.ToString().PadLeft(2);
                    tmpSingleLine += "  ";
                    // PadRight does not truncate, so a description with its box and starch text
                    // longer than 26 shifts the price to the right.
                    tmpSingleLine += (mySlipItem.ItemDescription + tmpBox + tmpStarch).PadRight(x);
                    tmpSingleLine += ("$" + mySlipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(y);
                    tmpSingleLine += "\n";
                    // Alteration lines follow the header, then the wrapped additional options.
                    tmpSingleLine += tmpComment;
                    tmpSingleLine += tmpOption;
                    // After the first item, singleLine already holds a header of at least 42
                    // characters, which is more than 26. So every later item starts with an extra
                    // newline, leaving a blank line between items.
                    if (singleLine.Length > x)    {   tmpSingleLine = "\n" + tmpSingleLine;   }
                    singleLine += tmpSingleLine;
                }

                // The totals reach slip only after every item is processed; an exception earlier
                // skips these assignments, and slip keeps its previous totals.
                slip.DCPcs = newDcPcs;    slip.LDPcs = newLdPcs;    slip.ALPcs = newAlPcs;    slip.POPcs = newPoPcs;    slip.OTPcs = newOtPcs;    slip.ShirtPcs = newShirtPcs;
                slip.DCAmt = newDcAmt;    slip.LDAmt = newLdAmt;    slip.POAmt = newPoAmt;    slip.ALAmt = newAlAmt;    slip.OTAmt = newOtAmt;    slip.ShirtAmt = newShirtAmt;
            }
            catch (System.Exception ex)
            {
                // On error, the items finished so far are still returned with the closing newline.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            // The body always ends with one extra newline, so an empty slipItems returns "\n".
            return singleLine + "\n";
        }

        /// <summary>
        /// Lists only shirt items whose code contains L, each with a header padded to 27 and its
        /// options wrapped near 27 characters, with prices at column 32. When the options mention
        /// starch, the starch level, and a box if one is named, moves from the option text into the
        /// header.
        /// </summary>
        string getShirtBodyString_42Cols()
        {
            string singleLine = "";
            int newDcPcs = 0;
            int newLdPcs = 0;
            int newAlPcs = 0;
            int newPoPcs = 0;
            int newOtPcs = 0;
            int newShirtPcs = 0;
            decimal newDcAmt = 0;
            decimal newLdAmt = 0;
            decimal newAlAmt = 0;
            decimal newPoAmt = 0;
            decimal newOtAmt = 0;
            decimal newShirtAmt = 0;
            // Cleared for this pass; it is set again by the switch or by the starch-and-box
            // handling below.
            Page_boBox = false;

            try
            {
                foreach (Model.SlipItem mySlipItem in slipItems)
                {
                    //// COMBINE SHIRTS
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // This test is case-sensitive and accepts only Shirt or SHIRT, while the
                        // switch below tests with ToUpper.
                        if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") ||
                            mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts"))
                        {
                            string singleLine_shirt = "";
                            int charOver = 1;
                            // Header line: group code, quantity in 2 columns, two spaces,
                            // description padded to 27, eleven spaces and a newline. The starch
                            // handling below measures this first line to size the rebuilt header.
                            singleLine_shirt = getCurrentGroupCode(mySlipItem.GroupID);
                            singleLine_shirt += mySlipItem.Quantity.ToString().PadLeft(2);
                            singleLine_shirt += "  ";
                            singleLine_shirt += mySlipItem.ItemDescription.PadRight(27);
                            singleLine_shirt += "           \n";

                            // Same counting rules as in getHouseHoldBodyString.
                            switch (mySlipItem.ItemCode)
                            {
                                case "D": newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newDcAmt += mySlipItem.DCAmount;  break;
                                case "L": newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newLdAmt += mySlipItem.LDAmount;
                                    {
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                        {
                                            newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                            newShirtAmt += mySlipItem.ShirtAmount;
                                            if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            {
                                                Page_boBox = true;
                                            }
                                        }
                                    }
                                    break;
                                case "A": newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlAmt += mySlipItem.ALAmount; break;
                                case "P": newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newPoAmt += mySlipItem.POAmount; break;
                                case "O": newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newOtAmt += mySlipItem.OTAmount; break;
                                case "AD": newDcPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    {
                                        newDcAmt += mySlipItem.DCAmount; newAlAmt += mySlipItem.ALAmount;
                                    }
                                    break;
                                case "AL": newLdPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    {
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                        {
                                            newShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                            newShirtAmt += mySlipItem.ShirtAmount;
                                            if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            {
                                                Page_boBox = true;
                                            }
                                        }
                                        newLdAmt += mySlipItem.LDAmount; newAlAmt += mySlipItem.ALAmount;
                                    }
                                    break;
                                case "AP": newPoPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    {
                                        newPoAmt += mySlipItem.POAmount;
                                        newAlAmt += mySlipItem.ALAmount;
                                    }
                                    break;
                                case "AO": newOtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); newAlPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    {
                                        newOtAmt += mySlipItem.OTAmount;
                                        newAlAmt += mySlipItem.ALAmount;
                                    }
                                    break;
                            }
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                int line = 0;
                                string x = "";
                                foreach (Model.SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    // The Comment is joined onto the option's Description in
                                    // place, so the option object keeps the longer text after this
                                    // method returns.
                                    if (mySlipItemOption.Comment != "")
                                    {
                                        mySlipItemOption.Description = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                     
                                    string lastLine = x.Split('\n').LastOrDefault();
                                    // Same wrap test as the household body, but with 27-character
                                    // blocks.
                                    int headRoom = lastLine.Length / 27;
                                    int secondPart = (lastLine + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 27;

                                    if (line == 0)    
                                    {   
                                        x = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        // With a single option on an item whose code starts with
                                        // A, the price is placed at once: text padded to 32 plus a
                                        // 10-wide price gives a 42-column line.
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (mySlipItemOption.isFuturePrice)    {   x = x.PadRight(32) + "A: LATER".PadLeft(10);   slip.InvoiceStatusCode = 2;   }
                                            else    {   x = x.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                        }
                                        
                                    }
                                    else if (secondPart > headRoom)
                                    {
                                        // The first wrap of an item whose code contains 'A' puts
                                        // the price on the line being closed; later wraps only
                                        // break the line.
                                        if (charOver == 1 && System.Linq.Enumerable.Contains(mySlipItem.ItemCode, 'A'))
                                        {
                                            if (mySlipItemOption.isFuturePrice)
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)    {   x = x.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;   slip.InvoiceStatusCode = 2;   }
                                                else    {   x = x.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                            }
                                            else
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)    {   x = x.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;   slip.InvoiceStatusCode = 2;   }
                                                else    {   x = x.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;   }
                                            }
                                        }
                                        else    {   x = x + Environment.NewLine;   }

                                        x = x + "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        charOver = charOver + 1;
                                    }
                                    else if (charOver == 1 && mySlipItem.listSlipItemOptions.Count - 1 == line)
                                    {
                                        // The last option, with no wrap so far, joins with a
                                        // comma; for items whose code contains 'A', the price
                                        // follows.
                                        x = x + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        if (System.Linq.Enumerable.Contains(mySlipItem.ItemCode, 'A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)    {   x = x.PadRight(32) + "A: LATER".PadLeft(10);   slip.InvoiceStatusCode = 2;   }
                                            else    {   x = x.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);   }
                                        }
                                    }
                                    else    {   x = x + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;   }
                                    line++;
                                }
                                // Starch handling runs only when the text contains Starch or
                                // STARCH; other casings, such as all lower case, skip it and print
                                // x as built.
                                if (x.Contains("Starch") || x.Contains("STARCH"))
                                {
                                    // xx[0] is the header's first line; xxx keeps its length minus
                                    // one, taken before trimming, to size the rebuilt header.
                                    string[] xx = singleLine_shirt.Split('\n');
                                    int xxx = xx[0].Length - 1;
                                    xx[0] = xx[0].TrimEnd();
                                    xx[1] = xx[1];
                                    x.Split(',');
                                    string tmpStarch = "";

                                    // The scan starts two characters before "STARCH" so the space
                                    // just in front of the word is skipped. It walks back and
                                    // stops at the space just before the quantity, which takes in
                                    // the level words and the quantity. For ", 1 Light Starch" spot
                                    // lands on the space before "1", so tmpStarch becomes " 1
                                    // Light Starch". If no such space is found, spot keeps the
                                    // last space found, or stays 0 when none is found.
                                    int idx = x.ToUpper().IndexOf("STARCH");
                                    int spot = 0;
                                    int leftCount = 0;
                                    for (int i = idx - 2; i >= 0; i--)
                                    {
                                        if (x[i] == ' ')
                                        {
                                            spot = i;
                                            leftCount++;
                                            if (char.IsDigit(x[i + 1]))    {   break;    }
                                        }
                                    }
                                    // tmpStarch runs from spot to the end of the six-letter word
                                    // STARCH; x keeps what lies before spot and after the word.
                                    tmpStarch = x.Substring(spot, idx - spot + 6);
                                    x = x.Substring(0, spot) + x.Substring(idx + 6);
                                    x = x.TrimStart();
                                    x = x.TrimEnd();
                                    // The remaining text is right-aligned in 38 characters; longer
                                    // text keeps its length.
                                    x = x.PadLeft(38);

                                    // Digits are removed before the level word is matched, so "1
                                    // Light Starch" becomes "Light Starch", whose first word Light
                                    // maps to LGT STARCH. Any other first word, such as an
                                    // upper-case LIGHT, leaves the text unchanged.
                                    tmpStarch = System.Text.RegularExpressions.Regex.Replace(tmpStarch, "[0-9]", "");
                                    tmpStarch = tmpStarch.TrimStart();
                                    switch (tmpStarch.Split(' ')[0])
                                    {
                                        case "No": tmpStarch = "NO STARCH"; break;
                                        case "Light": tmpStarch = "LGT STARCH"; break;
                                        case "Medium": tmpStarch = "MED STARCH"; break;
                                        case "Heavy": tmpStarch = "HVY STARCH"; break;
                                        case "Extra": tmpStarch = "EXT HVY STARCH"; break;
                                    }

                                    // When the remaining text mentions Box or BOX, the header gets
                                    // " - BOX" and the box option is cut from x.
                                    if (x.Contains("Box") || x.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        tmpStarch += " - BOX";
                                        int idx2 = 0;
                                        if (x.Contains("Box"))   {   idx2 = x.IndexOf("Box");   }
                                        else if (x.Contains("BOX"))
                                        {
                                            idx2 = x.IndexOf("BOX");
                                        }
                                        // The cut takes "Box" and the two characters in front of
                                        // it, such as the "1 " of "1 Box". A match at index 1
                                        // drops the first four characters instead, and a match at
                                        // 0 or 2 leaves x unchanged.
                                        if (idx2 > 2)
                                        {
                                            x = x.Substring(0, idx2 - 2) + x.Substring(idx2 + 3);
                                        }
                                        else if (x.Length >= 4 && idx2 == 1)
                                        {
                                            x = x.Substring(4);
                                        }
                                        // A line break within the first three characters is
                                        // removed together with everything before it; then the
                                        // leading blanks become a single space.
                                        if (x.Length > 0 && x.Substring(0, 1) == "\n")
                                        {
                                            x = x.Substring(1);
                                        }
                                        else if (x.Length > 1 && x.Substring(1, 1) == "\n")
                                        {
                                            x = x.Substring(2);
                                        }
                                        else if (x.Length > 2 && x.Substring(2, 1) == "\n")
                                        {
                                            x = x.Substring(3);
                                        }
                                        x = " " + x.TrimStart();
                                    }
                                    // Rebuilt header: the trimmed first line, " / " and the starch
                                    // label, padded to xxx - 1. For an original line of length L
                                    // this is L - 2.
                                    singleLine_shirt = xx[0] + " / " + tmpStarch;
                                    singleLine_shirt = singleLine_shirt.PadRight(xxx - 1);
                                    singleLine_shirt += "\n";

                                    x = x.TrimEnd();
                                    if (x != "")
                                    {
                                        // Only the first "A:" is checked. If it sits past index
                                        // 15, a price with two or three digits before the point is
                                        // blanked out. "A: $12.50" has its point at picker + 6 and
                                        // its 9 characters become 9 spaces; "A: $123.50" has it at
                                        // picker + 7, and 10 spaces replace it. One-digit prices
                                        // and A: LATER stay.
                                        int picker = x.IndexOf("A:");
                                        if (picker > 15)
                                        {
                                            if (x.Substring(picker + 6, 1) == ".")
                                            {
                                                x = x.Substring(0, picker) + "         " + x.Substring(picker + 9);
                                            }
                                            if (x.Substring(picker + 7, 1) == ".")
                                            {
                                                x = x.Substring(0, picker) + "          " + x.Substring(picker + 10);
                                            }
                                        }
                                        // The remaining option text follows the header on its own
                                        // line, indented four more spaces.
                                        singleLine_shirt = singleLine_shirt + "    " + x;
                                    }
                                }
                                else
                                {
                                    // Without starch, the option text is used as built.
                                    singleLine_shirt += x;
                                }
                                x = x.TrimEnd();
                                // A closing newline is added only when option text remains; if the
                                // starch path emptied x, the rebuilt header's own newline ends the
                                // block.
                                if (x != "")    {   singleLine_shirt += "\n";   }
                            }
                            singleLine += singleLine_shirt;
                        }
                        
                    }
                }
            }
            catch (System.Exception ex)
            {
                // On error, the shirt blocks finished so far are returned; the block being built
                // is dropped.
                MainModule.Common.GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            // No extra newline is added here, unlike getBodyString_42Cols; with no matching items
            // the result is "".
            return singleLine;
        }
    }

}
