/*
 * Builds the printable body of a drop-off ticket from slipItems and, in the same pass, tallies
 * pieces and amounts per service category into slip and the Page_ counters. getBodyString walks
 * the items once and does three things for each. It formats a fixed-width item row and adds to the
 * category totals chosen by ItemCode. It then appends an alteration block and a wrapped options
 * block built from the item's options. The starch counters, box counters and Page_ fields are
 * instance state reset at the start of every call, so they reflect only the latest call. A '$'
 * written into each priced row marks where the price begins: it is used to split the row and is
 * turned into a space at the end.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Globalization;
using System.Speech.Synthesis;
using System.Drawing.Printing;
using POSLink;
using System.Windows.Resources;

using Button = System.Windows.Controls.Button;
using DataTable = System.Data.DataTable;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Receives the per-category piece counts and amounts at the end of getBodyString. It also
        /// gets InvoiceStatusCode 2 when an alteration option carries a future price.
        /// </summary>
        Slip slip = new Slip();
        /// <summary>
        /// Items printed by getBodyString in list order. Each one yields an item row plus any
        /// alteration and option lines beneath it.
        /// </summary>
        List<SlipItem> slipItems = new List<SlipItem>();


        /// <summary>
        /// Returns the ticket body text. A parKinds of 1 leaves out every price column, the
        /// alteration price included; any other value prints them. After an exception the text
        /// built so far is still returned, but the slip totals keep the values they had before the
        /// call.
        /// </summary>
        private string getBodyString(int parKinds)
        {
            // Accumulates finished row groups; each group ends with a newline.
            string sbString = "";

            // Piece tallies written to slip after the loop. DC comes from D and AD, LD from L and
            // AL, and PO from P and AP. OT comes from O and AO. AL comes from A plus the
            // alteration part of every two-letter code.
            int intDCPcs = 0, intLDPcs = 0, intALPcs = 0, intOTPcs = 0, intPOPcs = 0;
            int intShirtPcs = 0;
            // Matching amount tallies. Single-letter codes add their own amount field. Two-letter
            // codes put SubtotalButAL into the base category and SubtotalAL into alteration.
            decimal decDCTopic = 0.0m, decLDTopic = 0.0m, decALTopic = 0.0m, decOTTopic = 0.0m, decPOTopic = 0.0m;
            decimal decShirtTopic = 0.0m;

            // The starch counters count every starch option on any item, by its level. The box
            // counters below count only boxed shirts, using each one's first option. Both sets are
            // reset so each call starts from zero.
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

            // Page-level counters are reset too. Page_boBox turns true as soon as any shirt item
            // is boxed, and it stays true for the rest of the call.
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


            // An exception anywhere in formatting or counting ends the loop early; the catch below
            // reports it.
            try
            {
                foreach (SlipItem tmpSlipItem in slipItems)
                {
                    // Built in stages: the base row, then any starch/box note merged into it, then
                    // the alteration lines and option lines appended.
                    string tmpSlipItemRow = "";

                    // Row layout is group code, quantity right-aligned in two columns, two spaces,
                    // then the description. Quantity 3 becomes " 3"; 123 keeps all three digits
                    // and shifts the rest of the row right.
                    tmpSlipItemRow += getCurrentGroupCode(tmpSlipItem.GroupID);
                    tmpSlipItemRow += tmpSlipItem.Quantity.ToString().PadLeft(2);
                    tmpSlipItemRow += "  ";
                    // The description is padded to 34 minus the length of strBlankSpace. A longer
                    // description is not cut, so the price column moves right with it.
                    tmpSlipItemRow += tmpSlipItem.ItemDescription.PadRight(34 - strBlankSpace.Length);
                    // 1 : 객장프린터 - 가격없음
                    if (parKinds != 1)
                        tmpSlipItemRow += ("$" + tmpSlipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    else
                        tmpSlipItemRow += "";

                    // If a starch or box note is merged later, this newline travels with the price
                    // piece taken after the '$' split.
                    tmpSlipItemRow += "\n";

                    //ItemCode로 Pcs 계산 부분
                    switch (tmpSlipItem.ItemCode)
                    {
                        // D adds UnitPieces times Quantity, so UnitPieces 2 and Quantity 3 add 6
                        // pieces. Codes not handled by any case are still printed but add to no
                        // tally.
                        case "D"://DC
                            intDCPcs = intDCPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            decDCTopic = decDCTopic + tmpSlipItem.DCAmount;

                            break;
                        // L is laundry: its pieces and LDAmount go to the LD tallies. Shirts also
                        // feed the shirt tallies and the box logic.
                        case "L":
                            // A description containing LBS counts as one LD piece whatever its
                            // quantity. Page_intLaundryPcs below still adds the full UnitPieces
                            // times Quantity.
                            if (tmpSlipItem.ItemDescription.ToUpper().Contains("LBS")) intLDPcs++;
                            else intLDPcs = intLDPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                            decLDTopic = decLDTopic + tmpSlipItem.LDAmount;


                            Page_intLaundryPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                            // Here a description containing GOLF is kept out of the shirt tally;
                            // the AL case below has no such test.
                            if (tmpSlipItem.ItemDescription.ToUpper().Contains("SHIRT") && !tmpSlipItem.ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                intShirtPcs = intShirtPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                                decShirtTopic = decShirtTopic + tmpSlipItem.ShirtAmount;

                                Page_intShirtPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                                // A shirt whose own description says BOX counts all of its pieces
                                // as box pieces.
                                if (tmpSlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                                    // A list with no entries adds nothing to the box tally.
                                    if (tmpSlipItem.listSlipItemOptions != null && tmpSlipItem.listSlipItemOptions.Count > 0)
                                    {
                                        // Starch level comes only from the first option. "HEAVY"
                                        // has to exclude "EXT HEAVY" and "EXTRA HEAVY", because the shorter text
                                        // also matches the longer one.
                                        if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                                else
                                {
                                    // Otherwise the shirt counts as boxed only through an option
                                    // mentioning BOX. The quantity of the first such option is
                                    // taken as the box piece count.
                                    if (tmpSlipItem.listSlipItemOptions != null)
                                    {
                                        // Stays 0 when no option mentions BOX or that option's
                                        // quantity is 0; then nothing is added.
                                        int intBox = 0;
                                        for (int intk = 0; intk < tmpSlipItem.listSlipItemOptions.Count; intk++)
                                        {
                                            if (tmpSlipItem.listSlipItemOptions[intk].Description.ToUpper().Contains("BOX"))
                                            {
                                                intBox = tmpSlipItem.listSlipItemOptions[intk].Quantity;
                                                break;
                                            }
                                        }

                                        // The starch level for the box tally still comes from the
                                        // first option in the list, which need not be the BOX
                                        // option.
                                        if (intBox > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intBox;

                                            if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            {
                                                intNoBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            {
                                                intLgtBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            {
                                                intMedBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intExtHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                        }

                                    }
                                }
                            }

                            break;
                        case "A"://Alteration
                            // A adds UnitPieces times Quantity to the alteration pieces, and
                            // ALAmount to the alteration amount.
                            intALPcs = intALPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            decALTopic = decALTopic + tmpSlipItem.ALAmount;

                            break;
                        case "P"://Press
                            // P adds to the press tallies from POAmount.
                            intPOPcs = intPOPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            decPOTopic = decPOTopic + tmpSlipItem.POAmount;

                            break;
                        case "O"://HouseHold
                            // O adds to the OT tallies and also to Page_intHHPcs by the same piece
                            // count.
                            intOTPcs = intOTPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            decOTTopic = decOTTopic + tmpSlipItem.OTAmount;
                            Page_intHHPcs = Page_intHHPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                            break;
                        // AD is dry cleaning with alteration. Base pieces go to DC, and the count
                        // from getAlterationPieceCount over listAlterationItemOptions goes to AL.
                        case "AD":
                            intDCPcs = intDCPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            intALPcs += getAlterationPieceCount(tmpSlipItem.listAlterationItemOptions);

                            decDCTopic = decDCTopic + tmpSlipItem.SubtotalButAL;
                            decALTopic = decALTopic + tmpSlipItem.SubtotalAL;

                            break;
                        // AL is laundry with alteration. Unlike L, an LBS description gets no
                        // single-piece rule. Any SHIRT description, golf included, feeds the shirt
                        // tally.
                        case "AL":
                            intLDPcs = intLDPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            intALPcs += getAlterationPieceCount(tmpSlipItem.listAlterationItemOptions);

                            Page_intLaundryPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                            if (tmpSlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs = intShirtPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                                // The shirt amount here is the non-alteration subtotal, not
                                // ShirtAmount.
                                decShirtTopic = decShirtTopic + tmpSlipItem.SubtotalButAL;

                                Page_intShirtPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                                // Box handling is the same as in the L case.
                                if (tmpSlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                                    if (tmpSlipItem.listSlipItemOptions != null && tmpSlipItem.listSlipItemOptions.Count > 0)
                                    {
                                        if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                        else if (Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                                else
                                {
                                    if (tmpSlipItem.listSlipItemOptions != null)
                                    {
                                        int intBox = 0;
                                        for (int intk = 0; intk < tmpSlipItem.listSlipItemOptions.Count; intk++)
                                        {
                                            if (tmpSlipItem.listSlipItemOptions[intk].Description.ToUpper().Contains("BOX"))
                                            {
                                                intBox = tmpSlipItem.listSlipItemOptions[intk].Quantity;
                                                break;
                                            }
                                        }

                                        if (intBox > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intBox;

                                            if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            {
                                                intNoBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            {
                                                intLgtBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            {
                                                intMedBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (tmpSlipItem.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                            else if (Regex.IsMatch(tmpSlipItem.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intExtHvyBox += tmpSlipItem.listSlipItemOptions[0].Quantity;
                                            }
                                        }

                                    }
                                }
                            }

                            // LD and AL amounts are added after the shirt block. A shirt's
                            // subtotal therefore counts in both the shirt tally and the LD tally.
                            decLDTopic = decLDTopic + tmpSlipItem.SubtotalButAL;
                            decALTopic = decALTopic + tmpSlipItem.SubtotalAL;

                            break;
                        // AP and AO follow the AD pattern for press and household. AO also adds to
                        // Page_intHHPcs, as O does.
                        case "AP":
                            intPOPcs = intPOPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            intALPcs += getAlterationPieceCount(tmpSlipItem.listAlterationItemOptions);

                            decPOTopic = decPOTopic + tmpSlipItem.SubtotalButAL;
                            decALTopic = decALTopic + tmpSlipItem.SubtotalAL;

                            break;
                        case "AO":
                            intOTPcs = intOTPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);
                            intALPcs += getAlterationPieceCount(tmpSlipItem.listAlterationItemOptions);

                            decOTTopic = decOTTopic + tmpSlipItem.SubtotalButAL;
                            decALTopic = decALTopic + tmpSlipItem.SubtotalAL;
                            Page_intHHPcs = Page_intHHPcs + (tmpSlipItem.UnitPieces * tmpSlipItem.Quantity);

                            break;
                    }


                    // An item without an option list keeps the base row as built, price and
                    // newline included.
                    if (tmpSlipItem.listSlipItemOptions != null)
                    {
                        // One future-priced alteration option switches every alteration line of
                        // this item to the LATER form.
                        bool boIsFuturePrice = false;
                        string tmpStarchOrBox = "";
                        foreach (SlipItemOption tmpSlipItemOption in tmpSlipItem.listSlipItemOptions)
                        {
                            if (tmpSlipItemOption.IsAlteration && tmpSlipItemOption.isFuturePrice) boIsFuturePrice = true;

                            // Starch and box notes go on the item row only when the description is
                            // shorter than 21 characters. Longer descriptions get them in the
                            // options block instead, through the same length test below. Starch
                            // options are counted whatever the description length.
                            if (tmpSlipItemOption.Description.ToUpper().Contains("STARCH") || tmpSlipItemOption.Description.ToUpper().Contains("BOX"))
                            {
                                if (tmpSlipItem.ItemDescription.Length < 21) tmpStarchOrBox += ", " + convertStarchTerms(tmpSlipItemOption.Description);

                                if (tmpSlipItemOption.Description.ToUpper().Contains("STARCH"))
                                {
                                    // These tests run on the current option's text, so each
                                    // starch option is counted under its own level.
                                    if (convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("NO")) intNoStarch += tmpSlipItemOption.Quantity;
                                    else if (convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("LGT")) intLgtStarch += tmpSlipItemOption.Quantity;
                                    else if (convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("MED")) intMedStarch += tmpSlipItemOption.Quantity;
                                    else if (convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("HVY") && !convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("EXT")) intHvyStarch += tmpSlipItemOption.Quantity;
                                    else if (convertStarchTerms(tmpSlipItemOption.Description).ToUpper().Contains("EXT")) intExtHvyStarch += tmpSlipItemOption.Quantity;
                                }
                            }
                        }

                        // Each note was added as ", text", so only the first comma is dropped
                        // here. The leading space left behind is trimmed when the note is merged.
                        if (tmpStarchOrBox.Length > 2 && tmpStarchOrBox.Substring(0, 1) == ",") tmpStarchOrBox = tmpStarchOrBox.Substring(1);

                        // A note of three characters or fewer counts as empty, and the row is only
                        // trimmed.
                        if (tmpStarchOrBox.Length > 3)
                        {
                            // Splitting at '$' separates the text from the price, and i ends at
                            // the index of the last piece. The text, " / " and the upper-cased
                            // note are padded to 39 columns, and the price piece gets its '$'
                            // back, right-aligned in 10. With parKinds 1 the row has no '$': the
                            // split gives one piece, the loop does not run, and the whole row is
                            // kept.
                            string[] tmpTextRows = tmpSlipItemRow.Split('$');
                            int i = 0;

                            for (i = 0; i < tmpTextRows.Count() - 1; i++)
                            {
                                tmpSlipItemRow = tmpTextRows[i];
                            }

                            // 1 : 객장프린터 - 가격없음
                            if (parKinds != 1)
                                tmpSlipItemRow = (tmpSlipItemRow.TrimEnd() + " / " + tmpStarchOrBox.TrimStart().ToUpper()).PadRight(39) + ("$" + tmpTextRows[i]).PadLeft(10);
                            else
                                tmpSlipItemRow = (tmpSlipItemRow.TrimEnd() + " / " + tmpStarchOrBox.TrimStart().ToUpper()).PadRight(39) + "\n";
                        }
                        else
                        {
                            // Without a note, TrimEnd drops the trailing padding or newline and
                            // one newline is put back.
                            tmpSlipItemRow = tmpSlipItemRow.TrimEnd() + "\n";
                        }

                        // Each alteration option prints as quantity, space, Description and
                        // Comment, padded to 33 columns. Only the list's first option can carry
                        // the price column ("A: $" plus SubtotalAL, or "A: LATER"). It does so
                        // only if that option is itself an alteration, so a non-alteration first
                        // option means no alteration price is printed.
                        string tmpAlteration = "";
                        foreach (SlipItemOption tmpSlipItemOption in tmpSlipItem.listSlipItemOptions)
                        {
                            if (tmpSlipItemOption.IsAlteration)
                            {
                                if (!boIsFuturePrice)
                                {
                                    if (tmpSlipItem.listSlipItemOptions.First() == tmpSlipItemOption)
                                    {
                                        if (parKinds != 1)
                                            tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33) + ("A: $" + tmpSlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        else
                                            tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33);
                                    }
                                    else
                                    {
                                        tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33);
                                    }
                                }
                                else
                                {
                                    if (tmpSlipItem.listSlipItemOptions.First() == tmpSlipItemOption)
                                    {
                                        if (parKinds != 1)
                                            tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33) + "A: LATER".PadLeft(10);
                                        else
                                            tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33);
                                    }
                                    else
                                    {
                                        tmpAlteration = tmpAlteration + "\n" + (tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description + tmpSlipItemOption.Comment).PadRight(33) + "\n";
                                    }

                                    // Runs for every alteration option of a future-priced item,
                                    // marking the slip with status 2.
                                    slip.InvoiceStatusCode = 2;
                                }
                            }
                        }

                        // Leading and trailing newlines are removed before the split so that no
                        // empty first or last line gets indented.
                        if (tmpAlteration.Length > 2)
                        {
                            if (tmpAlteration.Substring(0, 1) == "\n") tmpAlteration = tmpAlteration.Substring(1);
                            if (tmpAlteration.Substring(tmpAlteration.Length - 1, 1) == "\n") tmpAlteration = tmpAlteration.Substring(0, tmpAlteration.Length - 1);
                            string[] tmpArray = tmpAlteration.Split('\n');

                            // Only the first line can take the A marker. Both prefixes are five
                            // characters wide, so the text lines up either way.
                            for (int i = 0; i < tmpArray.Count(); i++)
                            {
                                if (i == 0 && tmpSlipItem.ItemCode.Length == 2 && tmpSlipItem.ItemCode.Substring(0, 1) == "A")
                                    //Alteration Only이면, 5개 띄워쓰기
                                    tmpArray[i] = "A    " + tmpArray[i].TrimStart();
                                else
                                    //item이 있고, Alteration 이면, 개행 부분 5개 띄워쓰기
                                    tmpArray[i] = "     " + tmpArray[i].TrimStart();
                            }

                            // Lines are rejoined without a trailing newline, and one newline is
                            // added after the loop.
                            tmpAlteration = "";
                            for (int i = 0; i < tmpArray.Count(); i++)
                            {
                                if (i == 0)
                                {
                                    tmpAlteration = tmpArray[i];
                                }
                                else
                                {
                                    tmpAlteration = tmpAlteration + "\n" + tmpArray[i];
                                }
                            }

                            tmpAlteration = tmpAlteration + "\n";
                        }
                        // With a description of 21 or more characters, every option is listed
                        // here, starch, box and alteration ones included. Shorter descriptions
                        // list only options that are none of those, since starch and box notes
                        // already went onto the row.
                        string tmpOptions = "";
                        foreach (SlipItemOption tmpSlipItemOption in tmpSlipItem.listSlipItemOptions)
                        {
                            if (tmpSlipItem.ItemDescription.Length >= 21 || (!tmpSlipItemOption.Description.ToUpper().Contains("STARCH") && !tmpSlipItemOption.Description.ToUpper().Contains("BOX") && !tmpSlipItemOption.IsAlteration))
                            {
                                // Line breaking looks at the last line built so far: intRow is its
                                // length divided by 34. A new line starts when the candidate
                                // length divided by 33 exceeds intRow. An empty tmpOptions gives
                                // intRow 0, and a candidate under 33 characters stays on that line
                                // after a comma. A 30-character last line plus ", " and "1" plus a
                                // 10-character description reaches 43, and 43/33 is 1, so that
                                // option starts a new line.
                                string tmpLastTextRow = tmpOptions.Split('\n').LastOrDefault();
                                int intRow = tmpLastTextRow.Length / 34;

                                if ((tmpLastTextRow + ", " + tmpSlipItemOption.Quantity.ToString() + tmpSlipItemOption.Description).Length / 33 > intRow)
                                {
                                    // 한 Option 이 길 때
                                    if (tmpSlipItemOption.Description.Length > 35 && !tmpSlipItemOption.Description.Contains('\n'))
                                    {
                                        // Words are split on single spaces. The option's
                                        // Description is rebuilt from scratch out of the finished
                                        // lines, while tmpLine holds the line in progress.
                                        string[] tmpWords = tmpSlipItemOption.Description.Split(' ');
                                        string tmpLine = "";
                                        tmpSlipItemOption.Description = "";
                                        for (int i = 0; i < tmpWords.Length; i++)
                                        {
                                            // The test leaves out the joining space, so a kept
                                            // line can reach 36 characters.
                                            if ((tmpLine + tmpWords[i]).Length > 35)
                                            {
                                                // When the next word would overflow, the current
                                                // line is cut back to its last space. The previous
                                                // word is then carried into the new line together
                                                // with the current word. If there is no space, lastSpace
                                                // becomes 0 and an empty segment is added.
                                                int lastSpace = tmpLine.Substring(0, tmpLine.Length - 1).LastIndexOf(' ');
                                                if (lastSpace < 0) lastSpace = 0;
                                                tmpSlipItemOption.Description = tmpSlipItemOption.Description + tmpLine.Substring(0, lastSpace) + "\n";
                                                tmpLine = tmpWords[i - 1] + " " + tmpWords[i];
                                            }
                                            else
                                            {
                                                tmpLine = tmpLine + " " + tmpWords[i];
                                                // Appending always adds a space first, so a fresh
                                                // line loses its leading space; a lone space of
                                                // length 1 stays.
                                                if (tmpLine.Length > 1 && tmpLine.Substring(0, 1) == " ") tmpLine = tmpLine.Substring(1);
                                            }
                                        }
                                        // Whatever remains after the last break is appended
                                        // without a newline.
                                        if (tmpLine.Length > 0)
                                        {
                                            tmpSlipItemOption.Description = tmpSlipItemOption.Description + tmpLine;
                                            tmpLine = "";
                                        }
                                    }

                                    // 옵션이 할 줄을 넘어갈 때
                                    if (tmpOptions == "")
                                        tmpOptions = tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description;
                                    else if (tmpSlipItemOption.Quantity != 0)
                                        tmpOptions = tmpOptions + "\n" + tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description;
                                    else
                                        tmpOptions = tmpOptions + "\n" + tmpSlipItemOption.Description;
                                }
                                else
                                {
                                    // 한줄에 다 넣을 때
                                    if (tmpSlipItemOption.Quantity != 0)
                                        tmpOptions = tmpOptions + ", " + tmpSlipItemOption.Quantity.ToString() + " " + tmpSlipItemOption.Description;
                                    else
                                        tmpOptions = tmpOptions + ", " + tmpSlipItemOption.Description;
                                }
                            }
                        }
                        // The first option usually goes through the same-line branch and so starts
                        // with a comma, which is removed here. Every line, including continuation
                        // lines of a wrapped option, is then indented five spaces.
                        if (tmpOptions.Length > 2)
                        {
                            if (tmpOptions.Substring(0, 1) == ",") tmpOptions = tmpOptions.Substring(1);
                            string[] tmpArray = tmpOptions.Split('\n');

                            for (int i = 0; i < tmpArray.Count(); i++)
                            {
                                tmpArray[i] = "     " + tmpArray[i].TrimStart();
                            }

                            tmpOptions = "";
                            for (int i = 0; i < tmpArray.Count(); i++)
                            {
                                if (i == 0)
                                {
                                    tmpOptions = tmpArray[i];
                                }
                                else
                                {
                                    tmpOptions = tmpOptions + "\n" + tmpArray[i];
                                }
                            }

                            tmpOptions = tmpOptions + "\n";
                        }
                        // Output order is item row, then alteration lines, then option lines.
                        tmpSlipItemRow = tmpSlipItemRow + tmpAlteration + tmpOptions;
                    }

                    // When the business name contains a particular text and prices are printed,
                    // Pieces is written right-aligned so its last digit sits at index 39, with a
                    // space before it. Pieces 12 keeps characters 0 to 36, adds " 12" and resumes
                    // at 40, so the row length is unchanged. Pieces of four or more digits leave
                    // the row alone. A row shorter than 40 characters throws into the catch below.
                    if (parKinds != 1 && BusinessInfo.BusinessName.ToUpper().Contains("MAPLE VALET"))
                    {
                        if (tmpSlipItem.Pieces.ToString().Length == 3)
                        {
                            tmpSlipItemRow = tmpSlipItemRow.Substring(0, 36) + " " + tmpSlipItem.Pieces.ToString() + tmpSlipItemRow.Substring(40);
                        }
                        else if (tmpSlipItem.Pieces.ToString().Length == 2)
                        {
                            tmpSlipItemRow = tmpSlipItemRow.Substring(0, 37) + " " + tmpSlipItem.Pieces.ToString() + tmpSlipItemRow.Substring(40);
                        }
                        else if (tmpSlipItem.Pieces.ToString().Length == 1)
                        {
                            tmpSlipItemRow = tmpSlipItemRow.Substring(0, 38) + " " + tmpSlipItem.Pieces.ToString() + tmpSlipItemRow.Substring(40);
                        }
                    }


                    // The '$' markers in this group stay until the replacement after the loop.
                    sbString += tmpSlipItemRow;
                }

                //전표 수량 보정
                slip.DCPcs = intDCPcs;
                // Totals are written only after every item has been processed; an exception skips
                // these assignments.
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;
                slip.ShirtPcs = intShirtPcs;
                slip.DCAmt = decDCTopic;
                slip.LDAmt = decLDTopic;
                slip.POAmt = decPOTopic;
                slip.ALAmt = decALTopic;
                slip.OTAmt = decOTTopic;
                slip.ShirtAmt = decShirtTopic;

                // Page_HHPcs and Page_HouseHoldPcs both take the OT count, which equals
                // Page_intHHPcs summed in the loop. Page_OthersPcs is always 0.
                Page_DryCleaningPcs = intDCPcs;
                Page_LaundryPcs = intLDPcs;
                Page_ShirtPcs = intShirtPcs;
                Page_PressPcs = intPOPcs;
                Page_AlterationPcs = intALPcs;
                Page_HHPcs = intOTPcs;
                Page_HouseHoldPcs = intOTPcs;
                Page_OthersPcs = 0;
            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, and execution continues with
                // whatever sbString holds.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            // Every '$' becomes a space, the one in "A: $" included, so printed prices carry no
            // dollar sign but keep their columns.
            sbString = sbString.Replace('$', ' ');

            // For the same business-name match, quantity prefixes are stripped from stain and
            // location notes. This covers the whole body, not just option lines, and runs whatever
            // parKinds is. "1 ON SLEEVE" is removed entirely.
            if(BusinessInfo.BusinessName.ToUpper().Contains("MAPLE VALET"))
            {
                sbString = sbString.Replace("1 Stain", "Stain");
                sbString = sbString.Replace("2 Stain", "Stain");
                sbString = sbString.Replace("3 Stain", "Stain");
                sbString = sbString.Replace("4 Stain", "Stain");
                sbString = sbString.Replace("5 Stain", "Stain");
                sbString = sbString.Replace("1 STAIN", "STAIN");
                sbString = sbString.Replace("2 STAIN", "STAIN");
                sbString = sbString.Replace("3 STAIN", "STAIN");                
                sbString = sbString.Replace("4 STAIN", "STAIN");
                sbString = sbString.Replace("5 STAIN", "STAIN");
                // Handled separately because "1 STAIN" cannot match inside "1 HEAVY STAIN".
                sbString = sbString.Replace("1 HEAVY STAIN", "HEAVY STAIN");
                sbString = sbString.Replace("2 HEAVY STAIN", "HEAVY STAIN");
                sbString = sbString.Replace("3 HEAVY STAIN", "HEAVY STAIN");                

                sbString = sbString.Replace("1 ON FRONT", "ON FRONT");
                sbString = sbString.Replace("1 ON BACK", "ON BACK");
                sbString = sbString.Replace("1 ON COLLAR", "ON COLLAR");
                sbString = sbString.Replace("1 ON SLEEVE", "");
            }

            return sbString;
        }
    }
}
