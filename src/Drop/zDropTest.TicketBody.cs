/*
 * Builds the printable body text of a slip from slipItems, one block per item. Each block is a
 * header line (group code, quantity, description, price) followed by indented option lines wrapped
 * at about 33 characters, where an A item's price or A: LATER sits at column 38. While building
 * the text, getBodyString totals pieces and amounts per item code into slip, counts starch levels
 * into instance counters, sets Page_boBox for boxed starch items and adds to Page_intLaundryPcs
 * and Page_intShirtPcs. getShirtBodyString repeats the layout for shirt items with an L code, with
 * no header price, and overwrites the same slip totals with shirt-only sums, so whichever method
 * runs last decides what slip holds. Both methods log and show any exception and return the text
 * built up to that point.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Model;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using MainModule.Common;
using WebCam_Capture;
using System.Management;
using System.Printing;
using System.Drawing;
using Button = System.Windows.Controls.Button;
using TextBox = System.Windows.Controls.TextBox;
using Image = System.Windows.Controls.Image;
using UserControl = System.Windows.Controls.UserControl;
using MessageBox = System.Windows.MessageBox;
using System.Speech.AudioFormat;
using System.Speech.Synthesis;
using System.Speech.Recognition;

namespace MainModule.Drop
{
    public partial class zDropTest : UserControl
    {

        #region Local region

        /// <summary>
        /// Returns the full slip body. Before the loop it resets its own totals, the five starch
        /// counters and Page_boBox. It does not reset Page_intLaundryPcs or Page_intShirtPcs; it
        /// only adds to them, so they grow with every call. It also changes shared data: option
        /// descriptions, slip.InvoiceStatusCode and the slip totals.
        /// </summary>
        private string getBodyString()
        {
            string s = "";
            int intD = 0;
            int intL = 0;
            int intP = 0;
            int intA = 0;
            int intO = 0;
            int intShirt = 0;
            decimal decimalD = 0m;
            decimal decimalL = 0m;
            decimal decimalP = 0m;
            decimal decimalA = 0m;
            decimal decimalO = 0m;
            decimal decimalShirt = 0m;
            // The starch counters are instance fields, zeroed on each call. They are added to in
            // the starch switch further down, once per starched item.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            // Set true below when a starched item's remaining option text mentions Box. Once set,
            // it stays true for the rest of the call.
            Page_boBox = false;
            try
            {
                // The whole loop runs inside one try, so an exception on any item ends the build.
                // Text for earlier items is still returned, but the slip totals after the loop are
                // not written.
                foreach (MainModule.Model.SlipItem itm in slipItems)
                {
                    string s1 = "";
                    // intB counts the lines of option text for this item. A value of 1 means the
                    // options are still on their first line, which is where the A price goes.
                    int intB = 1;

                    // Header layout: group code, then quantity right-aligned in 2 columns, two
                    // spaces and the description padded to 33. For quantity 3, description Pants
                    // and a subtotal of 12.5, this part is " 3  Pants" padded out, and "
                    // $12.50" follows. A description longer than 33 characters is not cut, so it
                    // pushes the price to the right.
                    s1 = getCurrentGroupCode(itm.GroupID);
                    s1 += itm.Quantity.ToString().PadLeft(2);
                    s1 += "  ";
                    s1 += itm.ItemDescription.PadRight(33);

                    // InvariantCulture keeps the decimal separator a dot on any machine culture.
                    // The single '$' written here is what the starch branch later splits the
                    // header on.
                    s1 += ("$" + itm.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10); ;
                    s1 += "\n";


                    // Each code adds UnitPieces times Quantity to its piece total and the matching
                    // amount to its money total. Two-letter codes starting with A count under A
                    // and under the second letter, so an AL item with UnitPieces 2 and Quantity 3
                    // adds 6 to intL and 6 to intA. Codes not listed add nothing.
                    switch (itm.ItemCode)
                    {
                        case "D":
                            intD += itm.UnitPieces * itm.Quantity;
                            decimalD += itm.DCAmount;
                            break;
                        case "L":
                            intL += itm.UnitPieces * itm.Quantity;
                            decimalL += itm.LDAmount;

                            // Page_intLaundryPcs and Page_intShirtPcs grow only for L and AL
                            // items, and shirt pieces count in both. A shirt is found by the
                            // description containing Shirt or SHIRT, so other casings are not
                            // counted.
                            Page_intLaundryPcs += (itm.UnitPieces * itm.Quantity);
                            if (itm.ItemDescription.Contains("Shirt") || itm.ItemDescription.Contains("SHIRT"))
                            {
                                intShirt += (itm.UnitPieces * itm.Quantity);
                                decimalShirt += itm.ShirtAmount;

                                Page_intShirtPcs += (itm.UnitPieces * itm.Quantity);
                            }

                            break;
                        case "A":
                            intA += itm.UnitPieces * itm.Quantity;
                            decimalA += itm.ALAmount;
                            break;
                        case "P":
                            intP += itm.UnitPieces * itm.Quantity;
                            decimalP += itm.POAmount;
                            break;
                        case "O":
                            intO += itm.UnitPieces * itm.Quantity;
                            decimalO += itm.OTAmount;
                            break;
                        case "AD":
                            intD += itm.UnitPieces * itm.Quantity;
                            intA += itm.UnitPieces * itm.Quantity;
                            decimalD += itm.DCAmount;
                            decimalA += itm.ALAmount;
                            break;
                        case "AL":
                            intL += itm.UnitPieces * itm.Quantity;
                            intA += itm.UnitPieces * itm.Quantity;

                            Page_intLaundryPcs += (itm.UnitPieces * itm.Quantity);
                            if (itm.ItemDescription.Contains("Shirt") || itm.ItemDescription.Contains("SHIRT"))
                            {
                                intShirt += (itm.UnitPieces * itm.Quantity);
                                decimalShirt += itm.ShirtAmount;

                                Page_intShirtPcs += (itm.UnitPieces * itm.Quantity);
                            }

                            decimalL += itm.LDAmount;
                            decimalA += itm.ALAmount;
                            break;
                        case "AP":
                            intP += itm.UnitPieces * itm.Quantity;
                            intA += itm.UnitPieces * itm.Quantity;
                            // AP and AO add their pieces and their PO or OT amount to the P or O
                            // totals.
                            decimalP += itm.POAmount;
                            decimalA += itm.ALAmount;
                            break;
                        case "AO":
                            intO += itm.UnitPieces * itm.Quantity;
                            intA += itm.UnitPieces * itm.Quantity;
                            decimalO += itm.OTAmount;
                            decimalA += itm.ALAmount;
                            break;
                        default:
                            break;
                    }

                    // Options are joined into s3. The first option starts with a five-space
                    // indent; later ones follow after ", " on the same line or start a new
                    // indented line. For items whose code has an A, the price or A: LATER is
                    // placed once, at the end of the first line.
                    if (itm.listSlipItemOptions != null)
                    {
                        // intC is the index of the current option in listSlipItemOptions, used to
                        // spot the first and the last option.
                        int intC = 0;
                        string s3 = "";
                        foreach (MainModule.Model.SlipItemOption opt in itm.listSlipItemOptions)
                        {
                            // This writes the comment into opt.Description on the item itself.
                            // Text that already ends with the comment is left as it is, so a later
                            // call of this method, or of getShirtBodyString, does not append it again.
                            if (opt.Comment != "" && !opt.Description.EndsWith(opt.Comment ?? "", StringComparison.Ordinal)) opt.Description += opt.Comment;

                            // Wrap test: last is the line now being filled. The option moves to a
                            // new line when adding it would carry that line past a multiple of 33
                            // characters. With last 30 long, ", 1Hanger" makes 39, and 39 / 33 = 1
                            // is greater than 30 / 33 = 0, so a new line starts.
                            string last = s3.Split('\n').LastOrDefault();
                            int iNoOfLineB4 = last.Length / 33;
                            int iNoOfLine = (last + ", " + opt.Quantity.ToString() + opt.Description).Length / 33;

                            // The first option always starts the first line. If it is the only
                            // option of an item whose code starts with A, the line is padded to 38
                            // and the price or A: LATER is right-aligned in 10 more columns, so
                            // the text ends at column 48.
                            if (intC == 0)
                            {
                                s3 += "     " + opt.Quantity + " " + opt.Description;

                                if (itm.listSlipItemOptions.Count == 1)
                                {
                                    if (itm.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (opt.isFuturePrice == true)
                                        {
                                            s3 = s3.PadRight(38) + "A: LATER".PadLeft(10);
                                            // InvoiceStatusCode is set to 2 whenever A: LATER is
                                            // printed. Neither method sets it to any other value.
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            // SubtotalAL uses the same invariant two-decimal
                                            // format as the header price.
                                            s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Wrap branch. Before the first break of an A item, the first line
                                // is closed with the price. A: LATER is chosen when any option of
                                // the item has isFuturePrice, so both branches on
                                // opt.isFuturePrice give the same result.
                                if (iNoOfLine > iNoOfLineB4)
                                {
                                    if (intB == 1 && itm.ItemCode.Contains('A'))
                                    {
                                        if (opt.isFuturePrice == true)
                                        {
                                            if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                s3 = s3.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                        else
                                        {
                                            if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                s3 = s3.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Items without an A, and any line after the first, just
                                        // break. On Windows Environment.NewLine is "\r\n", so line
                                        // text split later on '\n' keeps a trailing '\r', which
                                        // the price alignment below looks for.
                                        s3 += Environment.NewLine;
                                    }

                                    s3 += "     " + opt.Quantity + " " + opt.Description;
                                    // intB rises with each break, so no later break adds the price
                                    // again.
                                    intB += 1;
                                }
                                else
                                {
                                    // No wrap. If all options have stayed on one line and this is
                                    // the last one, it closes the line with the price for A items.
                                    // Otherwise the option is simply appended after a comma.
                                    if (intB == 1 && itm.listSlipItemOptions.Count - 1 == intC)
                                    {
                                        s3 += ", " + opt.Quantity + " " + opt.Description;
                                        if (itm.ItemCode.Contains('A'))
                                        {
                                            if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                            {
                                                s3 = s3.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        s3 += ", " + opt.Quantity + " " + opt.Description;
                                    }
                                }
                            }
                            intC += 1;
                        }
                        // Starch is moved out of the option lines and into the header as a short
                        // label such as LGT STARCH, plus a BOX mark when boxed. The other options
                        // stay below the header. Only the first occurrence of STARCH in s3 is
                        // handled.
                        if (s3.Contains("Starch") || s3.Contains("STARCH"))
                        {
                            // The header is split at its '$'. Part 0 is the text before the price,
                            // and its length intLen is the column of the '$'. Part 1 is the price
                            // with its trailing newline. A '$' in the group code or description
                            // would change where this split falls.
                            string[] aSplitSlipHeaderItem = s1.Split('$');
                            int intLen = aSplitSlipHeaderItem[0].Length;
                            aSplitSlipHeaderItem[0] = aSplitSlipHeaderItem[0].TrimEnd();
                            aSplitSlipHeaderItem[1] = aSplitSlipHeaderItem[1];

                            string[] arrayStr = s3.Split(',');
                            string s4 = "";
                            int intLocStrInd = s3.ToUpper().IndexOf("STARCH");
                            int c = 0;
                            int spaceNo = 0;
                            // Walks back from two characters before "STARCH" and stops at the
                            // space just before the quantity. For "     1 Light Starch" that lands
                            // on the space before the "1", so s4 becomes " 1 Light Starch": the
                            // quantity, the level word and the word Starch.
                            for (int i = intLocStrInd - 2; i >= 0; i--)
                            {
                                if (s3[i] == ' ')
                                {
                                    c = i;
                                    spaceNo++;
                                    if (char.IsDigit(s3[i + 1]))
                                    {
                                        break;
                                    }
                                }
                            }
                            // s4 runs from that space through the end of STARCH, 6 characters
                            // after its start. If no space is followed by a digit, c is left at
                            // the lowest space seen, or at 0 if there is none.
                            s4 = s3.Substring(c, (intLocStrInd - c + 6));

                            string striped3 = "";

                            // The starch phrase is cut out of s3. The text before it is kept with
                            // its indent trimmed, and the text after it follows, dropping the
                            // comma right after STARCH when more than one character comes after
                            // it. For "     1 Light Starch, 2 Hanger" this leaves " 2 Hanger".
                            striped3 = s3.Substring(0, c).TrimStart();
                            if (s3.Substring(intLocStrInd + 6).Length > 1 && s3.Substring(intLocStrInd + 6, 1) == ",")
                            {
                                s3 = striped3 + s3.Substring(intLocStrInd + 7);
                            }
                            else
                            {
                                s3 = striped3 + s3.Substring(intLocStrInd + 6);
                            }

                            //Remove leading comma
                            if (s3.Length > 1 && s3.Substring(0, 1) == ",")
                            {
                                s3 = s3.Substring(1, s3.Length - 1);
                                string[] sArray = s3.Split('\n');
                                // After the comma is dropped, a first line shorter than 20
                                // characters is joined to the rest with ", " in place of the first
                                // line break.
                                if (sArray.Count() >= 2 && sArray[0].Length < 20)
                                {
                                    s3 = sArray[0] + ", " + s3.Substring(sArray[0].Length + 1).TrimStart();
                                }
                            }

                            // Realigns the price so it ends at column 43. For a single-line price
                            // (after-part under 12 characters when trimmed), the text before it is
                            // padded to 43 minus the length of "A: $" plus the price: for 12.50
                            // that is 43 - 9 = 34. A: LATER contains no "A: $", so it takes the
                            // other branch.
                            if (s3.Contains("A: $"))
                            {
                                string[] aSeparator = s3.Split(new string[] { "A: $" }, StringSplitOptions.None);
                                int strAdded = aSeparator[1].Length + 4;
                                if (aSeparator[1].TrimEnd().Length < 12)
                                {
                                    s3 = aSeparator[0].PadRight(43 - strAdded);
                                    s3 = s3 + "A: $" + aSeparator[1];
                                }
                                else
                                {
                                    // When more lines follow the price, the price digits end at
                                    // the first '\r'. Padding to 39 minus their length again ends
                                    // "A: $" and the digits at column 43; for 12.50 the pad is 34.
                                    int iNewLineStart = aSeparator[1].IndexOf('\r');
                                    s3 = aSeparator[0].PadRight(39 - iNewLineStart);
                                    s3 = s3 + "A: $" + aSeparator[1];

                                    string[] arrayS3 = s3.Split('\n');
                                    if (arrayS3.Count() > 2)
                                    {
                                        if ((arrayS3[1].Length + arrayS3[2].Length) < 42)
                                        {
                                            arrayS3[1] = arrayS3[1].TrimEnd() + ", " + arrayS3[2].TrimStart();
                                            arrayS3[2] = "";
                                        }

                                        s3 = "";
                                        for (int i = 0; i < arrayS3.Count(); i++)
                                        {
                                            if (i == 0)
                                            {
                                                s3 = arrayS3[i];
                                            }
                                            else
                                            {
                                                s3 += '\n' + arrayS3[i];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without an "A: $" price, the same merge is tried on the first
                                // two lines. The text is then left-trimmed and padded to 43
                                // columns.
                                string[] arrayS3 = s3.Split('\n');
                                if (arrayS3.Count() > 1)
                                {
                                    if ((arrayS3[0].Length + arrayS3[1].Length) < 42)
                                    {
                                        arrayS3[0] = arrayS3[0].TrimEnd() + ", " + arrayS3[1].TrimStart();
                                        arrayS3[1] = "";
                                    }

                                    s3 = "";
                                    for (int i = 0; i < arrayS3.Count(); i++)
                                    {
                                        if (i == 0)
                                        {
                                            s3 = arrayS3[i];
                                        }
                                        else
                                        {
                                            s3 += '\n' + arrayS3[i];
                                        }
                                    }
                                }
                                s3 = s3.TrimStart().PadRight(43);
                            }

                            // Digits are removed and the leading space trimmed, so " 1 Light
                            // Starch" becomes "Light Starch", and its first word picks the label.
                            // The match is on upper case, so Light and LIGHT both work. A first
                            // word outside the five cases leaves s4 as that text and adds to no
                            // counter.
                            s4 = System.Text.RegularExpressions.Regex.Replace(s4, "[0-9]", "");
                            s4 = s4.TrimStart();
                            // Counts the first option whose description contains STARCH in any
                            // case. The fallback to the first option applies only when no
                            // description matches.
                            MainModule.Model.SlipItemOption optStarch = itm.listSlipItemOptions.FirstOrDefault(o => o.Description.ToUpper().Contains("STARCH")) ?? itm.listSlipItemOptions[0];
                            switch (s4.Split(' ')[0].ToUpper())
                            {
                                case "NO":
                                    s4 = "NO STARCH";
                                    // Every starch counter adds the quantity times UnitPiece of
                                    // the option that carries the starch text. With options
                                    // [2 Hanger, 1 Light Starch], LGT adds 1 times that option's
                                    // UnitPiece.
                                    intNoStarch += optStarch.Quantity * optStarch.UnitPiece;
                                    break;
                                case "LIGHT":
                                    s4 = "LGT STARCH";
                                    intLgtStarch += optStarch.Quantity * optStarch.UnitPiece;
                                    break;
                                case "MEDIUM":
                                    s4 = "MED STARCH";
                                    intMedStarch += optStarch.Quantity * optStarch.UnitPiece;
                                    break;
                                case "HEAVY":
                                    s4 = "HVY STARCH";
                                    intHvyStarch += optStarch.Quantity * optStarch.UnitPiece;
                                    break;
                                case "EXTRA":
                                    s4 = "EXT HVY STARCH";
                                    intExtHvyStarch += optStarch.Quantity * optStarch.UnitPiece;
                                    break;
                            }

                            // When the remaining text mentions a box, the label gets " - BOX" and
                            // the box entry is cut from s3. The cut runs from two characters
                            // before Box through the word, so "2 Hanger, 1 Box" loses "1 Box" and
                            // becomes "2 Hanger, ". Box at index 1 drops the first four characters
                            // instead; at index 0 or 2 nothing is cut.
                            if (s3.Contains("Box") || s3.Contains("BOX"))
                            {
                                Page_boBox = true;
                                s4 += " - BOX";
                                int iBoxStart = 0;
                                if (s3.Contains("Box"))
                                {
                                    iBoxStart = s3.IndexOf("Box");
                                }
                                else if (s3.Contains("BOX"))
                                {
                                    iBoxStart = s3.IndexOf("BOX");
                                }
                                if (iBoxStart > 2)
                                {
                                    s3 = s3.Substring(0, iBoxStart - 2) + s3.Substring(iBoxStart + 3); 
                                }
                                else if (s3.Length >= 4 && iBoxStart == 1)
                                {
                                    s3 = s3.Substring(4);
                                }


                                // A line break within the first three characters is removed along
                                // with everything before it. The text then starts with exactly one
                                // space.
                                if (s3.Length > 0 && s3.Substring(0, 1) == "\n")
                                {
                                    s3 = s3.Substring(1);
                                }
                                else if (s3.Length > 1 && s3.Substring(1, 1) == "\n")
                                {
                                    s3 = s3.Substring(2);
                                }
                                else if (s3.Length > 2 && s3.Substring(2, 1) == "\n")
                                {
                                    s3 = s3.Substring(3);
                                }
                                s3 = " " + s3.TrimStart();
                            }

                            // The header is rebuilt as text + " / " + label, for example "Pants /
                            // LGT STARCH", padded back to the old '$' column so the price keeps
                            // its place unless the label is longer. Part 1 still carries the
                            // header's newline, so the rest of s3 prints on the next line,
                            // indented five more spaces.
                            s1 = aSplitSlipHeaderItem[0] + " / " + s4;
                            s1 = s1.PadRight(intLen);
                            s1 = s1 + "$" + aSplitSlipHeaderItem[1];
                            s3 = s3.TrimEnd();
                            if (s3 != "")
                            {
                                s1 = s1 + "     " + s3;
                            }
                        }
                        else
                        {
                            // Items with no starch get their option lines appended unchanged under
                            // the header.
                            s1 += s3;
                        }
                        // A newline ends the option block only when it has text, so an item with
                        // an empty option list adds no blank line.
                        s3 = s3.TrimEnd();
                        if (s3 != "")
                        {
                            s1 += '\n';
                        }
                    }

                    s += s1;
                }
                // The totals are stored in slip only after every item has been processed without
                // error.
                slip.DCPcs = intD;
                slip.LDPcs = intL;
                slip.ALPcs = intA;
                slip.POPcs = intP;
                slip.OTPcs = intO;
                slip.ShirtPcs = intShirt;
                slip.DCAmt = decimalD;
                slip.LDAmt = decimalL;
                slip.POAmt = decimalP;
                slip.ALAmt = decimalA;
                slip.OTAmt = decimalO;
                slip.ShirtAmt = decimalShirt;
            }
            catch (Exception ex)
            {
                // The error is written to the log file and shown in a message box. s is returned
                // as built so far, so callers get a partial body, not an exception.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
            return s;
        }

        /// <summary>
        /// Builds the body for shirt items only: items whose code contains L and whose description
        /// contains Shirt or SHIRT. It uses getBodyString's header and option layout without the
        /// header price. Its starch handling only relabels the header; it changes no starch counter
        /// and neither page piece count. It resets Page_boBox and writes slip totals from these
        /// items alone, replacing what getBodyString stored.
        /// </summary>
        private string getShirtBodyString()
        {
            string s = "";
            int intD = 0;
            int intL = 0;
            int intP = 0;
            int intA = 0;
            int intO = 0;
            int intShirt = 0;
            decimal decimalD = 0m;
            decimal decimalL = 0m;
            decimal decimalP = 0m;
            decimal decimalA = 0m;
            decimal decimalO = 0m;
            decimal decimalShirt = 0m;
            Page_boBox = false;
            try
            {
                foreach (MainModule.Model.SlipItem itm in slipItems)
                {
                    // Of the codes in the switch below, only L and AL contain L. For these items
                    // only those two branches run, and the description test there always matches.
                    if (itm.ItemCode.Contains("L"))
                    {
                        if (itm.ItemDescription.Contains("Shirt") || itm.ItemDescription.Contains("SHIRT") || itm.ItemDescription.Contains("Shirts") || itm.ItemDescription.Contains("Shirts"))
                        {
                            string s1 = "";
                            int intB = 1;

                            s1 = getCurrentGroupCode(itm.GroupID);
                            s1 += itm.Quantity.ToString().PadLeft(2);
                            s1 += "  ";
                            s1 += itm.ItemDescription.PadRight(33);
                            // Eleven spaces stand where getBodyString prints the price, so the
                            // header ends blank.
                            s1 += "           \n";

                            switch (itm.ItemCode)
                            {
                                case "D":
                                    intD += itm.UnitPieces * itm.Quantity;
                                    decimalD += itm.DCAmount;
                                    break;
                                case "L":
                                    intL += itm.UnitPieces * itm.Quantity;
                                    decimalL += itm.LDAmount;
                                    if (itm.ItemDescription.Contains("Shirt") || itm.ItemDescription.Contains("SHIRT"))
                                    {
                                        intShirt += (itm.UnitPieces * itm.Quantity);
                                        decimalShirt += itm.ShirtAmount;
                                    }
                                    break;
                                case "A":
                                    intA += itm.UnitPieces * itm.Quantity;
                                    decimalA += itm.ALAmount;
                                    break;
                                case "P":
                                    intP += itm.UnitPieces * itm.Quantity;
                                    decimalP += itm.POAmount;
                                    break;
                                case "O":
                                    intO += itm.UnitPieces * itm.Quantity;
                                    decimalO += itm.OTAmount;
                                    break;
                                case "AD":
                                    intD += itm.UnitPieces * itm.Quantity;
                                    intA += itm.UnitPieces * itm.Quantity;
                                    decimalD += itm.DCAmount;
                                    decimalA += itm.ALAmount;
                                    break;
                                case "AL":
                                    intL += itm.UnitPieces * itm.Quantity;
                                    intA += itm.UnitPieces * itm.Quantity;
                                    if (itm.ItemDescription.Contains("Shirt") || itm.ItemDescription.Contains("SHIRT"))
                                    {
                                        intShirt += (itm.UnitPieces * itm.Quantity);
                                        decimalShirt += itm.ShirtAmount;
                                    }
                                    decimalL += itm.LDAmount;
                                    decimalA += itm.ALAmount;
                                    break;
                                case "AP":
                                    intP += itm.UnitPieces * itm.Quantity;
                                    intA += itm.UnitPieces * itm.Quantity;
                                    decimalP += itm.POAmount;
                                    decimalA += itm.ALAmount;
                                    break;
                                case "AO":
                                    intO += itm.UnitPieces * itm.Quantity;
                                    intA += itm.UnitPieces * itm.Quantity;
                                    decimalO += itm.OTAmount;
                                    decimalA += itm.ALAmount;
                                    break;
                                default:
                                    break;
                            }

                            if (itm.listSlipItemOptions != null)
                            {
                                // Option lines are joined and wrapped exactly as in getBodyString:
                                // the same 33-character wrap test, the A price at column 38 and
                                // InvoiceStatusCode 2 for A: LATER.
                                int intC = 0;
                                string s3 = "";
                                foreach (MainModule.Model.SlipItemOption opt in itm.listSlipItemOptions)
                                {
                                    if (opt.Comment != "" && !opt.Description.EndsWith(opt.Comment ?? "", StringComparison.Ordinal)) opt.Description += opt.Comment;

                                    string last = s3.Split('\n').LastOrDefault();
                                    int iNoOfLineB4 = last.Length / 33;
                                    int iNoOfLine = (last + ", " + opt.Quantity.ToString() + opt.Description).Length / 33;

                                    if (intC == 0)
                                    {
                                        s3 += "     " + opt.Quantity + " " + opt.Description;
                                        if (itm.listSlipItemOptions.Count == 1)
                                        {
                                            if (itm.ItemCode.Substring(0, 1) == "A")
                                            {
                                                if (opt.isFuturePrice == true)
                                                {
                                                    s3 = s3.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (iNoOfLine > iNoOfLineB4)
                                        {
                                            if (intB == 1 && itm.ItemCode.Contains('A'))
                                            {
                                                if (opt.isFuturePrice == true)
                                                {
                                                    if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        s3 = s3.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }
                                                }
                                                else
                                                {
                                                    if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        s3 = s3.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                s3 += Environment.NewLine;
                                            }

                                            s3 += "     " + opt.Quantity + " " + opt.Description;
                                            intB += 1;
                                        }
                                        else
                                        {
                                            if (intB == 1 && itm.listSlipItemOptions.Count - 1 == intC)
                                            {
                                                s3 += ", " + opt.Quantity + " " + opt.Description;
                                                if (itm.ItemCode.Contains('A'))
                                                {
                                                    if (itm.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        s3 = s3.PadRight(38) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        s3 = s3.PadRight(38) + ("A: $" + itm.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                s3 += ", " + opt.Quantity + " " + opt.Description;
                                            }
                                        }
                                    }
                                    intC += 1;
                                }

                                if (s3.Contains("Starch") || s3.Contains("STARCH"))
                                {
                                    // Here the header is split at its newline instead of at '$'.
                                    // intLen is the header length minus 1, and part 1 is the empty
                                    // text after the newline.
                                    string[] aSplitSlipHeaderItem = s1.Split('\n');
                                    int intLen = aSplitSlipHeaderItem[0].Length - 1;
                                    aSplitSlipHeaderItem[0] = aSplitSlipHeaderItem[0].TrimEnd();
                                    aSplitSlipHeaderItem[1] = aSplitSlipHeaderItem[1];

                                    string[] arrayStr = s3.Split(',');
                                    string s4 = "";
                                    int intLocStrInd = s3.ToUpper().IndexOf("STARCH");
                                    int c = 0;
                                    int spaceNo = 0;
                                    for (int i = intLocStrInd - 2; i >= 0; i--)
                                    {
                                        if (s3[i] == ' ')
                                        {
                                            c = i;
                                            spaceNo++;
                                            if (char.IsDigit(s3[i + 1]))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    s4 = s3.Substring(c, (intLocStrInd - c + 6));
                                    // The starch phrase is removed without dropping the comma
                                    // after it. The rest is trimmed and right-aligned to 44
                                    // columns, so "     1 Light Starch, 2 Hanger" leaves ", 2
                                    // Hanger" padded on the left.
                                    s3 = s3.Substring(0, c) + s3.Substring(intLocStrInd + 6);

                                    s3 = s3.TrimStart();
                                    s3 = s3.TrimEnd();
                                    s3 = s3.PadLeft(44);

                                    s4 = System.Text.RegularExpressions.Regex.Replace(s4, "[0-9]", "");
                                    s4 = s4.TrimStart();
                                    // Unlike getBodyString, this match is case-sensitive. No,
                                    // Light, Medium, Heavy and Extra are abbreviated, while an
                                    // upper-case LIGHT STARCH keeps its digit-stripped text. No
                                    // starch counter changes here.
                                    switch (s4.Split(' ')[0])
                                    {
                                        case "No":
                                            s4 = "NO STARCH";
                                            break;
                                        case "Light":
                                            s4 = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            s4 = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            s4 = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            s4 = "EXT HVY STARCH";
                                            break;
                                    }

                                    // Box detection and removal work as in getBodyString, against
                                    // the right-aligned s3.
                                    if (s3.Contains("Box") || s3.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        s4 += " - BOX";
                                        int iBoxStart = 0;
                                        if (s3.Contains("Box"))
                                        {
                                            iBoxStart = s3.IndexOf("Box");
                                        }
                                        else if (s3.Contains("BOX"))
                                        {
                                            iBoxStart = s3.IndexOf("BOX");
                                        }
                                        if (iBoxStart > 2)
                                        {
                                            s3 = s3.Substring(0, iBoxStart - 2) + s3.Substring(iBoxStart + 3);
                                        }
                                        else if (s3.Length >= 4 && iBoxStart == 1)
                                        {
                                            s3 = s3.Substring(4);
                                        }

                                        if (s3.Length > 0 && s3.Substring(0, 1) == "\n")
                                        {
                                            s3 = s3.Substring(1);
                                        }
                                        else if (s3.Length > 1 && s3.Substring(1, 1) == "\n")
                                        {
                                            s3 = s3.Substring(2);
                                        }
                                        else if (s3.Length > 2 && s3.Substring(2, 1) == "\n")
                                        {
                                            s3 = s3.Substring(3);
                                        }
                                        s3 = " " + s3.TrimStart();
                                    }

                                    // The header becomes text + " / " + label, padded to intLen -
                                    // 1 (two characters shorter than the original header line) and
                                    // ended with a newline. It carries no price.
                                    s1 = aSplitSlipHeaderItem[0] + " / " + s4;
                                    s1 = s1.PadRight(intLen - 1);
                                    s1 += "\n";


                                    s3 = s3.TrimEnd();
                                    if (s3 != "")
                                    {

                                        // An A price found past column 15 is blanked while keeping
                                        // its width. In "A: $12.50" the '.' is 6 after "A:", and
                                        // those 9 characters become 9 spaces. In "A: $123.45" it
                                        // is 7 after, and 10 spaces replace them. A one-digit
                                        // price such as A: $5.00, and A: LATER, match neither test
                                        // and stay.
                                        int intDollarStart = s3.IndexOf("A:");
                                        if (intDollarStart > 15)
                                        {
                                            if (s3.Substring((intDollarStart + 6), 1) == ".")
                                            {
                                                s3 = s3.Substring(0, intDollarStart) + "         " + s3.Substring((intDollarStart + 6 + 3));
                                            }
                                            if (s3.Substring((intDollarStart + 7), 1) == ".")
                                            {
                                                s3 = s3.Substring(0, intDollarStart) + "          " + s3.Substring((intDollarStart + 7 + 3));
                                            }
                                        }

                                        // The remaining option text prints on the next line with a
                                        // four-space indent.
                                        s1 = s1 + "    " + s3;
                                    }
                                }
                                else
                                {
                                    // Shirt items with no starch keep their option lines as built.
                                    s1 += s3;
                                }

                                s3 = s3.TrimEnd();
                                if (s3 != "")
                                {
                                    s1 += "\n";
                                }
                            }

                            s += s1;
                        }
                    }
                }
                // These assignments replace the totals in slip, so afterwards they describe the
                // shirt items alone. The DC, P and O pieces and amounts become zero.
                slip.DCPcs = intD;
                slip.LDPcs = intL;
                slip.ALPcs = intA;
                slip.POPcs = intP;
                slip.OTPcs = intO;
                slip.ShirtPcs = intShirt;
                slip.DCAmt = decimalD;
                slip.LDAmt = decimalL;
                slip.POAmt = decimalP;
                slip.ALAmt = decimalA;
                slip.OTAmt = decimalO;
                slip.ShirtAmt = decimalShirt;
            }
            catch (Exception ex)
            {
                // As in getBodyString, the error is logged and shown and the partial text is
                // returned. The slip totals stay as they were before this call.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }
            return s;
        }
        #endregion

    }
}
