/*
 * Builds the plain-text item body of a printed drop-off slip from slipItems: one header line per
 * item, followed by that item's option text wrapped into fixed-width lines. getHouseHoldBodyString
 * prints only items whose ItemCode contains "O", without prices. getBodyString_42Cols prints every
 * item with its SubtotalButAL price and fits each line to 42 columns. Both walk
 * listSlipItemOptions the same way, starting a new line when the text crosses a width step and
 * placing an "A: $" amount or "A: LATER" tag at a fixed column. Both also write shared state: they
 * reset and set Page_boBox, may set slip.InvoiceStatusCode to PriceLater, and the 42-column method
 * fills the starch counters, adds to the Page_ piece counters and copies its totals onto slip.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Text.RegularExpressions;
using System.ComponentModel;
using MainModule.Model;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff_2.xaml
    /// here we handle report and print for screen
    /// </summary>
    public partial class DropOff2 : UserControl
    {

        #region Report

        #region HouseHold

        /// <summary>
        /// Returns one block per printed item, in slipItems order. If an exception occurs, it
        /// returns the blocks finished before it, or "" when no item matched.
        /// </summary>
        private string getHouseHoldBodyString()
        {
            #region Objects definition

            // Each item's block is added only once it is fully built, so an item that throws
            // midway adds nothing to this text.
            string strBodyText = "";

            // Per-category piece counts and amounts are summed in the switch below; they are
            // locals, so every call starts from zero.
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
            // Page_boBox is reset on each call, so afterwards it is true only if an item in this
            // pass set it.
            Page_boBox = false;
            #endregion

            try
            {
                foreach (SlipItem item in slipItems)
                {
                    // Contains is a case-sensitive substring test, so codes such as "O" and "AO"
                    // pass and every other item is skipped with no output.
                    if (item.ItemCode.Contains("O"))
                    {
                        //Object Definition
                        string strItem;
                        int intItemCount;

                        #region Start

                        // intItemCount counts the lines the option text has been broken into.
                        // While it is 1, the item's "A:" tag can still go on the first option
                        // line; each wrap adds one.
                        intItemCount = 1;

                        // Header is the prefix from getCurrentGroupCode, the quantity
                        // right-aligned in 2 characters, two blanks and the description padded to
                        // 33. PadLeft and PadRight never truncate, so a quantity of 100 or more,
                        // or a longer description, widens the line.
                        strItem = getCurrentGroupCode(item.GroupID);
                        strItem += item.Quantity.ToString().PadLeft(2);
                        strItem += "  ";
                        strItem += item.ItemDescription.PadRight(33);

                        // This layout prints no price for the item. Nine blanks and "\n" close the
                        // header, so options begin on the next line.
                        strItem += ("         \n");
                        #endregion

                        #region Adding all Values
                        // Pieces are UnitPieces times Quantity; for example, UnitPieces 2 and
                        // Quantity 3 add 6. Each two-letter case adds the same pieces to ALPcs and
                        // to the counter its second-letter code uses, e.g. "AL" also adds to LDPcs
                        // like "L".
                        switch (item.ItemCode)
                        {
                            case "D":
                                DCPcs = DCPcs + (item.UnitPieces * item.Quantity);
                                DCAmt = DCAmt + item.DCAmount;

                                break;
                            case "L":
                                LDPcs = LDPcs + (item.UnitPieces * item.Quantity);
                                LDAmt = LDAmt + item.LDAmount;
                                #region Shirt calc
                                // A description containing "SHIRT" in any case also adds to the
                                // shirt totals. If it also contains "BOX", Page_boBox is set for
                                // the whole slip.
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    ShirtPcs = ShirtPcs + (item.UnitPieces * item.Quantity);
                                    ShirtAmt = ShirtAmt + item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                    }
                                }
                                #endregion
                                break;
                            case "A":
                                ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                                ALAmt = ALAmt + item.ALAmount;

                                break;
                            case "P":
                                POPcs = POPcs + (item.UnitPieces * item.Quantity);
                                POAmt = POAmt + item.POAmount;

                                break;
                            case "O":
                                OTPcs = OTPcs + item.UnitPieces * item.Quantity;
                                OTAmt = OTAmt + item.OTAmount;
                                break;
                            case "AD":
                                DCPcs = DCPcs + (item.UnitPieces * item.Quantity);
                                ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                                DCAmt = DCAmt + item.DCAmount;
                                ALAmt = ALAmt + item.ALAmount;
                                break;
                            case "AL":
                                LDPcs = LDPcs + (item.UnitPieces * item.Quantity);
                                ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                                #region Shirt Calc
                                if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                                {
                                    ShirtPcs = ShirtPcs + (item.UnitPieces * item.Quantity);
                                    ShirtAmt = ShirtAmt + item.ShirtAmount;
                                    if (item.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                    }
                                }
                                #endregion
                                LDAmt = LDAmt + item.LDAmount;
                                ALAmt = ALAmt + item.ALAmount;
                                break;
                            case "AP":
                                POPcs = POPcs + (item.UnitPieces * item.Quantity);
                                ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                                POAmt = POAmt + item.POAmount;
                                ALAmt = ALAmt + item.ALAmount;
                                break;
                            case "AO":
                                OTPcs = OTPcs + (item.UnitPieces * item.Quantity);
                                ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                                OTAmt = OTAmt + item.OTAmount;
                                ALAmt = ALAmt + item.ALAmount;
                                break;
                        }
                        #endregion

                        #region Getting SlipItemOptions
                        // The option text built below is appended to strItem after the loop. The
                        // running totals are never copied to slip here.
                        if (item.listSlipItemOptions != null)
                        {
                            // slipItemOptCount is the option's index in the list.
                            // strSlipItemOptions holds the option text built so far, with earlier
                            // lines ended by Environment.NewLine.
                            int slipItemOptCount = 0;
                            string strSlipItemOptions = "";
                            foreach (SlipItemOption slipItemOpt in item.listSlipItemOptions)
                            {
                                // Comment is appended to Description in place on the object held
                                // in item.listSlipItemOptions, and the EndsWith test keeps a later
                                // call from appending it again. A null Comment passes the first
                                // test, but EndsWith("") is true, so nothing is added.
                                if (slipItemOpt.Comment != "" && !slipItemOpt.Description.EndsWith(slipItemOpt.Comment ?? "", StringComparison.Ordinal))
                                {
                                    slipItemOpt.Description += slipItemOpt.Comment;
                                }
                                // lineBefore is the last line built so far, or "" for the first
                                // option. Widths are compared in steps of 33: a 28-character line
                                // is step 0, and adding ", " + "2" + "Box" gives 34, step 1, so
                                // that option starts a new line. The blank later placed between
                                // quantity and description is not counted here.
                                var lineBefore = strSlipItemOptions.Split('\n').LastOrDefault();
                                int TotalChareactersBefor = lineBefore.Length;
                                int TotalChareacters = (lineBefore + ", " + slipItemOpt.Quantity.ToString() + slipItemOpt.Description).Length;
                                int divideBefor = TotalChareactersBefor / 33;
                                int divide = TotalChareacters / 33;

                                // The first option opens the text with a five-blank indent, its
                                // quantity and its description; no wrap test applies to it.
                                if (slipItemOptCount == 0)
                                {

                                    #region Description of item modifiers


                                    strSlipItemOptions = "     " + slipItemOpt.Quantity.ToString() + " ";

                                    strSlipItemOptions += slipItemOpt.Description;

                                    #endregion

                                    // With exactly one option on an item whose code starts with
                                    // "A", the tag goes on this same line. The text is padded to
                                    // 38 and followed by a tag right-aligned in 10, 48 characters
                                    // in all, e.g. "A: $12.50".
                                    if (item.listSlipItemOptions.Count == 1 && item.ItemCode.Substring(0,1) == "A")
                                    {
                                        if (slipItemOpt.isFuturePrice == true)
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + "A: LATER".PadLeft(10);
                                            // Marks the whole slip as price-later. Items with
                                            // known prices leave this field as it is.
                                            slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }

                                    }

                                }
                                else
                                {

                                    // The option would cross into the next 33-character step, so
                                    // it starts a new line. On the first wrap of an item whose
                                    // code contains "A", the current first line gets its tag
                                    // before the break.
                                    if (divide > divideBefor)
                                    {
                                        if (intItemCount == 1 && item.ItemCode.Contains("A"))
                                        {
                                            if (slipItemOpt.isFuturePrice == true)
                                            {
                                                if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                {
                                                    strSlipItemOptions = strSlipItemOptions.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                                }
                                                else
                                                {
                                                    strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                }

                                                
                                            }
                                            else if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                // Like the branch above, this one appends a
                                                // newline itself. The shared line below then starts
                                                // the next option on a fresh line without a second
                                                // break.
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + 
                                                    ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + 
                                                Environment.NewLine;
                                            }
                                            
                                        }
                                        else
                                        {
                                            // Items without "A" in their code, and every wrap
                                            // after the first, just get a line break.
                                            strSlipItemOptions += Environment.NewLine;
                                        }

                                        // Each wrapped option starts with the same five-blank
                                        // indent as the first one.
                                        strSlipItemOptions += "     " + slipItemOpt.Quantity.ToString() + " ";

                                        strSlipItemOptions += slipItemOpt.Description;
                                        // Once the text has wrapped, this item's tag cannot be
                                        // placed again.
                                        intItemCount++;
                                    }
                                    else if (intItemCount == 1 && item.listSlipItemOptions.Count() - 1 == slipItemOptCount)
                                    {

                                        // This is the last option, and the text is still on one
                                        // line. It is joined with ", ", and for codes containing
                                        // "A" the tag goes at the end of that line, since no wrap
                                        // carried it.
                                        strSlipItemOptions += ", " + slipItemOpt.Quantity.ToString() + " ";

                                        strSlipItemOptions += slipItemOpt.Description;
                                        if (item.ItemCode.Contains("A"))
                                        {
                                            // If any option on the item has isFuturePrice set, the
                                            // tag is "A: LATER" and the slip is marked
                                            // price-later. Otherwise it shows SubtotalAL with two
                                            // decimals in the invariant culture, so 8.5 prints as
                                            // "A: $8.50".
                                            if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other option joins the current line after ", ".
                                        strSlipItemOptions += ", " + slipItemOpt.Quantity.ToString() + " ";

                                        strSlipItemOptions += slipItemOpt.Description;
                                    }

                                }

                                // Counted after every option, which is why the last-option test
                                // compares against Count - 1.
                                slipItemOptCount++;
                            }
                            // Option text goes under the header only when some option produced
                            // text; a null or empty list adds nothing.
                            if (strSlipItemOptions != "")
                            {
                                strItem += strSlipItemOptions + "\n";
                            }
                        }
                        #endregion

                        strBodyText += strItem;
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Errors are logged and shown in a message box, not rethrown. The caller still
                // receives the items built before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getHouseHoldBodyString() " + ex.Message.ToString());
            }

            return strBodyText;
        }

        #endregion

        #region 42 columns
        /// <summary>
        /// Prints every item with its price in a 42-column layout, folds a starch option into the
        /// item's header line and tallies starch levels and pieces. Results leave through the
        /// returned text, the starch and Page_ fields and, if no exception occurs, the totals
        /// copied onto slip.
        /// </summary>
        private string getBodyString_42Cols()
        {
            #region Objects definition

            string strBodyText = "";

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
            // The starch counters and Page_boBox are reset on each call and then summed from this
            // call's items. The Page_intLaundryPcs, Page_intShirtPcs, Page_intBoxPcs and
            // Page_intHHPcs counters are not reset here; they add to whatever they hold on entry.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            Page_boBox = false;
            #endregion

            try
            {
                foreach (SlipItem item in slipItems)
                {
                    #region ITEM Info
                    //Object Definition
                    string strItem;
                    int intItemCount;

                    #region Start

                    intItemCount = 1;

                    // Header is the group code prefix, a 2-wide quantity, two blanks, the
                    // description padded to 27, then SubtotalButAL as "$0.00" right-aligned in 10.
                    // For example, quantity 3, "Shirt" and 12.5 give " 3  Shirt" padded, then "
                    // $12.50". The starch step below splits this line at '$' and relies on the
                    // price following it.
                    strItem = getCurrentGroupCode(item.GroupID);
                    strItem += item.Quantity.ToString().PadLeft(2);
                    strItem += "  ";
                    strItem += item.ItemDescription.PadRight(27);
                    strItem += ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);


                    #endregion
                    // This newline ends the header before any option text, so options start on
                    // their own line.
                    strItem += ("\n");
                    #region Adding all Values
                    switch (item.ItemCode)
                    {
                        case "D":
                            DCPcs = DCPcs + (item.UnitPieces * item.Quantity);
                            DCAmt = DCAmt + item.DCAmount;

                            break;
                        case "L":
                            // A laundry description containing "LBS" counts as a single piece
                            // whatever its quantity. Page_intLaundryPcs still adds UnitPieces
                            // times Quantity.
                            if (item.ItemDescription.ToUpper().Contains("LBS"))
                            {
                                LDPcs++;
                            }
                            else
                            {
                                LDPcs = LDPcs + (item.UnitPieces * item.Quantity);
                            }
                            LDAmt = LDAmt + item.LDAmount;

                            // The Page_ counters add the same piece count to control-level totals.
                            // Shirt and box pieces are counted inside the laundry count, not
                            // instead of it.
                            Page_intLaundryPcs = Page_intLaundryPcs + (item.UnitPieces * item.Quantity);


                            #region Shirt calc
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                ShirtPcs = ShirtPcs + (item.UnitPieces * item.Quantity);
                                ShirtAmt = ShirtAmt + item.ShirtAmount;
                                Page_intShirtPcs = Page_intShirtPcs + (item.UnitPieces * item.Quantity);

                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs = Page_intBoxPcs + (item.UnitPieces * item.Quantity);
                                }
                            }
                            #endregion

                            break;
                        case "A":
                            ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                            ALAmt = ALAmt + item.ALAmount;

                            break;
                        case "P":
                            POPcs = POPcs + (item.UnitPieces * item.Quantity);
                            POAmt = POAmt + item.POAmount;

                            break;
                        case "O":
                            OTPcs = OTPcs + item.UnitPieces * item.Quantity;
                            OTAmt = OTAmt + item.OTAmount;

                            // Only "O" and "AO" items feed Page_intHHPcs.
                            Page_intHHPcs = Page_intHHPcs + (item.UnitPieces * item.Quantity);

                            break;
                        case "AD":
                            DCPcs = DCPcs + (item.UnitPieces * item.Quantity);
                            ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                            // For two-letter codes, amounts come from SubtotalButAL and SubtotalAL
                            // rather than from the per-category amount fields used by
                            // single-letter codes.
                            DCAmt = DCAmt + item.SubtotalButAL;
                            ALAmt = ALAmt + item.SubtotalAL;
                            break;
                        case "AL":
                            LDPcs = LDPcs + (item.UnitPieces * item.Quantity);
                            ALPcs = ALPcs + (item.UnitPieces * item.Quantity);

                            Page_intLaundryPcs = Page_intLaundryPcs + (item.UnitPieces * item.Quantity);
                            #region Shirt Calc
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                ShirtPcs = ShirtPcs + (item.UnitPieces * item.Quantity);
                                ShirtAmt = ShirtAmt + item.SubtotalButAL;

                                Page_intShirtPcs = Page_intShirtPcs + (item.UnitPieces * item.Quantity);
                                if (item.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs = Page_intBoxPcs + (item.UnitPieces * item.Quantity);
                                }
                            }
                            #endregion
                            LDAmt = LDAmt + item.SubtotalButAL;
                            ALAmt = ALAmt + item.SubtotalAL;

                            break;
                        case "AP":
                            POPcs = POPcs + (item.UnitPieces * item.Quantity);
                            ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                            POAmt = POAmt + item.SubtotalButAL;
                            ALAmt = ALAmt + item.SubtotalAL;
                            break;
                        case "AO":
                            OTPcs = OTPcs + (item.UnitPieces * item.Quantity);
                            ALPcs = ALPcs + (item.UnitPieces * item.Quantity);
                            OTAmt = OTAmt + item.SubtotalButAL;
                            ALAmt = ALAmt + item.SubtotalAL;
                            Page_intHHPcs = Page_intHHPcs + (item.UnitPieces * item.Quantity);
                            break;
                    }
                    #endregion

                    #region Getting SlipItemOptions
                    if (item.listSlipItemOptions != null)
                    {
                        int slipItemOptCount = 0;
                        string strSlipItemOptions = "";
                        foreach (SlipItemOption slipItemOpt in item.listSlipItemOptions)
                        {
                            // Comment is appended to the option's Description in place whenever it
                            // is not "", so the change stays on the option object. A null Comment
                            // adds nothing.
                            if (slipItemOpt.Comment != "")
                            {
                                slipItemOpt.Description += slipItemOpt.Comment;
                            }
                            // Same wrap test as in the household body, in steps of 27, the
                            // description width of this layout.
                            var lineBefore = strSlipItemOptions.Split('\n').LastOrDefault();
                            int TotalChareactersBefor = lineBefore.Length;
                            int TotalChareacters = (lineBefore + ", " + slipItemOpt.Quantity.ToString() + slipItemOpt.Description).Length;
                            int divideBefor = TotalChareactersBefor / 27;
                            int divide = TotalChareacters / 27;

                            if (slipItemOptCount == 0)
                            {
                                #region Description of item modifiers


                                strSlipItemOptions = "     " + slipItemOpt.Quantity.ToString() + " ";

                                strSlipItemOptions += slipItemOpt.Description;

                                #endregion

                                if (item.listSlipItemOptions.Count == 1 && item.ItemCode.Substring(0, 1) == "A")
                                {
                                    if (slipItemOpt.isFuturePrice == true)
                                    {
                                        // Here the tag column is 32 and the tag is 10 wide, so the
                                        // line comes to 42 characters.
                                        strSlipItemOptions = strSlipItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
                                        slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                    }
                                    else
                                    {
                                        strSlipItemOptions = strSlipItemOptions.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                    }

                                }

                            }
                            else
                            {

                                // Crossing a 27-character step starts a new line. On the first
                                // wrap of an "A" item, the current line is tagged first.
                                if (divide > divideBefor)
                                {
                                    if (intItemCount == 1 && item.ItemCode.Contains("A"))
                                    {
                                        if (slipItemOpt.isFuturePrice == true)
                                        {
                                            if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }


                                        }
                                        else if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                            slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(32) +
                                                ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) +
                                            Environment.NewLine;
                                        }

                                    }
                                    else
                                    {
                                        strSlipItemOptions += Environment.NewLine;
                                    }

                                    strSlipItemOptions += "     " + slipItemOpt.Quantity.ToString() + " ";

                                    strSlipItemOptions += slipItemOpt.Description;
                                    intItemCount++;
                                }
                                else if (intItemCount == 1 && item.listSlipItemOptions.Count() - 1 == slipItemOptCount)
                                {

                                    // This is the last option with the text still on one line, so
                                    // the tag, for codes containing "A", goes at the end of that
                                    // line.
                                    strSlipItemOptions += ", " + slipItemOpt.Quantity.ToString() + " ";

                                    strSlipItemOptions += slipItemOpt.Description;
                                    if (item.ItemCode.Contains("A"))
                                    {
                                        // One future-priced option anywhere on the item turns the
                                        // tag into "A: LATER".
                                        if (item.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = Convert.ToInt32(InvoiceStatusCode.PriceLater);
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(32) + ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    strSlipItemOptions += ", " + slipItemOpt.Quantity.ToString() + " ";

                                    strSlipItemOptions += slipItemOpt.Description;
                                }

                            }

                            slipItemOptCount++;
                        }

                        #region Starch Options per item
                        // Starch handling runs only when the options contain "Starch" or "STARCH"
                        // in exactly those casings; any other casing takes the plain path below.
                        if (strSlipItemOptions.Contains("Starch") || strSlipItemOptions.Contains("STARCH"))
                        {

                            // strTempItemValues[0] is the header up to '$', and [1] is the amount
                            // plus the header's "\n". TotalItemCharacters keeps the original width
                            // of [0], so the rebuilt header can be padded back and the price stays
                            // in its column.
                            string[] strTempItemValues = strItem.Split('$');

                            int TotalItemCharacters = strTempItemValues[0].Length;
                            strTempItemValues[0] = strTempItemValues[0].TrimEnd();

                            string strStarchDesc = "";

                            // This is the position of the first "STARCH" in any case; the next
                            // steps cut the starch phrase out of the options around it.
                            int intStarchPosition = strSlipItemOptions.ToUpper().IndexOf("STARCH");

                            int intSpacePosition = 0;
                            int intSpaceCount = 0;

                            // The loop scans backward from two characters before "STARCH", at most
                            // 10 characters, to the second blank. That blank lies before the
                            // quantity, so the cut takes in "<qty> <level> STARCH". A two-word
                            // level ("Ext Heavy", "Extra Heavy") takes a third blank and five more
                            // characters. If fewer blanks are found, intSpacePosition keeps the
                            // last one found or stays 0. An option near the start of the string
                            // can make i negative and throw an index error, which ends up in the
                            // catch below.
                            int intStarchSpaces = Regex.IsMatch(strSlipItemOptions.Substring(0, intStarchPosition).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            for (int i = intStarchPosition - 2; i > (intStarchPosition - 2 - 5 * intStarchSpaces); i--)
                            {
                                if (strSlipItemOptions[i] == ' ')
                                {
                                    intSpacePosition = i;
                                    intSpaceCount++;
                                    if (intSpaceCount == intStarchSpaces)
                                    {
                                        break;
                                    }
                                }
                            }
                            string strSlipOptRemoveStarch;
                            string strTemp;
                            strSlipOptRemoveStarch = "";

                            // Trace with options "     2 Light Starch, 1 Box": STARCH is at 13 and
                            // blanks are found at 6 and 4. strStarchDesc becomes " 2 Light Starch"
                            // (start 4, length 13-4+6), and strTemp, the text before it, is "".
                            strStarchDesc = strSlipItemOptions.Substring(intSpacePosition, intStarchPosition - intSpacePosition + 6);
                            strTemp = strSlipItemOptions.Substring(0, intSpacePosition).TrimStart();

                            // A comma right after the phrase is dropped with it. In the trace, the
                            // options become " 1 Box".
                            if (strSlipItemOptions.Substring(intStarchPosition + 6).Length > 1 && strSlipItemOptions.Substring(intStarchPosition + 6, 1) == ",")
                            {
                                strSlipItemOptions = strTemp + strSlipItemOptions.Substring(intStarchPosition + 7, strSlipItemOptions.Length - (intStarchPosition + 7));
                            }
                            else
                            {
                                strSlipItemOptions = strTemp + strSlipItemOptions.Substring(intStarchPosition + 6, strSlipItemOptions.Length - (intStarchPosition + 6));
                            }

                            // A leading comma is removed. Then, if the text has two or more lines
                            // and the first is under 20 characters, the second line is pulled up
                            // onto the first after ", ".
                            if (strSlipItemOptions.Length > 1 && strSlipItemOptions.Substring(0, 1) == ",")
                            {
                                strSlipItemOptions = strSlipItemOptions.Substring(1, strSlipItemOptions.Length - 1);

                                string[] arrSlipOptions = strSlipItemOptions.Split('\n');

                                if ((arrSlipOptions.Count() >= 2) && arrSlipOptions[0].Length < 20)
                                {
                                    strSlipItemOptions = arrSlipOptions[0] + ", " + strSlipItemOptions.Substring(arrSlipOptions[0].Length + 1, strSlipItemOptions.Length - (arrSlipOptions[0].Length + 1)).TrimStart();
                                }
                            }
                            // With a tag present, VSplit[1] is the text after "A: $". When that is
                            // under 12 characters once trimmed, the tag ends the text and is
                            // placed to end at column 37: price "12.50" gives lngTemp 9, the text
                            // before is padded to 28, and 28 + 9 = 37.
                            if (strSlipItemOptions.Contains("A: $"))
                            {
                                string[] VSplit = strSlipItemOptions.Split(new string[] { "A: $" }, StringSplitOptions.None);
                                int lngTemp = VSplit[1].Length + 4;
                                if (VSplit[1].TrimEnd().Length < 12)
                                {
                                    strSlipItemOptions = VSplit[0].PadRight(37 - lngTemp);
                                    strSlipItemOptions = strSlipItemOptions + "A: $" + VSplit[1];
                                }
                                else
                                {
                                    // Here more lines follow the tag. lngPosition is the amount's
                                    // length up to the '\r' of the line break, so padding to 33 -
                                    // lngPosition again ends the tag at column 37. With no '\r',
                                    // IndexOf gives -1 and the padding is 34.
                                    int lngPosition = VSplit[1].IndexOf('\r');
                                    strSlipItemOptions = VSplit[0].PadRight(33 - lngPosition);
                                    strSlipItemOptions = strSlipItemOptions + ("A: $" + VSplit[1]);

                                    string[] arrSlipOptions = strSlipItemOptions.Split('\n');
                                    if (arrSlipOptions.Count() > 2)
                                    {
                                        // The second and third lines merge with ", " when their
                                        // lengths together are under 36. The emptied third line
                                        // stays as an empty entry when the lines are rejoined with
                                        // "\n".
                                        if ((arrSlipOptions[1].Length + arrSlipOptions[2].Length) < 36)
                                        {
                                            arrSlipOptions[1] = (arrSlipOptions[1].TrimEnd() + ", " + arrSlipOptions[2].TrimStart());
                                            arrSlipOptions[2] = "";
                                        }

                                        strSlipItemOptions = "";
                                        for (int iTemp = 0; iTemp < arrSlipOptions.Count(); iTemp++)
                                        {
                                            if (iTemp == 0)
                                            {
                                                strSlipItemOptions = arrSlipOptions[iTemp];
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions + "\n" + arrSlipOptions[iTemp];
                                            }
                                        }
                                    }
                                }


                            }
                            else
                            {
                                // Without a tag, the first two lines merge under the same
                                // 36-character rule. The result is then trimmed at the start and
                                // padded to 37.
                                string[] arrSlipOptions = strSlipItemOptions.Split('\n');
                                if (arrSlipOptions.Count() > 1)
                                {
                                    if ((arrSlipOptions[0].Length + arrSlipOptions[1].Length) < 36)
                                    {
                                        arrSlipOptions[0] = (arrSlipOptions[0].TrimEnd() + ", " + arrSlipOptions[1].TrimStart());
                                        arrSlipOptions[1] = "";
                                    }

                                    strSlipItemOptions = "";
                                    for (int iTemp = 0; iTemp < arrSlipOptions.Count(); iTemp++)
                                    {
                                        if (iTemp == 0)
                                        {
                                            strSlipItemOptions = arrSlipOptions[iTemp];
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions + "\n" + arrSlipOptions[iTemp];
                                        }
                                    }
                                }

                                strSlipItemOptions = strSlipItemOptions.TrimStart().PadRight(37);

                            }

                            // Digits are stripped, and the first word picks the label: " 2 Light
                            // Starch" becomes "Light Starch", whose first word "LIGHT" maps to
                            // "LGT STARCH". A first word that matches no case keeps the trimmed
                            // text as the label and adds to no counter.
                            strStarchDesc = Regex.Replace(strStarchDesc, "[0-9]", "");
                            strStarchDesc = strStarchDesc.TrimStart();
                            switch (strStarchDesc.Split(' ')[0].ToUpper())
                            {
                                case "NO":
                                    strStarchDesc = "NO STARCH";
                                    // The counter gains the quantity of the item's first option,
                                    // whichever option named the starch level.
                                    intNoStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "LIGHT":
                                    strStarchDesc = "LGT STARCH";
                                    intLgtStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "MEDIUM":
                                    strStarchDesc = "MED STARCH";
                                    intMedStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "HEAVY":
                                    strStarchDesc = "HVY STARCH";
                                    intHvyStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                                case "EXTRA":
                                case "EXT":
                                    strStarchDesc = "EXT HVY STARCH";
                                    intExtHvyStarch += item.listSlipItemOptions[0].Quantity;
                                    break;
                            }
                            #region Box detection
                            // For a box option, Page_boBox is set and the label gets " - BOX".
                            // "Box" is searched before "BOX"; other casings are not found.
                            if (strSlipItemOptions.Contains("Box") || strSlipItemOptions.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strStarchDesc += " - BOX";
                                int lngBoxPosition = 0;
                                if (strSlipItemOptions.Contains("Box"))
                                {
                                    lngBoxPosition = strSlipItemOptions.IndexOf("Box");
                                }
                                else if (strSlipItemOptions.Contains("BOX"))
                                {
                                    lngBoxPosition = strSlipItemOptions.IndexOf("BOX");
                                }


                                // The cut runs from two characters before the match to its end, so
                                // "1 Fold, 1 Box" (Box at 10) keeps "1 Fold, " plus what followed.
                                // At position 0 or 2 nothing is cut; at 1, with four or more
                                // characters, the first four are dropped.
                                if (lngBoxPosition > 2)
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(0, lngBoxPosition - 2) + strSlipItemOptions.Substring(lngBoxPosition + (3));
                                }
                                else if (strSlipItemOptions.Length >= 4 && lngBoxPosition == 1)
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(4);
                                }
                                // A line break within the first three characters is removed
                                // together with what precedes it, so the remaining options do not
                                // open with an empty line.
                                if (strSlipItemOptions.Length > 0 && strSlipItemOptions.Substring(0, 1) == "\n")
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(1);
                                }
                                else if (strSlipItemOptions.Length > 1 && strSlipItemOptions.Substring(1, 1) == "\n")
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(2);
                                }
                                else if (strSlipItemOptions.Length > 2 && strSlipItemOptions.Substring(2, 1) == "\n")
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(3);
                                }
                                // The options keep exactly one leading blank.
                                strSlipItemOptions = " " + strSlipItemOptions.TrimStart();
                            }

                            #endregion
                            // The header is rebuilt as the text before the price, trimmed, then "
                            // / " and the starch label, padded back to the original width, then
                            // the price, e.g. " 3  Shirt / LGT STARCH". PadRight does not
                            // truncate, so a longer result pushes the price to the right.
                            strItem = strTempItemValues[0] + " / " + strStarchDesc;
                            strItem = strItem.PadRight(TotalItemCharacters);
                            strItem += "$" + strTempItemValues[1];
                            strSlipItemOptions = strSlipItemOptions.TrimEnd();
                            if (strSlipItemOptions != "")
                            {
                                // strTempItemValues[1] ends with the header's "\n", so the
                                // remaining options go on the next line after five blanks.
                                strItem = strItem + "     " + strSlipItemOptions;
                            }

                        }
                        else
                        {

                            // Without starch, the options follow the header's newline unchanged.
                            strItem += strSlipItemOptions;
                        }
                        #endregion
                        // A closing newline is added only when non-blank option text remains;
                        // otherwise the header's own "\n" ends the item.
                        strSlipItemOptions = strSlipItemOptions.TrimEnd();
                        if (strSlipItemOptions != "")
                        {
                            strItem += "\n";
                        }
                        #endregion

                    }
                    #endregion

                    // The item's block is added only after all its formatting succeeded.
                    strBodyText += strItem;
                }
                #region Summarizing Counts

                // Totals are copied onto slip only after every item is processed. An exception
                // skips this step, and slip keeps the totals it held before.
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

                #endregion
            }
            catch (Exception ex)
            {
                // Handled as in the household body, but logged under "getBodyString()". The caller
                // gets the text of items finished before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return strBodyText;
        }
        #endregion
        #endregion
    }
}
