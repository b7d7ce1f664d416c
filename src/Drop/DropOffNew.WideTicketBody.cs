/*
 * Builds the item section of a 42-column drop-off ticket as plain text, in a kitchen copy without
 * prices or a store copy with prices. Each slip item becomes one printed line with group code,
 * quantity, description and optional price. Starch and box text is appended to that line, followed
 * by indented alteration lines and wrapped option detail. While doing so, the main method tallies
 * pieces and amounts per service category and counts starch and box levels, then writes the totals
 * to the slip and to the page-level piece members. reorganizeOptionStrings packs the remaining
 * options into wrapped lines, and getAlterationPieceCount supplies the alteration piece count for
 * the alteration item codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Printing;
using System.Drawing.Drawing2D;
using System.Management;
using System.ServiceProcess;

using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Returns one text block for all slipItems, with each item's lines ending in "\n". Any
        /// parKinds other than 1 gets the store layout with a price column. Totals reach the slip
        /// and Page_ members only if every item is processed without an exception.
        /// </summary>
        private string getBodyString42Columns(int parKinds)   // parKinds : 1 - Kitchen , 2 - Store
        {
            // Grows one item row at a time. On an exception it still holds the rows finished
            // before the failure, and that partial text is returned.
            string strResult = "";

            // Per-category piece counters. At the end of the loop they are copied to both the slip
            // and the Page_ members.
            int intDC = 0;
            int intLD = 0;
            int intAL = 0;
            int intPO = 0;
            int intOT = 0;
            int intShirt = 0;

            decimal sumDC = 0.00M;
            decimal sumLD = 0.00M;
            decimal sumAL = 0.00M;
            decimal sumPO = 0.00M;
            decimal sumOT = 0.00M;
            decimal sumShirt = 0.00M;

            // Starch and box level counters are members and are reset here, so a repeated call
            // does not add to the previous ticket's counts.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;

            intNoBox = 0;
            intLgtBox = 0;
            intMedBox = 0;
            intHvyBox = 0;
            intExtHvyBox = 0;

            // Page-level counters are reset before the loop. Page_LaundryPcs, Page_ShirtPcs and
            // Page_HHPcs are not reset here but are overwritten after the loop.
            Page_boBox = false;
            Page_intShirtPcs = 0;
            Page_intLaundryPcs = 0;
            Page_intBoxPcs = 0;
            Page_intHHPcs = 0;
            Page_DryCleaningPcs = 0;
            Page_PressPcs = 0;
            Page_AlterationPcs = 0;
            Page_HouseHoldPcs = 0;
            Page_OthersPcs = 0;

            try
            {

                foreach (var item in slipItems)
                {
                    string strRow = "";
                    strRow = strRow + this.getCurrentGroupCode(item.GroupID);   // out groupcode
                    // Quantity is right-aligned in two characters, so 3 becomes " 3". A value of
                    // 100 or more widens the row and shifts every later column.
                    strRow = strRow + item.Quantity.ToString().PadLeft(2);     // out quantity

                    strRow = strRow + "  ";
                    strRow = strRow + item.ItemDescription.PadRight(27);

                    if (parKinds != 1)   // for Store
                    {
                        // Store price column, for example SubtotalButAL 12.5 gives "$12.50" padded
                        // to "    $12.50". The "$" serves later as the split point that separates
                        // the price, and it is turned into a space before returning.
                        strRow = strRow + ("$" + item.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else   // for Kitchen
                    {
                        // Kitchen rows end after the padded description and have no price column.
                        strRow = strRow ?? "";
                    }
                    strRow = strRow + "\n";

                    switch (item.ItemCode)
                    {
                        case "D":
                            // Pieces are UnitPieces times Quantity, so a 2-piece suit with
                            // quantity 3 adds 6.
                            intDC = intDC + (item.UnitPieces * item.Quantity);
                            sumDC = sumDC + item.DCAmount;

                            break;
                        case "L":

                            if (item.ItemDescription.ToUpper().Contains("LBS"))    // LBS , unit pieces 1 count. 
                                intLD = intLD + 1;
                            else
                                intLD = intLD + (item.UnitPieces * item.Quantity);

                            sumLD = sumLD + item.LDAmount;

                            // This page counter always adds UnitPieces times Quantity, even for
                            // LBS items, which add only 1 to intLD.
                            Page_intLaundryPcs = Page_intLaundryPcs + (item.UnitPieces * item.Quantity);

                            if (item.ItemDescription.ToUpper().Contains("SHIRT") && !item.ItemDescription.ToUpper().Contains("GOLF"))  // Shirt option is all color.
                            {
                                intShirt = intShirt + (item.UnitPieces * item.Quantity);
                                sumShirt = sumShirt + item.ShirtAmount;
                                Page_intShirtPcs = Page_intShirtPcs + (item.UnitPieces * item.Quantity);

                                if (item.ItemDescription.ToUpper().Contains("BOX"))   // only shirt option includes any options.
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs = Page_intBoxPcs + (item.UnitPieces * item.Quantity);

                                    // Only the first option decides the box starch level, and that
                                    // option's own Quantity is added. Options after the first are
                                    // not read for the level.
                                    if (item.listSlipItemOptions != null)
                                    {
                                        if (item.listSlipItemOptions.Count > 0)   // box starch count.
                                        {
                                            // The HEAVY test must exclude "EXT HEAVY" and "EXTRA
                                            // HEAVY", because both also contain "HEAVY STARCH". An
                                            // option that matches no level adds nothing.
                                            if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                intNoBox = intNoBox + item.listSlipItemOptions[0].Quantity;
                                            else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                intLgtBox = intLgtBox + item.listSlipItemOptions[0].Quantity;
                                            else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                intMedBox = intMedBox + item.listSlipItemOptions[0].Quantity;
                                            else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intHvyBox = intHvyBox + item.listSlipItemOptions[0].Quantity;
                                            else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intExtHvyBox = intExtHvyBox + item.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                                else
                                {
                                    // For shirts without BOX in the description, the code looks
                                    // for the first option whose text contains BOX.
                                    if (item.listSlipItemOptions != null)
                                    {
                                        for (int i = 0; i < item.listSlipItemOptions.Count; i++)
                                        {
                                            if (item.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                int intQuantity = item.listSlipItemOptions[i].Quantity;

                                                // A box option with zero quantity ends the search
                                                // without setting the box flag or counting anything.
                                                if (intQuantity > 0)
                                                {
                                                    Page_boBox = true;
                                                    Page_intBoxPcs = Page_intBoxPcs + intQuantity;
                                                    // The starch level and the quantity added both come
                                                    // from option [0], not from the box option found at
                                                    // index i.
                                                    if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                        intNoBox = intNoBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                        intLgtBox = intLgtBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                        intMedBox = intMedBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                        intHvyBox = intHvyBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                        intExtHvyBox = intExtHvyBox + item.listSlipItemOptions[0].Quantity;
                                                }

                                                // The search stops at the first BOX option, whatever
                                                // its quantity.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            break;
                        case "A":
                            intAL = intAL + (item.UnitPieces * item.Quantity);
                            sumAL = sumAL + item.ALAmount;

                            break;
                        case "P":
                            intPO = intPO + (item.UnitPieces * item.Quantity);
                            sumPO = sumPO + item.POAmount;
                            break;
                        case "O":
                            intOT = intOT + (item.UnitPieces * item.Quantity);
                            sumOT = sumOT + item.OTAmount;
                            Page_intHHPcs = Page_intHHPcs + (item.UnitPieces * item.Quantity);

                            break;
                        // Combined alteration codes count garment pieces in the base category and
                        // alteration pieces separately. The amount is split into SubtotalButAL for
                        // the base category and SubtotalAL for alterations.
                        case "AD":
                            intDC = intDC + (item.UnitPieces * item.Quantity);
                            // Adds only the first alteration option's quantity, or 0 if there are
                            // no alteration options.
                            intAL = intAL + this.getAlterationPieceCount(item.listAlterationItemOptions);
                            sumDC = sumDC + item.SubtotalButAL;
                            sumAL = sumAL + item.SubtotalAL;
                            break;
                        case "AL":
                            intLD = intLD + (item.UnitPieces * item.Quantity);
                            intAL = intAL + this.getAlterationPieceCount(item.listAlterationItemOptions);
                            Page_intLaundryPcs = Page_intLaundryPcs + (item.UnitPieces * item.Quantity);

                            // Unlike code "L", this shirt test does not exclude GOLF descriptions.
                            if (item.ItemDescription.ToUpper().Contains("SHIRT"))  // Shirt option is all color.
                            {
                                intShirt = intShirt + (item.UnitPieces * item.Quantity);
                                sumShirt = sumShirt + item.SubtotalButAL;
                                Page_intShirtPcs = Page_intShirtPcs + (item.UnitPieces * item.Quantity);

                                if (item.ItemDescription.ToUpper().Contains("BOX"))   // only shirt option includes any options.
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs = Page_intBoxPcs + (item.UnitPieces * item.Quantity);

                                    if (item.listSlipItemOptions != null && item.listSlipItemOptions.Count > 0)
                                    {
                                        if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            intNoBox = intNoBox + item.listSlipItemOptions[0].Quantity;
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            intLgtBox = intLgtBox + item.listSlipItemOptions[0].Quantity;
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            intMedBox = intMedBox + item.listSlipItemOptions[0].Quantity;
                                        else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intHvyBox = intHvyBox + item.listSlipItemOptions[0].Quantity;
                                        else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intExtHvyBox = intExtHvyBox + item.listSlipItemOptions[0].Quantity;
                                    }
                                }
                                else
                                {
                                    if (item.listSlipItemOptions != null)
                                    {
                                        for (int i = 0; i < item.listSlipItemOptions.Count; i++)
                                        {
                                            if (item.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                                            {
                                                int intQuantity = item.listSlipItemOptions[i].Quantity;

                                                if (intQuantity > 0)
                                                {
                                                    Page_boBox = true;
                                                    Page_intBoxPcs = Page_intBoxPcs + intQuantity;
                                                    if (item.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                        intNoBox = intNoBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                        intLgtBox = intLgtBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                        intMedBox = intMedBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (item.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                        intHvyBox = intHvyBox + item.listSlipItemOptions[0].Quantity;
                                                    else if (Regex.IsMatch(item.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                        intExtHvyBox = intExtHvyBox + item.listSlipItemOptions[0].Quantity;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Laundry and alteration amounts are added after the shirt branch, so
                            // a shirt adds its SubtotalButAL to both sumShirt and sumLD.
                            sumLD = sumLD + item.SubtotalButAL;
                            sumAL = sumAL + item.SubtotalAL;

                            break;
                        case "AP":
                            intPO = intPO + (item.UnitPieces * item.Quantity);
                            intAL = intAL + this.getAlterationPieceCount(item.listAlterationItemOptions);
                            sumPO = sumPO + item.SubtotalButAL;
                            sumAL = sumAL + item.SubtotalAL;
                            break;
                        case "AO":
                            intOT = intOT + (item.UnitPieces * item.Quantity);
                            intAL = intAL + this.getAlterationPieceCount(item.listAlterationItemOptions);
                            sumOT = sumOT + item.SubtotalButAL;
                            sumAL = sumAL + item.SubtotalAL;
                            Page_intHHPcs = Page_intHHPcs + (item.UnitPieces * item.Quantity);

                            break;
                    }
                    // All starch and box text, alteration lines, option detail and the "W"
                    // trimming happen only when the option list is not null.
                    if (item.listSlipItemOptions != null)   // for Dry cleaning and hand press, alteration
                    {
                        // The first pass over the options fully sets this flag before the second
                        // pass prints anything. One future-priced alteration option therefore
                        // changes how every alteration option of the item prints.
                        bool boFuturePrice = false;
                        string box = "";

                        foreach (var vsitem in item.listSlipItemOptions)
                        {
                            if (vsitem.IsAlteration && vsitem.isFuturePrice == true)
                            {
                                boFuturePrice = true;
                            }
                            // Starch and box text is added to the item line only for descriptions
                            // under 21 characters. Longer descriptions get that text through
                            // reorganizeOptionStrings, which uses the same 21 limit. Starch options
                            // are counted whatever the description length.
                            if (vsitem.Description.ToUpper().Contains("STARCH") || vsitem.Description.ToUpper().Contains("BOX"))
                            {
                                // For example, two qualifying options give ", A, B", using the
                                // converted terms.
                                if (item.ItemDescription.Length < 21) box = box + ", " + this.convertStarchTerms(vsitem.Description);
                                // starch option count
                                if (vsitem.Description.ToUpper().Contains("STARCH"))
                                {
                                    // These checks look for the abbreviations returned by
                                    // convertStarchTerms in the current option's text only.
                                    if (this.convertStarchTerms(vsitem.Description).ToUpper().Contains("NO"))
                                        intNoStarch = intNoStarch + vsitem.Quantity;
                                    else if (this.convertStarchTerms(vsitem.Description).ToUpper().Contains("LGT"))
                                        intLgtStarch = intLgtStarch + vsitem.Quantity;
                                    else if (this.convertStarchTerms(vsitem.Description).ToUpper().Contains("MED"))
                                        intMedStarch = intMedStarch + vsitem.Quantity;
                                    else if (this.convertStarchTerms(vsitem.Description).ToUpper().Contains("HVY") && !this.convertStarchTerms(vsitem.Description).ToUpper().Contains("EXT"))
                                        intHvyStarch = intHvyStarch + vsitem.Quantity;
                                    else if (this.convertStarchTerms(vsitem.Description).ToUpper().Contains("EXT"))
                                        intExtHvyStarch = intExtHvyStarch + vsitem.Quantity;
                                }
                            }
                        }

                        // Drops only the leading comma. The space after it is removed by TrimStart
                        // when the text is appended.
                        if (box.Length > 2)
                        {
                            if (box.Substring(0, 1) == ",")
                                box = box.Substring(1);
                        }

                        // A value of 3 or fewer means no starch or box text was collected. In that
                        // case the row is only trimmed and gets its newline back.
                        if (box.Length > 3)
                        {
                            string[] delimiterDC = { "$" };
                            // For a store row "...   $12.50\n" the split gives two pieces. The
                            // loop leaves strRow as the last-but-one piece and j on the last
                            // piece, which is "12.50\n". Kitchen rows have no "$", so the loop
                            // does not run, j stays 0 and strRow stays whole.
                            string[] outputDC = strRow.Split(delimiterDC, StringSplitOptions.None);  //  $ and amount position.

                            int j = 0;
                            // both starch and box exist.
                            for (j = 0; j < outputDC.Count() - 1; j++)
                            {
                                strRow = outputDC[j];
                            }

                            if (parKinds != 1)  // Kitchen don't include price value.
                            {
                                // TrimEnd drops the description padding and the newline before " /
                                // " and the upper-cased box text are appended.
                                strRow = strRow.TrimEnd() + " / " + box.TrimStart().ToUpper();
                                // The text is padded to 33 and the price is re-added right-aligned
                                // in 10, and the amount piece still carries its "\n". Text longer
                                // than 33 is not cut, so the price moves right.
                                strRow = strRow.PadRight(33) + ("$" + outputDC[j]).PadLeft(10);
                            }
                            else
                            {
                                strRow = strRow.TrimEnd() + " / " + box.TrimStart().ToUpper();
                                // For kitchen rows the newline is re-added explicitly, since no
                                // price piece carries one.
                                strRow = strRow.PadRight(33) + "\n";
                            }

                        }
                        else
                            strRow = strRow.TrimEnd() + "\n";

                        // option and comment
                        string optionandcomment = "";

                        // The second pass prints only alteration options. Starch, box and other
                        // options are handled above or by reorganizeOptionStrings.
                        foreach (var vsitem in item.listSlipItemOptions)
                        {
                            if (vsitem.IsAlteration)
                            {
                                if (boFuturePrice == false)
                                {
                                    // The price column shows only on an option that is the first
                                    // element of the whole list. An alteration option placed after
                                    // any other option prints without a price.
                                    if (item.listSlipItemOptions.First() == vsitem)
                                    {
                                        if (parKinds != 1)
                                        {
                                            // The description text is padded to 27, and the
                                            // alteration subtotal is right-aligned in 10, for
                                            // example "A: $15.00".
                                            optionandcomment = optionandcomment + "\n" +
                                                (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27) +
                                                ("A: $" + item.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else
                                        {
                                            optionandcomment = optionandcomment + "\n" +
                                                (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27);
                                        }
                                    }
                                    else
                                    {
                                        optionandcomment = optionandcomment + "\n" +
                                            (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27);
                                    }
                                }
                                else
                                {
                                    // With a future price, the first alteration option shows "A:
                                    // LATER" in place of an amount.
                                    if (item.listSlipItemOptions.First() == vsitem)
                                    {
                                        if (parKinds != 1)
                                        {
                                            optionandcomment = optionandcomment + "\n" +
                                                (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27) +
                                                "A: LATER".PadLeft(10);
                                        }
                                        else
                                        {
                                            optionandcomment = optionandcomment + "\n" +
                                                (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27);
                                        }

                                    }
                                    else
                                    {
                                        // The trailing "\n" here becomes a line holding only the
                                        // indent after the split below, unless it is the last
                                        // line, whose trailing newline is stripped.
                                        optionandcomment = optionandcomment + "\n" +
                                            (vsitem.Quantity.ToString() + " " + vsitem.Description + vsitem.Comment).PadRight(27) + "\n";
                                    }

                                    this.slip.InvoiceStatusCode = 2;  // for slip grid status updater.
                                }
                            }
                        }

                        // One leading and one trailing "\n" are stripped, so the split does not
                        // yield empty first or last entries.
                        if (optionandcomment.Length > 2)
                        {
                            if (optionandcomment.Substring(0, 1) == "\n")
                                optionandcomment = optionandcomment.Substring(1);

                            if (optionandcomment.Substring(optionandcomment.Length - 1, 1) == "\n")
                                optionandcomment = optionandcomment.Substring(0, (optionandcomment.Length - 1));

                            string[] arrDescription = optionandcomment.Split('\n');

                            for (int j = 0; j < arrDescription.Count(); j++)
                            {
                                if(j == 0)
                                {
                                    // The first alteration line of a two-letter code starting with
                                    // "A" gets "A" in the first column. Every other line gets a
                                    // five-space indent, the same indent used by
                                    // reorganizeOptionStrings.
                                    if (item.ItemCode.Length == 2)
                                    {
                                        if (item.ItemCode.Substring(0, 1) == "A")
                                        {
                                            arrDescription[j] = "A    " + arrDescription[j].TrimStart();
                                        }
                                        else
                                        {
                                            arrDescription[j] = "     " + arrDescription[j].TrimStart();
                                        }
                                    }
                                    else {
                                        arrDescription[j] = "     " + arrDescription[j].TrimStart();
                                    }
                                }
                                else {
                                    arrDescription[j] = "     " + arrDescription[j].TrimStart();
                                }
                            }
                            optionandcomment = "";
                            // Rejoins the indented lines and ends the block with a single newline.
                            for (int k = 0; k < arrDescription.Count(); k++)
                            {
                                if (k == 0)
                                {
                                    optionandcomment = arrDescription[k];
                                }
                                else {
                                    optionandcomment = optionandcomment + "\n" + arrDescription[k];
                                }
                            }
                            optionandcomment = optionandcomment + "\n";
                        }

                        // Appended after the alteration lines. It returns an empty string when no
                        // option qualifies.
                        string detail = this.reorganizeOptionStrings(item, 27);  // 42 columns change maxlength 27
                        strRow = strRow + optionandcomment + detail;

                        if (item.ItemCode == "W")
                        {
                            // Removes the first five characters of the whole assembled text for
                            // this item, including any option lines.
                            strRow = strRow.Substring(5);
                        }

                    }
                    // change pcs number position.
                    if (parKinds != 1 && BusinessInfo.BusinessName.ToUpper().Contains("MAPLE GARMENT CARE"))
                    {
                        // For store copies of one specific business, item.Pieces is written
                        // right-aligned into columns 36 to 39. For example, Pieces 7 keeps 38
                        // characters, adds " 7" and resumes at column 40. A row shorter than 40
                        // characters throws, and the outer catch then ends the whole loop. Counts
                        // of four or more digits leave the row unchanged.
                        if (item.Pieces.ToString().Length == 3)
                        {
                            strRow = strRow.Substring(0, 36) + " " + item.Pieces.ToString() + strRow.Substring(40);
                        }
                        else if (item.Pieces.ToString().Length == 2)
                        {
                            strRow = strRow.Substring(0, 37) + " " + item.Pieces.ToString() + strRow.Substring(40);
                        }
                        else if (item.Pieces.ToString().Length == 1)
                        {
                            strRow = strRow.Substring(0, 38) + " " + item.Pieces.ToString() + strRow.Substring(40);
                        }
                    }

                    strResult = strResult + strRow;
                }

                // These totals are written only after every item succeeds. An exception skips
                // them, so the slip keeps its earlier totals.
                slip.DCPcs = intDC;
                slip.LDPcs = intLD;
                slip.ALPcs = intAL;
                slip.POPcs = intPO;
                slip.OTPcs = intOT;
                slip.ShirtPcs = intShirt;
                slip.DCAmt = sumDC;
                slip.LDAmt = sumLD;
                slip.POAmt = sumPO;
                slip.ALAmt = sumAL;
                slip.OTAmt = sumOT;
                slip.ShirtAmt = sumShirt;

                // Page_HHPcs and Page_HouseHoldPcs both take the "O" and "AO" piece total.
                // Page_intHHPcs, counted in the loop, is a separate tally.
                Page_DryCleaningPcs = intDC;
                Page_LaundryPcs = intLD;
                Page_ShirtPcs = intShirt;
                Page_PressPcs = intPO;
                Page_AlterationPcs = intAL;
                Page_HHPcs = intOT;
                Page_HouseHoldPcs = intOT;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // The error is logged and shown, and processing continues to the text clean-up
                // below.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            // Every "$" becomes a space, so the columns keep their width. This also turns "A: $"
            // into "A:  ".
            strResult = strResult.Replace('$', ' ');

            // For one specific business, the leading quantity before stain and location text is
            // removed across the whole body. "1 ON SLEEVE" is removed completely. The "1 STAIN"
            // replacements do not touch "1 HEAVY STAIN", which is handled by its own lines.
            if (BusinessInfo.BusinessName.ToUpper().Contains("MAPLE GARMENT CARE"))
            {
                strResult = strResult.Replace("1 Stain", "Stain");
                strResult = strResult.Replace("2 Stain", "Stain");
                strResult = strResult.Replace("3 Stain", "Stain");
                strResult = strResult.Replace("4 Stain", "Stain");
                strResult = strResult.Replace("5 Stain", "Stain");

                strResult = strResult.Replace("1 STAIN", "STAIN");
                strResult = strResult.Replace("2 STAIN", "STAIN");
                strResult = strResult.Replace("3 STAIN", "STAIN");
                strResult = strResult.Replace("4 STAIN", "STAIN");
                strResult = strResult.Replace("5 STAIN", "STAIN");

                strResult = strResult.Replace("1 HEAVY STAIN", "HEAVY STAIN");
                strResult = strResult.Replace("2 HEAVY STAIN", "HEAVY STAIN");
                strResult = strResult.Replace("3 HEAVY STAIN", "HEAVY STAIN");

                strResult = strResult.Replace("1 ON FRONT", "ON FRONT");
                strResult = strResult.Replace("1 ON BACK", "ON BACK");
                strResult = strResult.Replace("1 ON COLLAR", "ON COLLAR");

                strResult = strResult.Replace("1 ON SLEEVE", "");
            }
            return strResult;
        }
        /// <summary>
        /// Packs an item's option texts into comma-separated lines of at most parMaxLength
        /// characters, each indented by five spaces and ending in "\n". Lines still too long are
        /// word-wrapped in a second pass. It returns an empty string when nothing qualifies, or the
        /// partly built text after an error.
        /// </summary>
        private string reorganizeOptionStrings(Model.SlipItem parSlipItem, int parMaxLength)
        {
            string strResult = "";
            List<string> lstResult = new List<string>();

            try
            {
                // change in the order of options
                foreach (var option in parSlipItem.listSlipItemOptions)
                {
                    // If the item description is 21 characters or longer, every option is listed
                    // here, including starch, box and alteration options. Otherwise starch, box
                    // and alteration options are left to the item line and the alteration block.
                    if (parSlipItem.ItemDescription.Length >= 21 ||
                        (!option.Description.ToUpper().Contains("STARCH") && !option.Description.ToUpper().Contains("BOX") && !option.IsAlteration))
                    {
                        // Each entry is prefixed with the "!$" marker. A zero quantity omits the
                        // count, so only description and comment print.
                        if (option.Quantity != 0)
                            strResult = strResult + "!" + "$" + option.Quantity + " " + option.Description + option.Comment;
                        else
                            strResult = strResult + "!" + "$" + option.Description + option.Comment;
                    }
                }

                // Removes the first entry's "!$" marker. Every entry is at least two characters,
                // so this is only skipped when no option qualified.
                if ((strResult.Length) >= 2)
                    strResult = strResult.Substring(2);

                string[] delimiter = { "!$" };
                string[] output = strResult.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

                // When no option qualified, strResult is empty and the method returns "".
                if (strResult.Length > 0)
                {
                    string stLine = output[0];

                    for (int i = 1; i < output.Count(); i++)
                    {
                        // Greedy packing with a maximum of 27: "1 Stain" (7) plus ", 1 Missing
                        // button" gives 25 characters and stays on one line. Adding ", Rush" would
                        // make 31, so "Rush" starts a new line. An entry longer than the maximum
                        // stays whole on its own line.
                        if ((stLine + ", " + output[i]).Length > parMaxLength)
                        {
                            lstResult.Add(stLine);
                            stLine = output[i];
                        }
                        else
                        {
                            stLine = stLine + ", " + output[i];
                        }
                    }

                    lstResult.Add(stLine);

                    strResult = "";

                    for (int i = 0; i < lstResult.Count; i++)
                    {
                        // Each packed line gets the five-space indent. The first "\n" is removed
                        // next and a closing newline is added.
                        strResult = strResult + "\n" + "     " + lstResult[i];
                    }

                    if (strResult.Length >= 1)
                        strResult = strResult.Substring(1) + "\n";

                    bool isSplit = false;
                    List<string> lstLines = new List<string>();
                    // Trim removes the first line's indent and the final newline. Later lines keep
                    // their five spaces, so those spaces count toward the length test.
                    string[] arrLines = strResult.Trim().Split('\n');

                    for (int i = 0; i < arrLines.Count(); i++)
                    {
                        // refine word processing.
                        if (arrLines[i].Length > parMaxLength + 9)
                        {
                            // A line longer than parMaxLength + 9, which is 36 for the 42-column
                            // layout, is re-wrapped at spaces. Commas stay attached to their
                            // words.
                            isSplit = true;

                            List<string> lstChars = new List<string>();
                            string[] arrChars = arrLines[i].TrimStart().Split(' ');
                            string stChar = arrChars[0];

                            for (int j = 1; j < arrChars.Count(); j++)
                            {
                                // Words are joined while the line stays within 36 characters. A
                                // single longer word is kept whole.
                                if ((stChar + " " + arrChars[j]).Length > parMaxLength + 9)
                                {
                                    lstChars.Add(stChar);
                                    stChar = arrChars[j];
                                }
                                else
                                {
                                    stChar = stChar + " " + arrChars[j];
                                }
                            }

                            lstChars.Add(stChar);

                            strResult = "";

                            for (int j = 0; j < lstChars.Count; j++)
                            {
                                lstLines.Add(lstChars[j]);
                            }
                        }
                        else
                        {
                            lstLines.Add(arrLines[i].TrimStart());
                        }
                    }

                    // The indented text is rebuilt only when some line was split. Otherwise the
                    // first-pass text is returned as it is.
                    if (isSplit)
                    {
                        strResult = "";
                        
                        for (int ilst = 0; ilst < lstLines.Count; ilst++)
                        {
                            strResult = strResult + "\n" + "     " + lstLines[ilst];
                        }

                        if (strResult.Length >= 1)
                        {
                            strResult = strResult.Substring(1);
                            strResult = strResult + "\n";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is shown and whatever strResult holds at that point is returned.
                MessageBox.Show(ex.Message);
            }

            return strResult;
        }

        /// <summary>
        /// Returns the Quantity of the first alteration option, or 0 for an empty list. Options
        /// after the first are ignored. The list must not be null, because its Count is read
        /// directly.
        /// </summary>
        private int getAlterationPieceCount(List<Model.AlterationOption> parListAlterationItemOptions)
        {
            int intResult = 0;

            if (parListAlterationItemOptions.Count > 0)
            {
                intResult = intResult + parListAlterationItemOptions[0].Quantity;
            }

            return intResult;
        }
    }
}
