/*
 * Turns the items in slipItemsForReprint into plain text lines for a slip. Two methods take items
 * whose ItemCode contains L and whose description contains Shirt or SHIRT, and one takes items
 * whose ItemCode contains O. Each chosen item gets a header line with the group code, quantity and
 * padded description. Its options follow, joined with commas and wrapped at 33-character blocks,
 * with an alteration price column after character 38 for codes containing A; writing A: LATER
 * there sets slip.InvoiceStatusCode to 2. The shirt methods also move a starch option onto the
 * header as a short code and set Page_boBox when a box option goes with it. While walking the
 * items each method sums pieces and amounts per service code, and getShirtBodyString_2015_12_23
 * stores those sums on slip.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using System.Printing;
using MainModule.Model;
using System.Text.RegularExpressions;


namespace MainModule.Royal.More
{
    public partial class HistoryR : System.Windows.Controls.UserControl
    {
        #region "IssueFix_20151223"
        /// <summary>
        /// Returns the text for every item whose ItemCode contains L and whose description contains
        /// Shirt or SHIRT, in list order, and stores the per-code piece and amount totals on slip.
        /// On an exception the totals are not stored, and the text built up to the item that failed
        /// is returned.
        /// </summary>
        private string getShirtBodyString_2015_12_23()
        {
            string body = "";
            // Running totals for this call only. An item adds UnitPieces × Quantity pieces, so
            // UnitPieces 2 and Quantity 3 add 6, but its amount field is added once and is not
            // multiplied by Quantity.
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;
            // Cleared at the start of each call, so after the call it reflects only a
            // starch-with-box option met during this call.
            Page_boBox = false;
            try
            {
                // Each chosen item appends its own block to body, so the order of the blocks
                // follows slipItemsForReprint.
                foreach (var value in slipItemsForReprint)
                {
                    // A substring test, so combined codes such as AL pass as well as L.
                    if (value.ItemCode.Contains("L"))
                    {

                        // A description passes when it contains Shirt or SHIRT, so "Shirts" and
                        // "Dress Shirt" qualify. The test is case-sensitive, so a lower-case
                        // "shirt" does not qualify.
                        if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT")
                            || value.ItemDescription.Contains("Shirts") || value.ItemDescription.Contains("Shirts"))
                        {
                            string body1 = "";
                            // cnt stays 1 until the item's options first wrap to a new line. The
                            // alteration price is only placed while cnt is 1, so the price lands
                            // on the first option line.
                            int cnt = 1;

                            // The header starts with whatever getCurrentGroupCode returns for the
                            // item's GroupID. Its width shifts every later column on that line.
                            string currentGroupCode = getCurrentGroupCode(value.GroupID);



                            body1 = currentGroupCode;
                            // The quantity is right-aligned in two characters, so 5 becomes " 5".
                            // A value of 100 or more is wider and pushes the description to the
                            // right.
                            body1 += value.Quantity.ToString().PadLeft(2);
                            body1 += "  ";

                            // The description is padded to 33 characters and followed by 11
                            // spaces; a longer description is not cut and widens the line. The
                            // starch block below measures this line, trailing spaces included, to
                            // size the rewritten header.
                            body1 += value.ItemDescription.PadRight(33);
                            body1 += "           \n";
                            // Each listed code adds to one counter pair. The two-letter A codes
                            // add to the alteration pair and also to the pair for their second
                            // letter, so an AL item of 3 pieces adds 3 to LDPcs and 3 to ALPcs. A
                            // code that is not listed falls to default and adds nothing.
                            switch (value.ItemCode)
                            {
                                case "D":
                                    DCPcs += value.UnitPieces * value.Quantity;
                                    DCAmt += value.DCAmount;
                                    break;
                                case "L":
                                    LDPcs += value.UnitPieces * value.Quantity;
                                    LDAmt += value.LDAmount;
                                    // Only items whose description contains "Shirt" or "SHIRT" are
                                    // counted in the shirt totals. Other laundered items add only
                                    // to the LD totals.
                                    if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs += value.UnitPieces * value.Quantity;
                                        ShirtAmt += value.ShirtAmount;
                                    }
                                    break;
                                case "A":
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "P":
                                    POPcs += value.UnitPieces * value.Quantity;
                                    POAmt += value.POAmount;
                                    break;
                                case "O":
                                    OTPcs += value.UnitPieces * value.Quantity;
                                    OTAmt += value.OTAmount;
                                    break;
                                case "AD":
                                    DCPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    DCAmt += value.DCAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AL":
                                    LDPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    // For AL the description is tested again, so ShirtAmount is
                                    // added alongside LDAmount and ALAmount.
                                    if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs += value.UnitPieces * value.Quantity;
                                        ShirtAmt += value.ShirtAmount;
                                    }
                                    LDAmt += value.LDAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AP":
                                    POPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    POAmt += value.POAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AO":
                                    OTPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    OTAmt += value.OTAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                default:
                                    break;
                            }

                            // With a null option list only the header line goes into body.
                            // Otherwise the options are folded into someSTR, which may hold
                            // several lines separated by Environment.NewLine. i is the option's
                            // position and drives the first-option and last-option branches.
                            if (value.listSlipItemOptions != null)
                            {
                                int i = 0;
                                string someSTR = "";
                                foreach (var listslipitemoptionsvalue in value.listSlipItemOptions)
                                {
                                    // A non-empty Comment is appended to the Description with no
                                    // separator. The option object keeps the longer Description
                                    // after this method returns.
                                    if (listslipitemoptionsvalue.Comment != "")
                                    {
                                        listslipitemoptionsvalue.Description = listslipitemoptionsvalue.Description + listslipitemoptionsvalue.Comment;
                                    }
                                    // Only the line being filled is measured: Split on '\n' gives
                                    // the text after the last break. rowcnt and _cnt count the
                                    // whole 33-character blocks that line fills before and after
                                    // adding the option, and a rise means the option wraps.
                                    // Example: a 30-character line gives rowcnt 0, and ", " plus
                                    // "1" plus a 12-character description makes 45 characters, so
                                    // _cnt is 1 and the option wraps.
                                    string sub = someSTR.Split('\n').LastOrDefault();
                                    int rowcnt = sub.Length / 33;
                                    
                                    int _cnt = ((sub + ", " + listslipitemoptionsvalue.Quantity.ToString() + listslipitemoptionsvalue.Description).Length / 33);

                                    // The first option always opens the text with a five-space
                                    // indent, whatever the wrap test says.
                                    if (i == 0)
                                    {
                                        someSTR = "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        // A lone option on a code starting with A (AL under this
                                        // filter) never reaches the wrap or last-option branches,
                                        // so it gets its price here. The text is padded to 38
                                        // characters and the price right-aligned in 10, so "A:
                                        // $12.50" becomes " A: $12.50" and the line is 48
                                        // characters long.
                                        if (value.listSlipItemOptions.Count == 1 && value.ItemCode.Substring(0, 1) == "A")                                        
                                        {
                                            // A future-priced option shows A: LATER instead of an
                                            // amount and sets InvoiceStatusCode to 2 on the shared
                                            // slip; nothing in this method sets it back.
                                            if (listslipitemoptionsvalue.isFuturePrice == true)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2; // Status Code not ok....
                                            }
                                            else
                                            {
                                                // SubtotalAL is formatted with two decimals in the
                                                // invariant culture, so the separator is always a
                                                // period. The starch block below finds prices by
                                                // that period.
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (_cnt > rowcnt)
                                    {
                                        // On the first wrap of an item with A in its code, the
                                        // price column is added to the line being left, before the
                                        // new line starts. The check runs over the whole option
                                        // list, so a single future-priced option anywhere turns
                                        // the price into A: LATER.
                                        if (cnt == 1 && value.ItemCode.Contains('A'))
                                        {
                                            #region forAlterations
                                            if (listslipitemoptionsvalue.isFuturePrice == true)
                                            {
                                                if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2; // Status Code not ok....
                                                }
                                                else
                                                {
                                                    someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                                
                                            }
                                            else
                                            {
                                                if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2; // Status Code not ok.... 
                                                }
                                                else
                                                {
                                                    someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }                                                
                                            }
                                            #endregion forAlterations
                                        }
                                        else
                                        {
                                            // Without an alteration price, or after the first
                                            // wrap, the current line just ends here.
                                            someSTR += Environment.NewLine;
                                        }
                                        // The wrapped option starts its own line with the same
                                        // five-space indent and no leading comma. cnt then moves
                                        // past 1, so no later line gets a price.
                                        someSTR += "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        cnt++;
                                    }
                                    else if (cnt == 1 && value.listSlipItemOptions.Count - 1 == i)
                                    {
                                        // This branch is reached only for the last option when
                                        // nothing has wrapped yet, so for A codes the price column
                                        // goes on the single option line after the final option is
                                        // joined.
                                        someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        if (value.ItemCode.Contains('A'))
                                        {
                                            #region forAlterations
                                            // As on the first wrap, any future-priced option in
                                            // the list gives A: LATER and sets the status code.
                                            if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2; // Status Code not ok....
                                            }
                                            else
                                            {
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }                                            
                                            #endregion forAlterations
                                        }
                                    }
                                    else
                                    {
                                        // An option that fits on the current line is joined with a
                                        // comma and a space.
                                        someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                    }
                                    i++;

                                }

                                // A starch option is taken out of the option text and moved onto
                                // the header line as a short code. The match is case-sensitive on
                                // "Starch", and only the first occurrence is handled.
                                if (someSTR.Contains("Starch"))
                                {

                                    // body1 still ends with '\n', so the split gives the header as
                                    // temstr[0] and an empty temstr[1]. x is one less than the
                                    // header length, counted before the trailing padding is
                                    // trimmed, and sets the width of the rewritten header.
                                    String[] temstr = body1.Split('\n');
                                    int x = temstr[0].Length - 1;
                                    temstr[0] = temstr[0].TrimEnd();
                                    temstr[1] = temstr[1];
                                    var st = someSTR.Split(',');
                                    string temp = "";
                                    // ind1 is where "Starch" begins. The cut below runs from a
                                    // space before the level word through the six letters of
                                    // "Starch".
                                    int ind1 = someSTR.IndexOf("Starch");
                                    int spretners = 0;
                                    int minus = 0;
                                    // Walks back from two characters before "Starch" over at most
                                    // ten positions and stops at the second space. That takes in
                                    // the quantity and the level word, as in "1 Light". If only
                                    // one space is found, minus stays at that space. If none is
                                    // found, minus stays 0 and the cut starts at the beginning of
                                    // the text. A two-word level ("Ext Heavy", "Extra Heavy")
                                    // takes a third space and five more positions. If "Starch"
                                    // sits fewer than two characters from the start, pl goes
                                    // below zero, the indexer throws, and the catch below
                                    // handles it.
                                    int iStarchSpaces = Regex.IsMatch(someSTR.Substring(0, ind1).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                                    for (int pl = ind1 - 2; pl > ind1 - 2 - 5 * iStarchSpaces; pl--)
                                    {
                                        if (someSTR[pl] == ' ')
                                        {
                                            minus = pl;
                                            spretners++;
                                            if (spretners == iStarchSpaces)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // temp takes the span from minus through the end of "Starch",
                                    // and someSTR loses it. Example: with someSTR "     1 Light
                                    // Starch", ind1 is 13 and the walk finds spaces at 6 and then
                                    // 4. So minus is 4, temp is " 1 Light Starch", and someSTR is
                                    // left with four spaces that trim to empty.
                                    temp = someSTR.Substring(minus, (ind1 - minus) + 6);
                                    someSTR = someSTR.Substring(0, minus) + someSTR.Substring(ind1 + 6);
                                    someSTR = someSTR.TrimStart();
                                    someSTR = someSTR.TrimEnd();
                                    // What remains is right-aligned in 44 characters; a longer
                                    // remainder is neither padded nor cut.
                                    someSTR = someSTR.PadLeft(44);
                                    // Digits are removed so the level word comes first: " 1 Light
                                    // Starch" becomes "Light Starch", whose first word is Light.
                                    temp = Regex.Replace(temp, "[0-9]", "");
                                    temp = temp.TrimStart();

                                    // The first word picks the short code, and Ext and Extra both
                                    // give EXT HVY STARCH. Any other first word matches no case
                                    // and temp keeps the cut text. For example, "     1 Starch"
                                    // leaves temp as "Starch".
                                    switch (temp.Split(' ')[0])
                                    {
                                        case "No":
                                            temp = "NO STARCH";
                                            break;
                                        case "Light":
                                            temp = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            temp = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            temp = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            temp = "EXT HVY STARCH";
                                            break;
                                    }

                                    // A Box or BOX left in the option text sets Page_boBox and
                                    // adds " - BOX" to the starch code, and the box word is then
                                    // removed from the option text.
                                    if (someSTR.Contains("Box") || someSTR.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        temp = temp + " - BOX";
                                        int ind = 0;
                                        if (someSTR.Contains("Box"))
                                        {
                                            ind = someSTR.IndexOf("Box");
                                        }
                                        else if (someSTR.Contains("BOX"))
                                        {
                                            ind = someSTR.IndexOf("BOX");
                                        }

                                        // Past index 2, the word is cut together with the two
                                        // characters before it: in ", 1 Box" those are the
                                        // quantity and its space, which leaves ", ". At index 1,
                                        // with at least four characters, the first four are
                                        // dropped. At index 0 or 2 nothing is cut.
                                        if (ind > 2)
                                        {
                                            someSTR = someSTR.Substring(0, ind - 2) + someSTR.Substring(ind + 3);
                                        }
                                        else if (someSTR.Length >= 4 && ind == 1)
                                        {
                                            someSTR = someSTR.Substring(4);
                                        }

                                        // If a line break sits in one of the first three
                                        // positions, everything up to and including it is dropped.
                                        // A remainder that starts with the "\r\n" of
                                        // Environment.NewLine has '\n' at index 1 and loses both
                                        // characters. The text is then trimmed and given a single
                                        // leading space.
                                        if (someSTR.Length > 0 && someSTR.Substring(0, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(1);
                                        }
                                        else if (someSTR.Length > 1 && someSTR.Substring(1, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(2);
                                        }
                                        else if (someSTR.Length > 2 && someSTR.Substring(2, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(3);
                                        }
                                        someSTR = " " + someSTR.TrimStart();
                                    }

                                    // The header becomes its trimmed text, " / " and the starch
                                    // code, padded to x - 1. With a 50-character header line x is
                                    // 49, so the new line is padded to 48 characters; a longer
                                    // line is left as is.
                                    body1 = temstr[0] + " / " + temp;
                                    body1 = body1.PadRight(x - 1);
                                    body1 += "\n";
                                    someSTR = someSTR.TrimEnd();
                                    if (someSTR != "")
                                    {
                                        // If the remaining text still has the alteration column
                                        // past index 15, a price with two or three digits before
                                        // the period ("A: $12.50" or "A: $123.50") is overwritten
                                        // with as many spaces. A: LATER and one-digit prices have
                                        // no period at those offsets and stay. If the text ends
                                        // before istrpos + 7, Substring throws and the catch ends
                                        // the call.
                                        int istrpos = someSTR.IndexOf("A:");
                                        if (istrpos > 15)
                                        {
                                            if ((someSTR.Substring(istrpos + 6, 1) == "."))
                                            {
                                                someSTR = someSTR.Substring(0, istrpos) + "         " + someSTR.Substring(istrpos + 9);
                                            }

                                            if ((someSTR.Substring(istrpos + 7, 1) == "."))
                                            {
                                                someSTR = someSTR.Substring(0, istrpos) + "          " + someSTR.Substring(istrpos + 10);
                                            }
                                        }


                                        // The remaining options go on the next line, behind a
                                        // four-space indent.
                                        body1 = body1 + "    " + someSTR;

                                    }
                                }
                                else
                                {
                                    // Without a starch option, the option text goes under the
                                    // header unchanged.
                                    body1 += someSTR;
                                }

                                // The option text is closed with a line break unless it is empty
                                // or all whitespace. In the starch case the header already ends
                                // with its own '\n', so a starch-only option list adds no blank
                                // line.
                                someSTR = someSTR.TrimEnd();
                                if (someSTR != "")
                                {
                                    body1 += "\n";
                                }
                            }

                            // The item's lines reach body only after all of its steps succeed, so
                            // an exception partway through an item leaves that item out.
                            body += body1;
                        }
                    }
                }
                // The totals reach slip only after every item is processed. An exception skips
                // these assignments, and slip keeps whatever values it held before.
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
                // Errors are written to the log file and shown in a message box. The method still
                // returns, with body holding the items finished before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return body;
        }

        /// <summary>
        /// Returns the text for every item whose ItemCode contains O. It uses the same header and
        /// option layout as the shirt methods, but has no starch or box handling.
        /// </summary>
        private String getHouseHoldBodyString()
        {
            String body = "";

            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;
            // Page_boBox is cleared here, and nothing later in this method sets it back to true.
            Page_boBox = false;
            try
            {
                foreach (var value in slipItemsForReprint)
                {
                    // A substring test, so AO passes as well as O.
                    if (value.ItemCode.Contains("O"))
                    {
                        String body1 = "";
                        int cnt = 1;

                        string currentGroupCode = getCurrentGroupCode(value.GroupID);



                        body1 = currentGroupCode;
                        body1 += value.Quantity.ToString().PadLeft(2);
                        body1 += "  ";

                        body1 += value.ItemDescription.PadRight(33);
                        // Nine trailing spaces here against eleven in the shirt headers, so this
                        // header is two characters shorter for the same group code, quantity and
                        // description.
                        body1 += "         \n";
                        // The per-code sums work as in the shirt methods: combined A codes add to
                        // two counter pairs, and unknown codes add nothing.
                        switch (value.ItemCode)
                        {
                            case "D":
                                DCPcs += value.UnitPieces * value.Quantity;
                                DCAmt += value.DCAmount;
                                break;
                            case "L":
                                LDPcs += value.UnitPieces * value.Quantity;
                                LDAmt += value.LDAmount;
                                // As in the shirt methods, both "Shirt" and "SHIRT" count toward
                                // the shirt totals here.
                                if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                {
                                    ShirtPcs += value.UnitPieces * value.Quantity;
                                    ShirtAmt += value.ShirtAmount;
                                }
                                break;
                            case "A":
                                ALPcs += value.UnitPieces * value.Quantity;
                                ALAmt += value.ALAmount;
                                break;
                            case "P":
                                POPcs += value.UnitPieces * value.Quantity;
                                POAmt += value.POAmount;
                                break;
                            case "O":
                                OTPcs += value.UnitPieces * value.Quantity;
                                OTAmt += value.OTAmount;
                                break;
                            case "AD":
                                DCPcs += value.UnitPieces * value.Quantity;
                                ALPcs += value.UnitPieces * value.Quantity;
                                DCAmt += value.DCAmount;
                                ALAmt += value.ALAmount;
                                break;
                            case "AL":
                                LDPcs += value.UnitPieces * value.Quantity;
                                ALPcs += value.UnitPieces * value.Quantity;
                                if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                {
                                    ShirtPcs += value.UnitPieces * value.Quantity;
                                    ShirtAmt += value.ShirtAmount;
                                }
                                LDAmt += value.LDAmount;
                                ALAmt += value.ALAmount;
                                break;
                            case "AP":
                                POPcs += value.UnitPieces * value.Quantity;
                                ALPcs += value.UnitPieces * value.Quantity;
                                POAmt += value.POAmount;
                                ALAmt += value.ALAmount;
                                break;
                            case "AO":
                                OTPcs += value.UnitPieces * value.Quantity;
                                ALPcs += value.UnitPieces * value.Quantity;
                                OTAmt += value.OTAmount;
                                ALAmt += value.ALAmount;
                                break;
                            default:
                                break;
                        }

                        // The options are built with the same 33-character wrap test and the same
                        // price column after character 38 as in the shirt methods, and then
                        // appended with no further rewriting.
                        if (value.listSlipItemOptions != null)
                        {
                            int i = 0;
                            string someSTR = "";
                            foreach (var listslipitemoptionsvalue in value.listSlipItemOptions)
                            {
                                // As in the shirt methods, the Comment is appended to the option's
                                // Description in place.
                                if (listslipitemoptionsvalue.Comment != "")
                                {
                                    listslipitemoptionsvalue.Description = listslipitemoptionsvalue.Description + listslipitemoptionsvalue.Comment;
                                }
                                // Wrap example: a current line of 40 characters gives rowcnt 1. An
                                // option that brings it to 60 keeps _cnt at 1 and is joined with a
                                // comma, while one that reaches 66 makes _cnt 2 and wraps.
                                string sub = someSTR.Split('\n').LastOrDefault();
                                int rowcnt = sub.Length / 33;

                                int _cnt = ((sub + ", " + listslipitemoptionsvalue.Quantity.ToString() + listslipitemoptionsvalue.Description).Length / 33);

                                if (i == 0)
                                {
                                    someSTR = "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                    // Here ItemCode contains O, so a code starting with A is one
                                    // such as AO. A single option on such an item gets its price
                                    // column right away.
                                    if (value.listSlipItemOptions.Count == 1 && value.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (listslipitemoptionsvalue.isFuturePrice == true)
                                        {
                                            someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2; // Status Code not ok....
                                        }
                                        else
                                        {
                                            someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }


                                }
                                else if (_cnt > rowcnt)
                                {
                                    // On the first wrap of an item with A in its code, the price
                                    // goes at the end of the line being left, and any
                                    // future-priced option turns it into A: LATER.
                                    if (cnt == 1 && value.ItemCode.Contains('A'))
                                    {
                                        #region forAlterations
                                        if (listslipitemoptionsvalue.isFuturePrice == true)
                                        {
                                            if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2; // Status Code not ok....
                                            }
                                            else
                                            {
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }

                                        }
                                        else
                                        {
                                            if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2; // Status Code not ok.... 
                                            }
                                            else
                                            {
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        #endregion forAlterations
                                    }
                                    else
                                    {
                                        // A plain wrap ends the current line before the option
                                        // starts a new one.
                                        someSTR += Environment.NewLine;
                                    }
                                    someSTR += "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                    cnt++;
                                }
                                else if (cnt == 1 && value.listSlipItemOptions.Count - 1 == i)
                                {
                                    // For the last option when nothing has wrapped yet, the option
                                    // is joined and, for A codes, the price column goes on this
                                    // single line.
                                    someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                    if (value.ItemCode.Contains('A'))
                                    {
                                        #region forAlterations
                                        if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                        {
                                            someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                            slip.InvoiceStatusCode = 2; // Status Code not ok....
                                        }
                                        else
                                        {
                                            someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        #endregion forAlterations
                                    }
                                }
                                else
                                {
                                    someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                }
                                i++;

                            }
                            // The option text goes under the header as built. The trailing newline
                            // is added only when the text holds more than whitespace.
                            body1 += someSTR;
                            if (someSTR.TrimEnd() != "")
                            {
                                body1 += "\n";
                            }
                        }

                        // body1 holds the header line followed by any option lines.
                        body += body1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failure handling matches the shirt methods: the error is logged and shown in a
                // message box, and the items finished so far are returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return body;
        }
        #endregion "IssueFix_20151223"

        #region CodeToFix
        /// <summary>
        /// Builds the shirt-item text with the same selection, header, option wrapping and price
        /// column as getShirtBodyString_2015_12_23. The starch option is found when the text
        /// contains either "Starch" or "STARCH", and Page_boBox is cleared at the start as there.
        /// </summary>
        private string getShirtBodyString()
        {
            string body = "";
            // Per item, the counters take UnitPieces × Quantity pieces and add the matching amount
            // once.
            int DCPcs = 0, LDPcs = 0, ALPcs = 0, POPcs = 0, OTPcs = 0, ShirtPcs = 0;
            decimal DCAmt = 0, LDAmt = 0, POAmt = 0, ALAmt = 0, OTAmt = 0, ShirtAmt = 0;
            Page_boBox = false;
            try
            {               

                foreach (var value in slipItemsForReprint)
                {
                    // Same selection: ItemCode containing L and a description containing Shirt or
                    // SHIRT.
                    if (value.ItemCode.Contains("L"))
                    {

                        if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT")
                            || value.ItemDescription.Contains("Shirts") || value.ItemDescription.Contains("Shirts"))
                        {
                            string body1 = "";
                            int cnt = 1;
                            string currentGroupCode = getCurrentGroupCode(value.GroupID);



                            body1 = currentGroupCode;
                            body1 += value.Quantity.ToString().PadLeft(2);
                            body1 += "  ";

                            body1 += value.ItemDescription.PadRight(33);
                            // Header layout: the group code, a two-character quantity, two spaces,
                            // a 33-character description and eleven spaces before the newline. The
                            // starch block derives x from this width.
                            body1 += "           \n";
                            // Example: an AL shirt item with UnitPieces 1 and Quantity 4 adds 4 to
                            // LDPcs, ALPcs and ShirtPcs. It also adds its LDAmount, ALAmount and
                            // ShirtAmount once each.
                            switch (value.ItemCode)
                            {
                                case "D":
                                    DCPcs += value.UnitPieces * value.Quantity;
                                    DCAmt += value.DCAmount;
                                    break;
                                case "L":
                                    LDPcs += value.UnitPieces * value.Quantity;
                                    LDAmt += value.LDAmount;
                                    if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs += value.UnitPieces * value.Quantity;
                                        ShirtAmt += value.ShirtAmount;
                                    }
                                    break;
                                case "A":
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "P":
                                    POPcs += value.UnitPieces * value.Quantity;
                                    POAmt += value.POAmount;
                                    break;
                                case "O":
                                    OTPcs += value.UnitPieces * value.Quantity;
                                    OTAmt += value.OTAmount;
                                    break;
                                case "AD":
                                    DCPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    DCAmt += value.DCAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AL":
                                    LDPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    if (value.ItemDescription.Contains("Shirt") || value.ItemDescription.Contains("SHIRT"))
                                    {
                                        ShirtPcs += value.UnitPieces * value.Quantity;
                                        ShirtAmt += value.ShirtAmount;
                                    }
                                    LDAmt += value.LDAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AP":
                                    POPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    POAmt += value.POAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                case "AO":
                                    OTPcs += value.UnitPieces * value.Quantity;
                                    ALPcs += value.UnitPieces * value.Quantity;
                                    OTAmt += value.OTAmount;
                                    ALAmt += value.ALAmount;
                                    break;
                                default:
                                    break;
                            }
                            
                            // Option text uses a wrap width of 33, a five-space indent for each
                            // new line and a price column padded to 38, as in the other shirt
                            // method.
                            if (value.listSlipItemOptions != null)
                            {
                                int i = 0;
                                string someSTR = "";
                                foreach (var listslipitemoptionsvalue in value.listSlipItemOptions)
                                {
                                    if (listslipitemoptionsvalue.Comment != "")
                                    {
                                        listslipitemoptionsvalue.Description = listslipitemoptionsvalue.Description + listslipitemoptionsvalue.Comment;
                                    }
                                    // Example: with the current line "     1 Light Starch" (19
                                    // characters) and a next option of "1" and "Box", the measured
                                    // text is 19 + 2 + 1 + 3 = 25 characters. _cnt stays 0 like
                                    // rowcnt, so the option is joined with a comma on the same
                                    // line.
                                    string sub = someSTR.Split('\n').LastOrDefault();
                                    int rowcnt = sub.Length / 33;

                                    int _cnt = ((sub + ", " + listslipitemoptionsvalue.Quantity.ToString() + listslipitemoptionsvalue.Description).Length / 33);

                                    if (i == 0)
                                    {
                                        someSTR = "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        // A lone option on a code starting with A gets its price
                                        // straight away, since no later branch will see it.
                                        if (value.listSlipItemOptions.Count == 1 && value.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (listslipitemoptionsvalue.isFuturePrice == true)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2; // Status Code not ok....
                                            }
                                            else
                                            {
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (_cnt > rowcnt)
                                    {
                                        // On the first wrap, an item with A in its code has the
                                        // price placed on the line being closed.
                                        if (cnt == 1 && value.ItemCode.Contains('A'))
                                        {
                                            #region forAlterations
                                            if (listslipitemoptionsvalue.isFuturePrice == true)
                                            {
                                                if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2; // Status Code not ok....
                                                }
                                                else
                                                {
                                                    someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                }

                                            }
                                            else
                                            {
                                                if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2; // Status Code not ok.... 
                                                }
                                                else
                                                {
                                                    someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                            #endregion forAlterations
                                        }
                                        else
                                        {
                                            someSTR += Environment.NewLine;
                                        }
                                        // After this, cnt moves past 1, so only the first option
                                        // line carries a price.
                                        someSTR += "     " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        cnt++;
                                    }
                                    else if (cnt == 1 && value.listSlipItemOptions.Count - 1 == i)
                                    {
                                        // For the last option when nothing has wrapped yet, the
                                        // option is joined and the price column is added for A
                                        // codes.
                                        someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                        if (value.ItemCode.Contains('A'))
                                        {
                                            #region forAlterations
                                            if (value.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0)
                                            {
                                                someSTR = someSTR.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2; // Status Code not ok....
                                            }
                                            else
                                            {
                                                someSTR = someSTR.PadRight(38) + ("A: $" + value.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                            #endregion forAlterations
                                        }
                                    }
                                    else
                                    {
                                        someSTR = someSTR + ", " + listslipitemoptionsvalue.Quantity.ToString() + " " + listslipitemoptionsvalue.Description;
                                    }
                                    i++;
                                }

                                // Triggers on "Starch" or "STARCH". A lower-case "starch" alone
                                // does not start the rewrite.
                                if (someSTR.Contains("Starch") || someSTR.Contains("STARCH"))
                                {

                                    String[] temstr = body1.Split('\n');
                                    int x = temstr[0].Length - 1;
                                    temstr[0] = temstr[0].TrimEnd();
                                    temstr[1] = temstr[1];
                                    var st = someSTR.Split(',');
                                    string temp = "";
                                    // The index is found in the upper-cased text and used on
                                    // someSTR itself. Upper-casing keeps the string length, so the
                                    // positions line up.
                                    int ind1 = someSTR.ToUpper().IndexOf("STARCH");
                                    int spretners = 0;
                                    int minus = 0;
                                    // The backwards walk goes two spaces back for one level word.
                                    // It goes three when the text before the match ends in EXT
                                    // HEAVY or EXTRA HEAVY, in any casing.
                                    int iStarchSpaces = Regex.IsMatch(someSTR.Substring(0, ind1).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                                    for (int pl = ind1 - 2; pl > ind1 - 2 - 5 * iStarchSpaces; pl--)
                                    {
                                        if (someSTR[pl] == ' ')
                                        {
                                            minus = pl;
                                            spretners++;
                                            if (spretners == iStarchSpaces)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // temp is cut from the text in its original casing, so the
                                    // level word keeps its case for the switch below.
                                    temp = someSTR.Substring(minus, (ind1 - minus) + 6);
                                    someSTR = someSTR.Substring(0, minus) + someSTR.Substring(ind1 + 6);
                                    someSTR = someSTR.TrimStart();
                                    someSTR = someSTR.TrimEnd();
                                    someSTR = someSTR.PadLeft(44);
                                    temp = Regex.Replace(temp, "[0-9]", "");
                                    temp = temp.TrimStart();

                                    // The cases are mixed-case words, so an all-capitals option
                                    // such as "1 LIGHT STARCH" matches none of them. temp then
                                    // stays "LIGHT STARCH" and is shown on the header as is.
                                    switch (temp.Split(' ')[0])
                                    {
                                        case "No":
                                            temp = "NO STARCH";
                                            break;
                                        case "Light":
                                            temp = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            temp = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            temp = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            temp = "EXT HVY STARCH";
                                            break;
                                    }

                                    // Box handling as in the other shirt method: Page_boBox is
                                    // set, " - BOX" is added to the starch code and the box word
                                    // is cut from the option text.
                                    if (someSTR.Contains("Box") || someSTR.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        temp = temp + " - BOX";
                                        int ind = 0;
                                        if (someSTR.Contains("Box"))
                                        {
                                            ind = someSTR.IndexOf("Box");
                                        }
                                        else if (someSTR.Contains("BOX"))
                                        {
                                            ind = someSTR.IndexOf("BOX");
                                        }

                                        if (ind > 2)
                                        {
                                            someSTR = someSTR.Substring(0, ind - 2) + someSTR.Substring(ind + 3);
                                        }
                                        else if (someSTR.Length >= 4 && ind == 1)
                                        {
                                            someSTR = someSTR.Substring(4);
                                        }

                                        if (someSTR.Length > 0 && someSTR.Substring(0, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(1);
                                        }
                                        else if (someSTR.Length > 1 && someSTR.Substring(1, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(2);
                                        }
                                        else if (someSTR.Length > 2 && someSTR.Substring(2, 1) == "\n")
                                        {
                                            someSTR = someSTR.Substring(3);
                                        }
                                        someSTR = " " + someSTR.TrimStart();
                                    }

                                    // The rewritten header is the trimmed header, " / " and the
                                    // starch code, padded to x - 1 characters and closed with a
                                    // newline.
                                    body1 = temstr[0] + " / " + temp;
                                    body1 = body1.PadRight(x - 1);
                                    body1 += "\n";
                                    someSTR = someSTR.TrimEnd();
                                    if (someSTR != "")
                                    {
                                        // Alteration prices with two or three digits before the
                                        // period are blanked so the column widths stay the same,
                                        // while A: LATER stays visible.
                                        int istrpos = someSTR.IndexOf("A:");
                                        if (istrpos > 15)
                                        {
                                            if ((someSTR.Substring(istrpos + 6, 1) == "."))
                                            {
                                                someSTR = someSTR.Substring(0, istrpos) + "         " + someSTR.Substring(istrpos + 9);
                                            }

                                            if ((someSTR.Substring(istrpos + 7, 1) == "."))
                                            {
                                                someSTR = someSTR.Substring(0, istrpos) + "          " + someSTR.Substring(istrpos + 10);
                                            }
                                        }


                                        // The remaining options follow on their own line, indented
                                        // by four spaces.
                                        body1 = body1 + "    " + someSTR;

                                    }
                                }
                                else
                                {
                                    body1 += someSTR;
                                }

                                // A closing newline is added only when option text remains.
                                someSTR = someSTR.TrimEnd();
                                if (someSTR != "")
                                {
                                    body1 += "\n";
                                }
                            }

                            // The item's text is added to body only after all of its steps
                            // succeed.
                            body += body1;
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                // On failure the error is logged and shown, and body holds the items completed
                // before it.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return body;
        }
        #endregion CodeToFix
    }
}
