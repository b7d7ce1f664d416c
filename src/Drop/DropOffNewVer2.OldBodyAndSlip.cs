/*
 * Builds the item section of a drop-off slip as fixed-width text from the slipItems list, and
 * tallies pieces and amounts per service category into the shared slip object. One builder prints
 * every item with its price. The other prints only laundry items described as shirts, with a blank
 * price column. Both write the same slip totals, so whichever runs last decides them, and both
 * reset and set the Page_boBox flag and can set slip.InvoiceStatusCode to 2 when an alteration
 * option has a future price. reOrganizeSlipObject copies the summary labels into slip, recomputes
 * the balance and, in edit mode, spreads Page_PrepaidAmount over the items, with each method
 * logging and showing an exception instead of throwing it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

//Model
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
        /// Walks slipItems in list order and returns one text block. Each item gets a header line
        /// (group code, quantity right-aligned in 2 columns, two spaces, description padded to 33
        /// columns, a 10-column price), then any option text beneath it. The per-category totals
        /// are written to slip only after every item has been formatted. An exception part way
        /// through returns the text built so far and leaves the slip's piece and amount totals as
        /// they were.
        /// </summary>
        private string getBodyString_0617_2015()
        {
            // Collects every item's finished lines; stays empty when slipItems has no items.
            string bodyItems = "";
            // Local tallies for this pass; the wet-clean piece count is the one later written to
            // slip.DCPcs, next to the dry-clean amount.
            int Page_wetCleanPcs = 0, Page_laundryPcs = 0, Page_alterationPcs = 0, Page_pressingPcs = 0, Page_otherPcs = 0, Page_shirtPcs = 0;
            decimal Page_dryCleanAmt = 0, Page_laundryAmt = 0, Page_pressingAmt = 0, Page_alterationAmt = 0, Page_otherAmt = 0, Page_shirtAmt = 0;
            // Cleared first so the flag reflects only the items scanned in this pass.
            Page_boBox = false;

            try
            {
                foreach (SlipItem sli in slipItems)
                {
                    string line = "";

                    // Counts option lines for the current item: it is 1 while the options still
                    // fit on the first line and rises each time the text wraps. The alteration
                    // price is attached only at the first wrap.
                    int SubItemCnt = 1;

                    //Pieces
                    switch (sli.ItemCode)
                    {
                        case "D":
                            // Pieces are unit pieces times quantity, e.g. an item with UnitPieces
                            // 2 and Quantity 3 adds 6.
                            Page_wetCleanPcs += sli.UnitPieces * sli.Quantity;
                            Page_dryCleanAmt += sli.DCAmount;
                            break;
                        // Laundry items also feed the Page_intLaundryPcs and Page_intShirtPcs
                        // fields, which this method adds to but never zeroes, so their totals
                        // carry over between calls.
                        case "L":
                            Page_laundryPcs += sli.UnitPieces * sli.Quantity;
                            Page_laundryAmt += sli.LDAmount;

                            Page_intLaundryPcs += sli.UnitPieces * sli.Quantity;

                            // Upper-casing makes the shirt match case-insensitive, so "Dress
                            // shirt" and "SHIRTS" both count toward the shirt tallies as well as
                            // the laundry ones.
                            if (sli.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                Page_shirtPcs += sli.UnitPieces * sli.Quantity;
                                Page_shirtAmt += sli.ShirtAmount;
                                Page_intShirtPcs += sli.UnitPieces * sli.Quantity;
                            }

                            break;
                        case "A":
                            Page_alterationPcs += sli.UnitPieces * sli.Quantity;
                            Page_alterationAmt += sli.ALAmount;
                            break;
                        case "P":
                            Page_pressingPcs += sli.UnitPieces * sli.Quantity;
                            Page_pressingAmt += sli.POAmount;
                            break;
                        case "O":
                            Page_otherPcs += sli.UnitPieces * sli.Quantity;
                            Page_otherAmt += sli.OTAmount;
                            break;

                        // Combined codes count the same pieces under both categories: an "AD" item
                        // with UnitPieces 1 and Quantity 4 adds 4 to wet-clean and 4 to
                        // alteration, and each category takes its own amount field. Codes not
                        // listed in this switch add nothing to any tally but are still printed.
                        case "AD":
                            Page_wetCleanPcs += sli.UnitPieces * sli.Quantity;
                            Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                            Page_dryCleanAmt += sli.DCAmount;
                            Page_alterationAmt += sli.ALAmount;
                            break;
                        case "AL": //Laundry && Alteration
                            Page_laundryPcs += sli.UnitPieces * sli.Quantity;
                            Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                            Page_intLaundryPcs += sli.UnitPieces * sli.Quantity;
                            if (sli.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                Page_shirtPcs += sli.UnitPieces * sli.Quantity;
                                Page_shirtAmt += sli.ShirtAmount;

                                Page_intShirtPcs += sli.UnitPieces * sli.Quantity;

                                // The box check sits inside the shirt check, so in this builder
                                // only an "AL" item whose description has both SHIRT and BOX sets
                                // Page_boBox and adds to Page_intBoxPcs.
                                if (sli.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += sli.UnitPieces * sli.Quantity;
                                }
                            }
                            Page_laundryAmt += sli.LDAmount;
                            Page_alterationAmt += sli.ALAmount;
                            break;
                        case "AP":
                            Page_pressingPcs += sli.UnitPieces * sli.Quantity;
                            Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                            Page_pressingAmt += sli.POAmount;
                            Page_alterationAmt += sli.ALAmount;
                            break;
                        case "AO":
                            Page_otherPcs += sli.UnitPieces * sli.Quantity;
                            Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                            Page_otherAmt += sli.OTAmount;
                            Page_alterationAmt += sli.ALAmount;
                            break;
                    }

                    // The line opens with whatever getCurrentGroupCode returns for the item's
                    // GroupID.
                    line += getCurrentGroupCode(sli.GroupID);

                    //quantity
                    line += sli.Quantity.ToString().PadLeft(2);
                    line += "  ";
                    line += sli.ItemDescription.PadRight(33);
                    // SubtotalButAL is formatted with two decimals in the invariant culture, so
                    // the separator is always a dot, then right-aligned in 10 columns: 12.5
                    // becomes "    $12.50". SubtotalAL is printed separately in the option text
                    // after "A: ".
                    line += ("$" + sli.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    line += "\n";

                    // Items with no option list end right after the header's newline.
                    if (sli.listSlipItemOptions != null)
                    {
                        // Marks the first option while it is 0. As it counts up, it is compared
                        // with Count - 1 to spot the last option.
                        int isfirstsiop = 0;

                        string slipitemoption = "";
                        foreach (SlipItemOption sio in sli.listSlipItemOptions)
                        {
                            // This appends to the option object held in slipItems itself, not a
                            // copy, so each later call of either builder appends the comment
                            // again.
                            if (sio.Comment != "")
                            {
                                sio.Description += sio.Comment;
                            }

                            // Split always yields at least one element, so lastline is never null.
                            // It is the text after the most recent line break, or everything when
                            // no break exists yet.
                            string lastline = slipitemoption.Split('\n').LastOrDefault();
                            // Number of full 33-column widths the current last line already spans,
                            // e.g. 40 characters gives 1.
                            int subdescLineCnt = lastline.Length / 33;

                            string subDescSingle = lastline + ", " + sio.Quantity.ToString() + sio.Description;
                            // If appending this option would push the last line across the next
                            // 33-column boundary, the option moves to a new line. For example, a
                            // 30-character last line plus ", 1Heavy Starch" is 45 characters, and
                            // 45/33 = 1 is greater than 30/33 = 0, so it wraps.
                            int subdescLineMulti = subDescSingle.Length / 33;

                            // The first option opens the option text with a five-space indent and
                            // is never wrapped.
                            if (isfirstsiop == 0)
                            {
                                slipitemoption = "     " + sio.Quantity.ToString() + " " + sio.Description;

                                //AL items work around for 1 ser modifier
                                if ((sli.listSlipItemOptions.Count == 1) && (sli.ItemCode.Substring(0, 1) == "A"))
                                {
                                    // With exactly one option on an item whose code starts with
                                    // "A", the alteration price goes on that same line. The text
                                    // is padded to 38 columns and followed by a 10-column "A:
                                    // $x.xx", or "A: LATER" when the option's price is future,
                                    // which also sets slip.InvoiceStatusCode to 2.
                                    if (sio.isFuturePrice)
                                    {
                                        // "A: LATER" is 8 characters, so PadLeft(10) adds two
                                        // spaces and the line is 48 columns when the text was 38
                                        // or shorter. Longer text is not cut; the price simply
                                        // follows it.
                                        slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                }
                            }
                            else if ((subdescLineMulti) > (subdescLineCnt)) //Next Line
                            {
                                //Patch coding -- A: Price disappear if there is only one modifier and huge description.
                                if ((SubItemCnt == 1) && (sli.ItemCode.Contains('A')))
                                {
                                    // On the first wrap of an item whose code contains 'A', the
                                    // alteration price is placed at the end of the line being
                                    // closed, before the break. "A: LATER" is chosen when any
                                    // option on the item has a future price, and the status code
                                    // is set to 2 in that case.
                                    if (sio.isFuturePrice)
                                    {
                                        if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                        {
                                            slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                    }
                                    else if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                    {
                                        slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                }
                                else
                                    slipitemoption += Environment.NewLine;

                                // The wrapped option starts its new line with the same five-space
                                // indent as the first option.
                                slipitemoption += "     " + sio.Quantity.ToString() + " " + sio.Description;
                                // After the first wrap SubItemCnt is above 1, so later wraps only
                                // add a line break and carry no price.
                                SubItemCnt++;
                            }
                            //Last SIOP Item
                            else if ((SubItemCnt == 1) && (sli.listSlipItemOptions.Count - 1 == isfirstsiop))
                            {
                                // Reached only for the last option when nothing has wrapped yet.
                                // For codes containing 'A', the price goes after the whole
                                // one-line option text, padded to column 38, with the same LATER
                                // rule and status code.
                                slipitemoption += ", " + sio.Quantity.ToString() + " " + sio.Description;

                                //AL items work around for multi ser modifier
                                if (sli.ItemCode.Contains('A'))
                                {
                                    if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                    {
                                        slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                }
                            }
                            else
                            {
                                // Options that neither start, wrap nor close the line are joined
                                // with a comma and a space.
                                slipitemoption += ", " + sio.Quantity.ToString() + " " + sio.Description;
                            }

                            // Advanced after each option so the next one is not handled as the
                            // first.
                            isfirstsiop++;
                        }

                        // New Starch logic
                        if (slipitemoption.Contains("Starch"))
                        {
                            //Split
                            string[] lines = line.Split('$');
                            // Starch options are rewritten so the starch level moves onto the
                            // header, e.g. " / HVY STARCH". The header is split at '$': lines[0]
                            // holds everything before the price, and desclinecnt records its width
                            // so the '$' can return to the same column. lines[1] holds the amount
                            // and the newline. The starch test is case-sensitive and looks
                            // anywhere in the option text.
                            int desclinecnt = lines[0].Length; //length of underline           
                            lines[0] = lines[0].TrimEnd();
                            lines[1] = lines[1]; //price in here

                            //Split Starch step (checking)
                            string[] slipitemoption2 = slipitemoption.Split(',');
                            string line1slipitemoption = "";

                            // The option text is cut at commas. The first segment becomes the
                            // header label and the others are rejoined without their commas, e.g.
                            // "     1 Heavy Starch, 1 Box, 1 Crease" leaves " 1 Box 1 Crease" as
                            // the rest.
                            if (slipitemoption2.Length >= 2)//2items
                            {
                                line1slipitemoption = slipitemoption2[0];
                                slipitemoption = "";
                                // The option loop is finished, so its counter is reused as the
                                // index, starting at the second segment.
                                isfirstsiop=1;
                                for (; isfirstsiop < slipitemoption2.Length; isfirstsiop++)
                                {
                                    slipitemoption = slipitemoption + slipitemoption2[isfirstsiop];
                                }
                            } // no next item
                            else
                            {
                                // With no comma, the whole option text becomes the label and
                                // nothing is left to print below the header.
                                line1slipitemoption = slipitemoption2[0];
                                slipitemoption = "";
                            }

                            // Digits are removed before matching, so "     1 Heavy Starch" becomes
                            // "Heavy Starch" after the trim, and its first word "Heavy" selects
                            // "HVY STARCH".
                            line1slipitemoption = Regex.Replace(line1slipitemoption, "[0-9]", ""); //removing numbers
                            line1slipitemoption = line1slipitemoption.TrimStart();

                            // A first word outside these five cases leaves the digit-free, trimmed
                            // text as the label.
                            switch (line1slipitemoption.Split(' ')[0])
                            {
                                case "No":
                                    line1slipitemoption = "NO STARCH";
                                    break;
                                case "Light":
                                    line1slipitemoption = "LGT STARCH";
                                    break;
                                case "Medium":
                                    line1slipitemoption = "MED STARCH";
                                    break;
                                case "Heavy":
                                    line1slipitemoption = "HVY STARCH";
                                    break;
                                case "Extra":
                                    line1slipitemoption = "EXT HVY STARCH";
                                    break;
                            }

                            //Box and starch game
                            if ((slipitemoption.Contains("Box") || slipitemoption.Contains("BOX")))
                            {
                                // When the remaining options mention a box, the flag is raised, "
                                // - BOX" is added to the header label and the box option is cut
                                // out of the rest. "Box" is searched before "BOX", so with both
                                // present the mixed-case one is removed.
                                Page_boBox = true;
                                line1slipitemoption += " - BOX";
                                int tern = 0;
                                if (slipitemoption.Contains("Box"))
                                {
                                    tern = slipitemoption.IndexOf("Box");
                                }
                                else if (slipitemoption.Contains("BOX"))
                                {
                                    tern = slipitemoption.IndexOf("BOX");
                                }
                                // With "Box" at index 3 or later, the three letters and the two
                                // characters before them (normally the quantity digit and its
                                // space) are removed. For example, " 1 Box 1 Crease" has "Box" at
                                // 3 and becomes "  1 Crease". At index 1 the first four characters
                                // go; at index 0 or 2 nothing is removed.
                                if (tern > 2)
                                {
                                    slipitemoption = slipitemoption.Substring(0, tern - 2) + slipitemoption.Substring(tern + 3); //starts from zero.
                                }
                                else if (slipitemoption.Length >= 4 && tern == 1)
                                {
                                    slipitemoption = slipitemoption.Substring(4);
                                }
                                // A line break left from an earlier wrap within the first three
                                // characters is dropped, together with everything before it, so
                                // the rest does not start on an empty line. Only the first of the
                                // three positions that matches is applied.
                                if (slipitemoption.Length > 0 && slipitemoption.Substring(0, 1) == "\n")
                                {
                                    slipitemoption = slipitemoption.Substring(1);
                                }
                                else if (slipitemoption.Length > 1 && slipitemoption.Substring(1, 1) == "\n")
                                {
                                    slipitemoption = slipitemoption.Substring(2);
                                }
                                else if (slipitemoption.Length > 2 && slipitemoption.Substring(2, 1) == "\n")
                                {
                                    slipitemoption = slipitemoption.Substring(3);
                                }

                                //Remove previous space, if its left
                                slipitemoption = " " + slipitemoption.TrimStart();


                            }
                            //ReAssemble
                            line = lines[0] + " / " + line1slipitemoption;
                            // Padding restores the recorded width. For example, a 20-character
                            // trimmed header plus " / HVY STARCH" (13 characters) is 33 long and
                            // is padded back to 40 when the prefix was 40 wide. A longer result is
                            // left as is and pushes the '$' to the right.
                            line = line.PadRight(desclinecnt);
                            // The '$' removed by the split is put back. lines[1] still ends with
                            // the header's newline, so leftover option text starts on the next
                            // line.
                            line = line + "$" + lines[1];
                            slipitemoption = slipitemoption.TrimEnd();

                            // Leftover options are printed under the header after a four-space
                            // indent.
                            if (slipitemoption != "")
                            {
                                line = line + "    " + slipitemoption;
                            }
                        }
                        else
                            line += slipitemoption;

                        // A trailing newline is added only when option text remains, so an item
                        // whose options all folded into the header ends with the header's own
                        // newline.
                        slipitemoption = slipitemoption.TrimEnd();
                        if (slipitemoption != "")
                        {
                            line += "\n";
                        }
                    }

                    // Items are appended in slipItems order with no separator beyond their own
                    // newlines.
                    bodyItems = bodyItems + line;
                }
                //Pieces
                slip.DCPcs = Page_wetCleanPcs;
                // These assignments run only after every item has been formatted, and they replace
                // the slip's values rather than adding to them.
                slip.LDPcs = Page_laundryPcs;
                slip.ALPcs = Page_alterationPcs;
                slip.POPcs = Page_pressingPcs;
                slip.OTPcs = Page_otherPcs;
                slip.ShirtPcs = Page_shirtPcs;

                //Amount
                slip.DCAmt = Page_dryCleanAmt;
                // Each amount is the sum of the items' matching amount field, with combined codes
                // contributing to both of their categories.
                slip.LDAmt = Page_laundryAmt;
                slip.POAmt = Page_pressingAmt;
                slip.ALAmt = Page_alterationAmt;
                slip.OTAmt = Page_otherAmt;
                slip.ShirtAmt = Page_shirtAmt;
            }
            catch (Exception Exp)
            {
                // The error goes to the log file first and is then shown in a modal message box.
                // The method then returns whatever text had been built.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + Exp.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + Exp.Message.ToString());
            }

            return bodyItems;
        }

        /// <summary>
        /// Same layout and tallies as the full body builder, but limited to items whose ItemCode
        /// contains "L" and whose description contains "Shirt" or "SHIRT"; the header has blank
        /// columns where the price would be. Its totals cover only those items but are written to
        /// the same slip fields. It leaves Page_intLaundryPcs, Page_intShirtPcs and Page_intBoxPcs
        /// untouched.
        /// </summary>
        private string getShirtBodyString_0617_2015()
        {
            string bodyItems = "";
            int Page_wetCleanPcs = 0, Page_laundryPcs = 0, Page_alterationPcs = 0, Page_pressingPcs = 0, Page_otherPcs = 0, Page_shirtPcs = 0;
            decimal Page_dryCleanAmt = 0, Page_laundryAmt = 0, Page_pressingAmt = 0, Page_alterationAmt = 0, Page_otherAmt = 0, Page_shirtAmt = 0;

            // Reset so only the shirt items seen here decide the box flag.
            Page_boBox = false;

            try
            {
                foreach (SlipItem sli in slipItems)
                {
                    // Only codes containing "L", such as "L" and "AL", pass this test.
                    if (sli.ItemCode.Contains("L"))
                    {
                        // Unlike the upper-cased checks inside the switch, this test is
                        // case-sensitive, so a lower-case "shirt" is skipped. "Shirts" is already
                        // matched by "Shirt".
                        if (sli.ItemDescription.Contains("Shirt") || sli.ItemDescription.Contains("SHIRT") || sli.ItemDescription.Contains("Shirts") || sli.ItemDescription.Contains("Shirts"))
                        {
                            string line = "";

                            int SubItemCnt = 1;

                            //Pieces
                            switch (sli.ItemCode)
                            {
                                case "D":
                                    Page_wetCleanPcs += sli.UnitPieces * sli.Quantity;
                                    Page_dryCleanAmt += sli.DCAmount;
                                    break;
                                case "L":
                                    Page_laundryPcs += sli.UnitPieces * sli.Quantity;
                                    Page_laundryAmt += sli.LDAmount;

                                    if (sli.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        Page_shirtPcs += sli.UnitPieces * sli.Quantity;
                                        Page_shirtAmt += sli.ShirtAmount;

                                        // Here a plain "L" shirt item also raises the box flag
                                        // when its description contains BOX, and no box piece
                                        // count is kept.
                                        if (sli.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }

                                    break;
                                case "A":
                                    Page_alterationPcs += sli.UnitPieces * sli.Quantity;
                                    Page_alterationAmt += sli.ALAmount;
                                    break;
                                case "P":
                                    Page_pressingPcs += sli.UnitPieces * sli.Quantity;
                                    Page_pressingAmt += sli.POAmount;
                                    break;
                                case "O":
                                    Page_otherPcs += sli.UnitPieces * sli.Quantity;
                                    Page_otherAmt += sli.OTAmount;
                                    break;

                                case "AD":
                                    Page_wetCleanPcs += sli.UnitPieces * sli.Quantity;
                                    Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                                    Page_dryCleanAmt += sli.DCAmount;
                                    Page_alterationAmt += sli.ALAmount;
                                    break;
                                case "AL": //Laundry && Alteration
                                    Page_laundryPcs += sli.UnitPieces * sli.Quantity;
                                    Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                                    if (sli.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        Page_shirtPcs += sli.UnitPieces * sli.Quantity;
                                        Page_shirtAmt += sli.ShirtAmount;

                                        if (sli.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                    Page_laundryAmt += sli.LDAmount;
                                    Page_alterationAmt += sli.ALAmount;
                                    break;
                                case "AP":
                                    Page_pressingPcs += sli.UnitPieces * sli.Quantity;
                                    Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                                    Page_pressingAmt += sli.POAmount;
                                    Page_alterationAmt += sli.ALAmount;
                                    break;
                                case "AO":
                                    Page_otherPcs += sli.UnitPieces * sli.Quantity;
                                    Page_alterationPcs += sli.UnitPieces * sli.Quantity;

                                    Page_otherAmt += sli.OTAmount;
                                    Page_alterationAmt += sli.ALAmount;
                                    break;
                            }

                            line += getCurrentGroupCode(sli.GroupID);

                            //quantity
                            line += sli.Quantity.ToString().PadLeft(2);
                            line += "  ";
                            line += sli.ItemDescription.PadRight(33);
                            // Eleven spaces stand in for the price column before the newline. The
                            // header therefore has no '$', and the starch step below splits it on
                            // the newline instead.
                            line += "           \n";

                            if (sli.listSlipItemOptions != null)
                            {
                                int isfirstsiop = 0;

                                string slipitemoption = "";
                                // Wrapping at 33-column boundaries and placement of the alteration
                                // price work exactly as in the full body builder.
                                foreach (SlipItemOption sio in sli.listSlipItemOptions)
                                {
                                    if (sio.Comment != "")
                                    {
                                        sio.Description += sio.Comment;
                                    }

                                    string lastline = slipitemoption.Split('\n').LastOrDefault();
                                    int subdescLineCnt = lastline.Length / 33;

                                    string subDescSingle = lastline + ", " + sio.Quantity.ToString() + sio.Description;
                                    int subdescLineMulti = subDescSingle.Length / 33;

                                    if (isfirstsiop == 0)
                                    {
                                        slipitemoption = "     " + sio.Quantity.ToString() + " " + sio.Description;

                                        //AL items work around for 1 ser modifier
                                        if ((sli.listSlipItemOptions.Count == 1) && (sli.ItemCode.Substring(0, 1) == "A"))
                                        {
                                            if (sio.isFuturePrice)
                                            {
                                                slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if ((subdescLineMulti) > (subdescLineCnt)) //Next Line
                                    {
                                        //Patch coding -- A: Price disappear if there is only one modifier and huge description.
                                        if ((SubItemCnt == 1) && (sli.ItemCode.Contains('A')))
                                        {
                                            if (sio.isFuturePrice)
                                            {
                                                if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                    slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                            else if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                        }
                                        else
                                            slipitemoption += Environment.NewLine;

                                        slipitemoption += "     " + sio.Quantity.ToString() + " " + sio.Description;
                                        SubItemCnt++;
                                    }
                                    //Last SIOP Item
                                    else if ((SubItemCnt == 1) && (sli.listSlipItemOptions.Count - 1 == isfirstsiop))
                                    {
                                        slipitemoption += ", " + sio.Quantity.ToString() + " " + sio.Description;

                                        //AL items work around for multi ser modifier
                                        if (sli.ItemCode.Contains('A'))
                                        {
                                            if (sli.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                slipitemoption = slipitemoption.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                slipitemoption = slipitemoption.PadRight(38) + ("A: $" + sli.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else
                                    {
                                        slipitemoption += ", " + sio.Quantity.ToString() + " " + sio.Description;
                                    }

                                    isfirstsiop++;
                                }

                                // New Starch logic
                                if (slipitemoption.Contains("Starch"))
                                {
                                    //Split
                                    string[] lines = line.Split('\n');
                                    // With no '$' in the header, the split is done at the newline,
                                    // and lines[0] holds the whole header text. desclinecnt is one
                                    // less than that length: with a 2-character group code the
                                    // header is 2+2+2+33+11 = 50 characters and desclinecnt is 49.
                                    int desclinecnt = lines[0].Length - 1; //length of underline           
                                    lines[0] = lines[0].TrimEnd();
                                    lines[1] = lines[1]; //price in here

                                    //Split Starch step (checking)
                                    string[] slipitemoption2 = slipitemoption.Split(',');
                                    string line1slipitemoption = "";

                                    if (slipitemoption2.Length >= 2)//2items
                                    {
                                        line1slipitemoption = slipitemoption2[0];
                                        slipitemoption = "";
                                        isfirstsiop = 1;
                                        for (; isfirstsiop < slipitemoption2.Length; isfirstsiop++)
                                        {
                                            slipitemoption = slipitemoption + slipitemoption2[isfirstsiop];
                                        }
                                    } // no next item
                                    else
                                    {
                                        line1slipitemoption = slipitemoption2[0];
                                        slipitemoption = "";
                                    }

                                    // The starch label is chosen as in the full builder: digits
                                    // are removed and the first word picks the short form.
                                    line1slipitemoption = Regex.Replace(line1slipitemoption, "[0-9]", ""); //removing numbers
                                    line1slipitemoption = line1slipitemoption.TrimStart();

                                    switch (line1slipitemoption.Split(' ')[0])
                                    {
                                        case "No":
                                            line1slipitemoption = "NO STARCH";
                                            break;
                                        case "Light":
                                            line1slipitemoption = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            line1slipitemoption = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            line1slipitemoption = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            line1slipitemoption = "EXT HVY STARCH";
                                            break;
                                    }

                                    //Box and starch game
                                    if ((slipitemoption.Contains("Box") || slipitemoption.Contains("BOX")))
                                    {
                                        // Box detection and removal follow the same index rules as
                                        // in the full body builder.
                                        Page_boBox = true;
                                        line1slipitemoption += " - BOX";
                                        int tern = 0;
                                        if (slipitemoption.Contains("Box"))
                                        {
                                            tern = slipitemoption.IndexOf("Box");
                                        }
                                        else if (slipitemoption.Contains("BOX"))
                                        {
                                            tern = slipitemoption.IndexOf("BOX");
                                        }
                                        if (tern > 2)
                                        {
                                            slipitemoption = slipitemoption.Substring(0, tern - 2) + slipitemoption.Substring(tern + 3); //starts from zero.
                                        }
                                        else if (slipitemoption.Length >= 4 && tern == 1)
                                        {
                                            slipitemoption = slipitemoption.Substring(4);
                                        }
                                        if (slipitemoption.Length > 0 && slipitemoption.Substring(0, 1) == "\n")
                                        {
                                            slipitemoption = slipitemoption.Substring(1);
                                        }
                                        else if (slipitemoption.Length > 1 && slipitemoption.Substring(1, 1) == "\n")
                                        {
                                            slipitemoption = slipitemoption.Substring(2);
                                        }
                                        else if (slipitemoption.Length > 2 && slipitemoption.Substring(2, 1) == "\n")
                                        {
                                            slipitemoption = slipitemoption.Substring(3);
                                        }

                                        //Remove previous space, if its left
                                        slipitemoption = " " + slipitemoption.TrimStart();


                                    }
                                    //ReAssemble
                                    line = lines[0] + " / " + line1slipitemoption;
                                    // With no price to follow, this padding only adds trailing
                                    // spaces after the label.
                                    line = line.PadRight(desclinecnt);
                                    // lines[1] is empty here, so no newline is added back; the
                                    // newline at the end comes from the check below when option
                                    // text remains, and is added right here when none remains.
                                    line = line + lines[1];
                                    slipitemoption = slipitemoption.TrimEnd();

                                    if (slipitemoption != "")
                                    {
                                        line = line + "    " + slipitemoption;
                                    }
                                    else
                                        line += "\n";
                                }
                                else
                                    line += slipitemoption;

                                // For items without starch, a newline ends the option text only
                                // when some text remains.
                                slipitemoption = slipitemoption.TrimEnd();
                                if (slipitemoption != "")
                                {
                                    line += "\n";
                                }
                            }

                            // Items that fail the filter add neither text nor tallies.
                            bodyItems = bodyItems + line;
                        }
                    }

                }
                //Pieces
                slip.DCPcs = Page_wetCleanPcs;
                // These totals cover only the shirt items and overwrite whatever the full body
                // builder wrote before.
                slip.LDPcs = Page_laundryPcs;
                slip.ALPcs = Page_alterationPcs;
                slip.POPcs = Page_pressingPcs;
                slip.OTPcs = Page_otherPcs;
                slip.ShirtPcs = Page_shirtPcs;

                //Amount
                slip.DCAmt = Page_dryCleanAmt;
                slip.LDAmt = Page_laundryAmt;
                slip.POAmt = Page_pressingAmt;
                slip.ALAmt = Page_alterationAmt;
                slip.OTAmt = Page_otherAmt;
                slip.ShirtAmt = Page_shirtAmt;
            }
            catch (Exception Exp)
            {
                // As in the full builder, the error is logged and shown, and the text built so far
                // is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + Exp.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + Exp.Message.ToString());
            }

            // Returns an empty string when no item passes the filter.
            return bodyItems;
        }

        /// <summary>
        /// Copies the summary labels into slip. Amount drops the label's first character, so
        /// "$45.10" becomes 45.10. Balance is Amount less the three deposits and the credit, e.g.
        /// 45.10 - 20 cash - 5 credit = 20.10. A parse failure is caught, logged and shown, and the
        /// fields already assigned before it keep their new values.
        /// </summary>
        private void reOrganizeSlipObject()
        {
            try
            {
                //Summary
                slip.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // The labels are written with the invariant culture, so they are parsed with it
                // here too.
                slip.Discount = Convert.ToDecimal(lblDiscount.Content.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                slip.Tax = Convert.ToDecimal(lblTax.Content.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                // EnvCharge is always set to 0 here, whatever the labels show.
                slip.EnvCharge = 0;
                // Convert.ToInt16 uses the current culture and accepts only whole numbers up to
                // 32767. "12.0" or a larger count throws into the catch below, after Subtotal,
                // Discount, Tax and EnvCharge are already set.
                slip.Pieces = Convert.ToInt16(lblTotalPcs.Content.ToString());
                //After Slip Items Updated
                if (!Page_boEditMode)
                {
                    // Substring(1) needs at least one character, so an empty label throws. Both
                    // branches compute Amount and Balance the same way.
                    slip.Amount = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), System.Globalization.CultureInfo.InvariantCulture);//convert string to decimal
                    slip.Balance = (slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit);
                }
                else
                {
                    slip.Amount = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                    slip.Balance = (slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit);

                    //Adding all prepaid item to Slip Items
                    Decimal Prepaid = Page_PrepaidAmount;
                    // In edit mode the prepaid amount is spread over the items in list order, each
                    // taking up to its FinalPrice: prepaid 30 over prices 20, 15 and 8 gives
                    // payments 20, 10 and 0. Once it runs out, every remaining item's Payment is
                    // set to 0. With a prepaid amount of zero or less, the payments are left
                    // unchanged.
                    if (Prepaid > 0)
                    {
                        //Start asigning the Prepaid value to first line item until Prepaid value is zero
                        foreach (SlipItem s in slipItems)
                        {
                            // Because of ">=", an item whose price equals the remaining prepaid is
                            // paid in full and leaves 0 for the rest.
                            if (Prepaid >= s.FinalPrice)
                            {
                                Prepaid -= s.FinalPrice;
                                s.Payment = s.FinalPrice;
                            }
                            else
                            {
                                s.Payment = Prepaid;
                                Prepaid = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception Exp)
            {
                // Logged first, then shown in a modal message box; nothing is returned and the
                // slip keeps whatever was assigned before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : reOrganizeSlipObject() " + Exp.Message.ToString());
                MessageBox.Show("Drop-Off : reOrganizeSlipObject() " + Exp.Message.ToString());
            }
        }
    }
}
