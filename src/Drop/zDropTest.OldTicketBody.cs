/*
 * Builds the text body of a drop-off slip, one block per slip item, and writes the piece and
 * amount totals onto the shared slip object. Both body builders walk slipItems in order. Each item
 * gets a fixed-width header line of group code, quantity, description and either a price or blank
 * padding. Under it go the item's option lines, wrapped near 33 characters, with an "A:" price or
 * "LATER" tag at column 38. A starch option is folded into the header as a short label. The shirt
 * builder repeats this only for shirt laundry items and overwrites the same slip totals, so
 * whichever builder runs last decides them. reOrganizeSlipObject instead reads the on-screen
 * summary labels into the slip.
 */
using AForge.Video.DirectShow;
using MainModule.Common;
using MainModule.Model;
using Spire.Pdf;
using Spire.Pdf.Print;
using System;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for zDropTest.xaml
    /// </summary>
    public partial class zDropTest : UserControl
    {
        /// <summary>
        /// Returns the full slip body and, when no exception occurs, sets the six piece totals and
        /// six amount totals on slip. It clears Page_boBox and can set it and
        /// slip.InvoiceStatusCode along the way. Page_intLaundryPcs and Page_intShirtPcs are added
        /// to but not reset here, so their starting values come from the caller.
        /// </summary>
        private string getBodyString_0617_2015()
        {
            string ret = "";
            // Per-category totals are kept in locals and copied to slip only after every item has
            // been processed.
            int DCPcs = 0;
            int LDPcs = 0;
            int ALPcs = 0;
            int POPcs = 0;
            int OTPcs = 0;
            int ShirtPcs = 0;

            decimal DCAmt = 0;
            decimal LDAmt = 0;
            decimal POAmt = 0;
            decimal ALAmt = 0;
            decimal OTAmt = 0;
            decimal ShirtAmt = 0;
            // Cleared first so that it ends up true only if some item in this pass has a boxed
            // starch option.
            Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    String strTemp = "";
                    int boItemDescriptionLineNumber = 1;

                    // Header layout: group code, quantity right-aligned in 2, two spaces,
                    // description padded to 33, then a 10-wide price. Example: quantity 3 and
                    // SubtotalButAL 12.5 give " 3", then the description, then "    $12.50".
                    strTemp = getCurrentGroupCode(mySlipItem.GroupID);
                    strTemp += mySlipItem.Quantity.ToString().PadLeft(2);
                    strTemp += "  ";
                    strTemp += mySlipItem.ItemDescription.PadRight(33);
                    // The price uses the invariant culture, so the decimal point is always "."
                    // whatever the machine's locale.
                    strTemp += ("$" + mySlipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    strTemp += "\n";

                    // Pieces for every bucket are UnitPieces × Quantity. Example: UnitPieces 2 and
                    // Quantity 3 add 6. Two-letter codes starting with "A" count in the A bucket
                    // and in the second letter's bucket. Codes not listed still print but add to
                    // no total.
                    switch (mySlipItem.ItemCode)
                    {
                        case "D":
                            DCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            DCAmt += mySlipItem.DCAmount;
                            break;
                        case "L":
                            LDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            LDAmt += mySlipItem.LDAmount;

                            // Laundry pieces also go to the page-level counter, which keeps
                            // growing across calls because this method never resets it.
                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            // The shirt test is case-sensitive, so a description with only "SHIRT"
                            // is not counted as a shirt here.
                            if (mySlipItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                ShirtAmt += mySlipItem.ShirtAmount;

                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            }
                            break;
                        case "A":
                            ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            ALAmt += mySlipItem.ALAmount;
                            break;
                        case "P":
                            POPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            POAmt += mySlipItem.POAmount;
                            break;
                        case "O":
                            OTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            OTAmt += mySlipItem.OTAmount;
                            break;
                        case "AD":
                            DCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            DCAmt += mySlipItem.DCAmount;
                            ALAmt += mySlipItem.ALAmount;
                            break;
                        case "AL":
                            LDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;

                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            if (mySlipItem.ItemDescription.Contains("Shirt"))
                            {
                                ShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                ShirtAmt += mySlipItem.ShirtAmount;

                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            }
                            LDAmt += mySlipItem.LDAmount;
                            ALAmt += mySlipItem.ALAmount;
                            break;
                        case "AP":
                            POPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            POAmt += mySlipItem.POAmount;
                            ALAmt += mySlipItem.ALAmount;
                            break;
                        case "AO":
                            OTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            OTAmt += mySlipItem.OTAmount;
                            ALAmt += mySlipItem.ALAmount;
                            break;
                    }

                    // With a null option list the item prints as its header line alone.
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        int i = 0;
                        string ItemDescription = "";
                        foreach (SlipItemOption item in mySlipItem.listSlipItemOptions)
                        {
                            // The comment is appended to the option's Description on the
                            // SlipItemOption object itself, with no separator, so the change
                            // outlives this call.
                            if (item.Comment != "")
                                item.Description += item.Comment;

                            // Line wrapping: the last line built so far is compared with that line
                            // plus ", ", the quantity and the description. Both lengths are
                            // divided by 33, and a new line starts when the result goes up.
                            // Example: a 30-character line plus 8 more gives 38/33 = 1 against
                            // 30/33 = 0, so it wraps.
                            string StringBeforeAddSlipOption = ItemDescription.Split('\n').LastOrDefault();
                            int currentLineRemainingChar = (StringBeforeAddSlipOption.Length) / 33;
                            int newLineRemainingChar = (StringBeforeAddSlipOption + ", " + item.Quantity.ToString() + item.Description).Length / 33;
                            // The first option always starts a fresh line indented by five spaces.
                            if (i == 0)
                            {
                                ItemDescription = "     " + item.Quantity.ToString() + " " + item.Description;
                                // A lone option on an item whose code starts with "A" gets its tag
                                // at once. The text is padded to 38 and followed by a 10-wide
                                // column holding "A: LATER" or "A: $" plus SubtotalAL. An empty
                                // ItemCode would make Substring throw, which ends in the catch
                                // block below.
                                if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (item.isFuturePrice)
                                    {
                                        ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                }
                            }
                            else if (newLineRemainingChar > currentLineRemainingChar)
                            {
                                // On wrap, the first option line of an "A" item is closed with its
                                // tag before the break. The tag says LATER if any option of the
                                // item is future-priced, not only the current one. Every LATER tag
                                // also sets slip.InvoiceStatusCode to 2.
                                if (boItemDescriptionLineNumber == 1 && mySlipItem.ItemCode.Contains('A'))
                                {
                                    if (item.isFuturePrice)
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                    else
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                            ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                    }
                                }
                                else
                                    ItemDescription += Environment.NewLine;
                                // The wrapped option starts its own five-space-indented line, and
                                // the line counter moves past 1 so no further tag is added.
                                ItemDescription += "     " + item.Quantity.ToString() + " " + item.Description;
                                boItemDescriptionLineNumber++;
                            }
                            else if (boItemDescriptionLineNumber == 1 && mySlipItem.listSlipItemOptions.Count - 1 == i)
                            {
                                // The last option on a still single-line description is joined
                                // with a comma, and then the whole line receives the tag. This way
                                // a short option list still shows the "A:" column once.
                                ItemDescription += ", " + item.Quantity.ToString() + " " + item.Description;
                                if (mySlipItem.ItemCode.Contains('A'))
                                {
                                    if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                    {
                                        ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = 2;
                                    }
                                    else
                                        ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                }
                            }
                            else
                                ItemDescription += ", " + item.Quantity.ToString() + " " + item.Description;

                            i++;
                        }
                        // A starch option is moved out of the option lines into the header, as
                        // "description / label", and the price column is kept aligned.
                        if (ItemDescription.Contains("Starch"))
                        {
                            // Splitting on '$' separates the header text, including the price
                            // field's leading spaces, from the amount and its trailing newline.
                            // Example: "...Pants    $12.50\n" splits into "...Pants    " and
                            // "12.50\n".
                            string[] dbList = strTemp.Split('$');
                            // The length up to the '$' is kept so that the rebuilt header can be
                            // padded back to the same price column.
                            int lengthBeforeRePrice = dbList[0].Length;
                            dbList[0] = dbList[0].TrimEnd();
                            dbList[1] = dbList[1];

                            // The first comma-separated piece is taken as the starch label. The
                            // remaining pieces are joined back without their commas, so [" 1 Light
                            // Starch", " 1 Box", " 2 Tag"] leaves " 1 Box 2 Tag".
                            String[] listApplyTo = ItemDescription.Split(',');
                            string description = "";

                            if (listApplyTo.Length >= 2)
                            {
                                description = listApplyTo[0];
                                ItemDescription = "";

                                i = 1;
                                for (; i < listApplyTo.Length; i++)
                                    ItemDescription += listApplyTo[i];
                            }
                            else
                            {
                                description = listApplyTo[0];
                                ItemDescription = "";
                            }

                            // Digits are stripped and leading spaces trimmed so that the first
                            // word can be matched. "     1 Medium Starch" becomes "Medium Starch",
                            // which maps to "MED STARCH". Any other first word leaves the stripped
                            // text as the label.
                            description = Regex.Replace(description, "[0-9]", "");

                            description = description.TrimStart();
                            switch (description.Split(' ')[0])
                            {
                                case "No":
                                    description = "NO STARCH";
                                    break;
                                case "Light":
                                    description = "LGT STARCH";
                                    break;
                                case "Medium":
                                    description = "MED STARCH";
                                    break;
                                case "Heavy":
                                    description = "HVY STARCH";
                                    break;
                                case "Extra":
                                    description = "EXT HVY STARCH";
                                    break;
                            }

                            // if description has box              
                            if (ItemDescription.Contains("Box") || ItemDescription.Contains("BOX"))
                            {
                                // BO indicator
                                Page_boBox = true;
                                // Boxed starch is shown in the label, and the box option is cut
                                // from the remaining option text.
                                description += " - BOX";

                                int occurIndex = 0;
                                if (ItemDescription.Contains("Box"))
                                {
                                    // "Box" is searched before "BOX". When both spellings are
                                    // present, only the first "Box" is removed.
                                    occurIndex = ItemDescription.IndexOf("Box");
                                }
                                else if (ItemDescription.Contains("BOX"))
                                {
                                    occurIndex = ItemDescription.IndexOf("BOX");
                                }

                                // At an index above 2, the two characters before the word are
                                // removed with the word, usually the quantity and its space.
                                // Example: " 1 Box" has index 3, giving " " + "" = " ". At index
                                // 1, the first four characters are dropped. At index 0 or 2,
                                // nothing is cut.
                                if (occurIndex > 2)
                                {
                                    ItemDescription = ItemDescription.Substring(0, occurIndex - 2) + ItemDescription.Substring(occurIndex + 3);
                                }
                                else if (ItemDescription.Length >= 4 && occurIndex == 1)
                                {
                                    ItemDescription = ItemDescription.Substring(4);
                                }

                                // A line break within the first three characters is cut off
                                // together with everything before it. This stops the leftover text
                                // from opening with a blank line.
                                if (ItemDescription.Length > 0 && ItemDescription.Substring(0, 1) == "\n")
                                {
                                    ItemDescription = ItemDescription.Substring(1);
                                }
                                else if (ItemDescription.Length > 1 && ItemDescription.Substring(1, 1) == "\n")
                                {
                                    ItemDescription = ItemDescription.Substring(2);
                                }
                                else if (ItemDescription.Length > 2 && ItemDescription.Substring(2, 1) == "\n")
                                {
                                    ItemDescription = ItemDescription.Substring(3);
                                }

                                // The leftover options are left with exactly one leading space.
                                ItemDescription = " " + ItemDescription.TrimStart();
                            }

                            // PadRight does not truncate, so a long description plus label moves
                            // the '$' to the right of the usual column.
                            strTemp = dbList[0] + " / " + description;
                            // Example: if the '$' was at offset 45, the joined "text / LGT STARCH"
                            // is padded to 45 before "$12.50\n" is added back.
                            strTemp = strTemp.PadRight(lengthBeforeRePrice);
                            strTemp = strTemp + "$" + dbList[1];

                            // If the box cut leaves only spaces, nothing is printed under the
                            // header.
                            ItemDescription = ItemDescription.TrimEnd();
                            if (ItemDescription != "")
                            {
                                strTemp = strTemp + "    " + ItemDescription;
                            }
                        }
                        else
                        {
                            // Without starch, the option lines go straight after the header, whose
                            // price field already ends in a newline.
                            strTemp += ItemDescription;
                        }
                        // A trailing newline is added only when real option text was printed, so
                        // empty option lists add no blank line.
                        ItemDescription = ItemDescription.TrimEnd();
                        if (ItemDescription != "")
                        {
                            strTemp += "\n";
                        }
                    }
                    // Item blocks are concatenated in the order of slipItems.
                    ret += strTemp;
                }

                // Set Slip declarations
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
                // On any exception the error is logged and shown. The slip totals are then left as
                // they were, and the text built before the failure is still returned.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Builds a body holding only shirt laundry items, without prices, and then overwrites the
        /// same slip totals with figures for those items alone. Run after getBodyString, it
        /// replaces the full-slip totals. Unlike getBodyString, it does not add to
        /// Page_intLaundryPcs or Page_intShirtPcs.
        /// </summary>
        private string getShirtBodyString_0617_2015()
        {
            string ret = "";
            int DCPcs = 0;
            int LDPcs = 0;
            int ALPcs = 0;
            int POPcs = 0;
            int OTPcs = 0;
            int ShirtPcs = 0;

            decimal DCAmt = 0;
            decimal LDAmt = 0;
            decimal POAmt = 0;
            decimal ALAmt = 0;
            decimal OTAmt = 0;
            decimal ShirtAmt = 0;
            // Page_boBox is cleared here too, so it reflects boxed starch among shirt items only
            // after this call.
            Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    // Only codes containing "L" pass. Among the codes handled in the switch below,
                    // only "L" and "AL" can therefore match, and other totals stay zero unless
                    // some other code contains "L".
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        // The match is case-sensitive: "Shirt" or "SHIRT" anywhere in the
                        // description qualifies, so "Shirts" passes through its "Shirt" prefix.
                        if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") || mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts"))
                        {
                            String strTemp = "";
                            int boItemDescriptionLineNumber = 1;

                            strTemp = getCurrentGroupCode(mySlipItem.GroupID);
                            strTemp += mySlipItem.Quantity.ToString().PadLeft(2);
                            strTemp += "  ";
                            strTemp += mySlipItem.ItemDescription.PadRight(33);
                            // Eleven spaces stand in for the price column, keeping the line as
                            // wide as a priced header in getBodyString.
                            strTemp += "           \n";

                            switch (mySlipItem.ItemCode)
                            {
                                case "D":
                                    DCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    DCAmt += mySlipItem.DCAmount;
                                    break;
                                case "L":
                                    LDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    LDAmt += mySlipItem.LDAmount;
                                    if (mySlipItem.ItemDescription.Contains("Shirt"))
                                    {
                                        ShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                        ShirtAmt += mySlipItem.ShirtAmount;
                                    }
                                    break;
                                case "A":
                                    ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    ALAmt += mySlipItem.ALAmount;
                                    break;
                                case "P":
                                    POPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    POAmt += mySlipItem.POAmount;
                                    break;
                                case "O":
                                    OTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    OTAmt += mySlipItem.OTAmount;
                                    break;
                                case "AD":
                                    DCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    DCAmt += mySlipItem.DCAmount;
                                    ALAmt += mySlipItem.ALAmount;
                                    break;
                                case "AL":
                                    LDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    if (mySlipItem.ItemDescription.Contains("Shirt"))
                                    {
                                        ShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                        ShirtAmt += mySlipItem.ShirtAmount;
                                    }
                                    LDAmt += mySlipItem.LDAmount;
                                    ALAmt += mySlipItem.ALAmount;
                                    break;
                                case "AP":
                                    POPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    POAmt += mySlipItem.POAmount;
                                    ALAmt += mySlipItem.ALAmount;
                                    break;
                                case "AO":
                                    OTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    ALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                    OTAmt += mySlipItem.OTAmount;
                                    ALAmt += mySlipItem.ALAmount;
                                    break;
                            }

                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                int i = 0;
                                string ItemDescription = "";
                                foreach (SlipItemOption item in mySlipItem.listSlipItemOptions)
                                {
                                    // As in getBodyString, the comment is appended in place on the
                                    // option object. Calling both builders therefore appends it
                                    // twice.
                                    if (item.Comment != "")
                                        item.Description += item.Comment;

                                    // Wrapping uses the same 33-character division rule as
                                    // getBodyString.
                                    String StringBeforeAddSlipOption = ItemDescription.Split('\n').LastOrDefault();
                                    int currentLineRemainingChar = (StringBeforeAddSlipOption.Length) / 33;
                                    int newLineRemainingChar = (StringBeforeAddSlipOption + ", " + item.Quantity.ToString() + item.Description).Length / 33;
                                    if (i == 0)
                                    {
                                        ItemDescription = "     " + item.Quantity.ToString() + " " + item.Description;
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (item.isFuturePrice)
                                            {
                                                ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else if (newLineRemainingChar > currentLineRemainingChar)
                                    {
                                        if (boItemDescriptionLineNumber == 1 && mySlipItem.ItemCode.Contains('A'))
                                        {
                                            if (item.isFuturePrice)
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                {
                                                    ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                    ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                            else
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                {
                                                    ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                    ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        else
                                            ItemDescription += Environment.NewLine;
                                        ItemDescription += "     " + item.Quantity.ToString() + " " + item.Description;
                                        boItemDescriptionLineNumber++;
                                    }
                                    else if (boItemDescriptionLineNumber == 1 && mySlipItem.listSlipItemOptions.Count - 1 == i)
                                    {
                                        ItemDescription += ", " + item.Quantity.ToString() + " " + item.Description;
                                        if (mySlipItem.ItemCode.Contains('A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                ItemDescription = ItemDescription.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                                ItemDescription = ItemDescription.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                    else
                                        ItemDescription += ", " + item.Quantity.ToString() + " " + item.Description;

                                    i++;
                                }
                                // Starch handling matches getBodyString, except that the header
                                // has no '$' to split on.
                                if (ItemDescription.Contains("Starch"))
                                {
                                    // At this point strTemp is just the header ending in "\n".
                                    // Splitting on it yields the padded header and an empty second
                                    // part.
                                    string[] dbList = strTemp.Split('\n');
                                    // The header is G + 48 characters long, where G is the length
                                    // of the group code: 2 + 2 + 33 for quantity, gap and
                                    // description, plus 11 spaces. The target width is one less, G
                                    // + 47.
                                    int lengthBeforeRePrice = dbList[0].Length - 1;
                                    dbList[0] = dbList[0].TrimEnd();
                                    dbList[1] = dbList[1];

                                    String[] listApplyTo = ItemDescription.Split(',');
                                    string description = "";

                                    if (listApplyTo.Length >= 2)
                                    {
                                        description = listApplyTo[0];
                                        ItemDescription = "";

                                        i = 1;
                                        for (; i < listApplyTo.Length; i++)
                                            ItemDescription += listApplyTo[i];
                                    }
                                    else
                                    {
                                        description = listApplyTo[0];
                                        ItemDescription = "";
                                    }

                                    description = Regex.Replace(description, "[0-9]", "");

                                    description = description.TrimStart();
                                    switch (description.Split(' ')[0])
                                    {
                                        case "No":
                                            description = "NO STARCH";
                                            break;
                                        case "Light":
                                            description = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            description = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            description = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            description = "EXT HVY STARCH";
                                            break;
                                    }

                                    // if description has box              
                                    if (ItemDescription.Contains("Box") || ItemDescription.Contains("BOX"))
                                    {
                                        // BO indicator
                                        Page_boBox = true;
                                        description += " - BOX";

                                        int occurIndex = 0;
                                        if (ItemDescription.Contains("Box"))
                                        {
                                            occurIndex = ItemDescription.IndexOf("Box");
                                        }
                                        else if (ItemDescription.Contains("BOX"))
                                        {
                                            occurIndex = ItemDescription.IndexOf("BOX");
                                        }

                                        if (occurIndex > 2)
                                        {
                                            ItemDescription = ItemDescription.Substring(0, occurIndex - 2) + ItemDescription.Substring(occurIndex + 3);
                                        }
                                        else if (ItemDescription.Length >= 4 && occurIndex == 1)
                                        {
                                            ItemDescription = ItemDescription.Substring(4);
                                        }

                                        if (ItemDescription.Length > 0 && ItemDescription.Substring(0, 1) == "\n")
                                        {
                                            ItemDescription = ItemDescription.Substring(1);
                                        }
                                        else if (ItemDescription.Length > 1 && ItemDescription.Substring(1, 1) == "\n")
                                        {
                                            ItemDescription = ItemDescription.Substring(2);
                                        }
                                        else if (ItemDescription.Length > 2 && ItemDescription.Substring(2, 1) == "\n")
                                        {
                                            ItemDescription = ItemDescription.Substring(3);
                                        }

                                        ItemDescription = " " + ItemDescription.TrimStart();
                                    }

                                    // Example: trimmed header "...Shirt" plus " / NO STARCH" is
                                    // padded to G + 47. PadRight leaves longer text as it is.
                                    strTemp = dbList[0] + " / " + description;
                                    strTemp = strTemp.PadRight(lengthBeforeRePrice);
                                    // The header's newline is put back here, so the option text
                                    // starts on its own line.
                                    strTemp += "\n" + dbList[1];

                                    ItemDescription = ItemDescription.TrimEnd();
                                    if (ItemDescription != "")
                                    {
                                        strTemp = strTemp + "    " + ItemDescription;
                                    }
                                }
                                else
                                {
                                    // Without starch, the option lines follow the header's
                                    // trailing newline directly.
                                    strTemp += ItemDescription;
                                }
                                ItemDescription = ItemDescription.TrimEnd();
                                if (ItemDescription != "")
                                {
                                    strTemp += "\n";
                                }
                            }
                            // Only the blocks of items that passed both filters are added, so a
                            // slip with no shirt items returns an empty string.
                            ret += strTemp;
                        }
                    }
                }

                // Set Slip declarations
                slip.DCPcs = DCPcs;
                // These assignments overwrite values that getBodyString set earlier on the same
                // slip.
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
                // On failure the totals are not written, and any text built so far is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Copies the on-screen subtotal, discount, tax, total and piece count into slip, and
        /// derives Balance from Amount and the deposits already set on it. It zeroes Credit and
        /// EnvCharge.
        /// </summary>
        private void reOrganizeSlipObject()
        {
            try
            {
                // Convert.ToDecimal parses with the current culture, so the labels must use that
                // culture's number format. A parse failure jumps to the catch, leaving fields
                // assigned before it set and later ones unchanged.
                slip.Subtotal = Convert.ToDecimal(this.lblSubtotal.Content.ToString());
                slip.Discount = Convert.ToDecimal(this.lblDiscount.Content.ToString());
                slip.Credit = decimal.Zero;
                slip.Tax = Convert.ToDecimal(this.lblTax.Content.ToString());
                slip.EnvCharge = decimal.Zero;
                // The first character of the total label is skipped. Example: "$25.40" is parsed
                // from "25.40". An empty label makes Substring throw, which is caught below.
                slip.Amount = Convert.ToDecimal(this.lblTotalAmt.Content.ToString().Substring(1));
                // Convert.ToInt16 accepts only -32768 to 32767, and a larger piece count throws
                // OverflowException.
                slip.Pieces = Convert.ToInt16(this.lblTotalPcs.Content.ToString());
                // The deposits must already be on slip. Example: Amount 25.40 with DepositCash 10
                // and no other deposits gives Balance 15.40.
                slip.Balance = slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and nothing is rethrown.
                GlobalModules.writeMessageToFile("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
            }
        }
    }
}
