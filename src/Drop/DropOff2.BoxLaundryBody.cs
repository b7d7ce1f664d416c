/*
 * Builds the plain-text item sections of a drop-off statement from the class's slipItems list: one
 * section for shirts with laundry codes, one for boxed laundry items and one for every laundry
 * item. Each method writes a header line per item, made of the group code from
 * getCurrentGroupCode, the quantity and the padded description, and follows it with option lines
 * that wrap near 33 characters. The shirt and box methods also move any starch level up onto the
 * header as a short label such as "LGT STARCH". All three methods reset the shared Page_boBox
 * field at their start, and the shirt and box methods set it again when a box turns up. Printing
 * an alteration price as "A: LATER" sets slip.InvoiceStatusCode to 2. On any exception a method
 * logs the message, shows it in a message box and returns the text built so far.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using MainModule.Common;
using MainModule.Model;
namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2
    {
        //1.1- Processing out Drop-Off Statement
        //New Version ^2015 08-11

        #region Get Statement Functions
        //string converter for body messages after change to simple imputs
        private string getShirtBodyString_OLD()
        {
            // Builds the shirt section. It walks slipItems in order and keeps items whose item
            // code contains "L" and whose description contains "Shirt" or "SHIRT". Each kept item
            // adds a header line and its option text to sTemp. The result is an empty string when
            // no item qualifies.
            string sTemp = "";
            
            //Shirt
            Int32 iCntDC = 0;
            Int32 iCntLD = 0;
            Int32 iCntPO = 0;
            Int32 iCntAL = 0;
            Int32 iCntOT = 0;
            Int32 iCntShirts = 0;

            decimal lDCAmount = 0;
            decimal lLDAmount = 0;
            decimal lPOAmount = 0;
            decimal lALAmount = 0;
            decimal lOTAmount = 0;
            decimal lShirtAmount = 0;

            // Page_boBox is cleared before the loop. Below, it becomes true only in three cases:
            // an "L" or "AL" shirt whose description contains BOX, or option text that has a
            // starch option and also mentions Box. After the call it reflects only the items
            // printed here.
            Page_boBox = false;
            
            try
            {
                // Items print in the order slipItems holds them, and each qualifying item appends
                // one finished block to sTemp.
                foreach (SlipItem slipItem in slipItems)
                {
                    if (slipItem.ItemCode.Contains("L"))
                    {
                        // This test is case-sensitive. "Shirt" and "SHIRT" match ("Shirts"
                        // contains "Shirt"), but an all-lowercase "shirt" does not.
                        if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT") || slipItem.ItemDescription.Contains("Shirts") || slipItem.ItemDescription.Contains("Shirts"))
                        {
                            string itemLine = "";
                            Int32 iCountOpt = 1;

                            // Header layout: group code, quantity right-aligned in two columns,
                            // two spaces, description left-aligned to 33 columns, eight spaces and
                            // "\n". For quantity 3 and "Dress Shirt", the text after the group
                            // code is " 3  Dress Shirt" plus 22 padding spaces and 8 more. A
                            // description longer than 33 is not cut, so the line simply grows.
                            itemLine = getCurrentGroupCode(slipItem.GroupID);
                            itemLine += slipItem.Quantity.ToString().PadLeft(2);
                            itemLine += "  ";
                            itemLine += slipItem.ItemDescription.PadRight(33);
                            itemLine += "        " + "\n";

                            // Each case adds pieces (UnitPieces times Quantity) and the matching
                            // amount into local totals. Two-letter codes that start with A add to
                            // the A totals and also to the totals of the service named by the
                            // second letter.
                            switch (slipItem.ItemCode)
                            {
                                case "D":
                                    iCntDC = iCntDC + (slipItem.UnitPieces * slipItem.Quantity);
                                    lDCAmount = lDCAmount + slipItem.DCAmount;
                                    break;

                                case "L":
                                    iCntLD = iCntLD + (slipItem.UnitPieces * slipItem.Quantity);
                                    lLDAmount = lLDAmount + slipItem.LDAmount;
                                    // The shirt and box checks inside the case use ToUpper, so
                                    // they ignore case. The filter at the top of the loop does
                                    // not.
                                    if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        iCntShirts = iCntShirts + (slipItem.UnitPieces * slipItem.Quantity);
                                        lShirtAmount = lShirtAmount + slipItem.ShirtAmount;
                                        if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    break;

                                case "A":
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "P":
                                    iCntPO = iCntPO + (slipItem.UnitPieces * slipItem.Quantity);
                                    lPOAmount = lPOAmount + slipItem.POAmount;
                                    break;

                                case "O":
                                    iCntOT = iCntOT + (slipItem.UnitPieces * slipItem.Quantity);
                                    lOTAmount = lOTAmount + slipItem.OTAmount;
                                    break;

                                case "AD":
                                    iCntDC = iCntDC + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lDCAmount = lDCAmount + slipItem.DCAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AL":
                                    iCntLD = iCntLD + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        iCntShirts = iCntShirts + (slipItem.UnitPieces * slipItem.Quantity);
                                        lShirtAmount = lShirtAmount + slipItem.ShirtAmount;
                                        if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    lLDAmount = lLDAmount + slipItem.LDAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AP":
                                    iCntPO = iCntPO + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lPOAmount = lPOAmount + slipItem.POAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AO":
                                    iCntOT = iCntOT + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lOTAmount = lOTAmount + slipItem.OTAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;
                            }

                            //Options
                            if (slipItem.listSlipItemOptions != null)
                            {
                                // iCntOption counts the options handled so far, so 0 marks the
                                // first one. iCountOpt starts at 1 and counts option lines, so
                                // while it is still 1 no wrap has happened and the price column
                                // has not yet been written.
                                int iCntOption = 0;
                                string sTempOption = "";
                                foreach (SlipItemOption itemOption in slipItem.listSlipItemOptions)
                                {
                                    // The comment is appended to the Description of the option
                                    // object itself, so the longer description stays on that
                                    // object after this method returns.
                                    if (itemOption.Comment != "")
                                    {
                                        itemOption.Description = itemOption.Description + itemOption.Comment;
                                    }
                                    // Wrap rule: temp is the text after the last "\n" (Split
                                    // always returns at least one element). A new line starts when
                                    // adding the next option would cross a multiple of 33
                                    // characters. Example: a 30-character line plus ", " + "1" +
                                    // "Crease" measures 39; 39 / 33 = 1 is greater than 30 / 33 =
                                    // 0, so it wraps.
                                    string temp = sTempOption.Split('\n').LastOrDefault();
                                    Int32 iTempLine = temp.Length / 33;
                                    Int32 iOptionLine = (temp + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / 33;

                                    //Cuando se selecciono solo 1 de a, agrega precio
                                    if (iCntOption == 0)
                                    {
                                        // The first option opens the option text with a five-space
                                        // indent, then quantity, a space and description.
                                        sTempOption = "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                        // A lone option on a code starting with "A" gets the price
                                        // column straight away. With option "1 Hem" and SubtotalAL
                                        // 12.5, "     1 Hem" is padded to 38 and " A: $12.50" is
                                        // added, for 48 characters in all.
                                        if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (itemOption.isFuturePrice == true)
                                            {
                                                sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10);
                                                // Every branch that prints "A: LATER" also sets the
                                                // slip's InvoiceStatusCode to 2.
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The option would cross a 33-character boundary, so the
                                        // current line is closed and the option starts a new one.
                                        if (iOptionLine > iTempLine)
                                        {
                                            // On the first wrap of a code containing 'A', the
                                            // price is written at the end of the first line before
                                            // the break. The LATER or dollar choice looks at
                                            // whether any option on the item is future priced, not
                                            // only the current one.
                                            if (iCountOpt == 1 && slipItem.ItemCode.Contains('A'))
                                            {
                                                if (itemOption.isFuturePrice == true)
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                                else
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Later wraps only add a line break, so the price
                                                // appears only on the first option line.
                                                sTempOption += Environment.NewLine;
                                            }

                                            // The new line uses the same five-space indent.
                                            // Incrementing iCountOpt stops later wraps from
                                            // writing the price again.
                                            sTempOption += "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                            iCountOpt++;
                                        }
                                        else
                                        {
                                            // If no wrap has happened and this is the last option,
                                            // the price goes after it. The whole list then sits on
                                            // one line with a single price at the end. Example:
                                            // "Hem" and "Taper" on "AL" give "     1 Hem, 1 Taper"
                                            // padded to 38, then " A: $15.00".
                                            if (iCountOpt == 1 && slipItem.listSlipItemOptions.Count - 1 == iCntOption)
                                            {
                                                sTempOption += ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                                if (slipItem.ItemCode.Contains('A'))
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // The option still fits on the current line and is
                                                // not the closing one of a single-line list, so it
                                                // is only comma-joined.
                                                sTempOption = sTempOption + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                            }
                                        }
                                    }
                                    // Incremented after every option, so the first-option branch
                                    // runs exactly once per item.
                                    iCntOption++;
                                }

                                //Check if there is Starch option to move to the right of the Style
                                if (sTempOption.Contains("Starch") || sTempOption.Contains("STARCH"))
                                {
                                    // After the split, arrItemLine[0] is the header and
                                    // arrItemLine[1] is the empty text after its trailing "\n".
                                    // iSpacesLenght is taken before trimming, so the rebuilt
                                    // header can be padded back to nearly its old width.
                                    string[] arrItemLine = itemLine.Split('\n');
                                    int iSpacesLenght = arrItemLine[0].Length - 1;
                                    arrItemLine[0] = arrItemLine[0].TrimEnd();
                                    arrItemLine[1] = arrItemLine[1];

                                    //Get STARCH Setting
                                    string[] arrOptionDivided = sTempOption.Split(',');
                                    string sSTARCHSetting = "";

                                    // The position comes from upper-cased text, so "Starch" and
                                    // "STARCH" are both found at the same index in the original.
                                    int iStarchIndexPosition = sTempOption.ToUpper().IndexOf("STARCH");
                                    int iTempPosition = 0;
                                    int iTemp = 0;
                                    // Scans left from two characters before "STARCH" and stops at
                                    // the space just before the quantity. For "
                                    // 2 Light Starch", the first space is the one before "Light"
                                    // and the next is the one before "2". That captures " 2
                                    // Light Starch". If no such space is found, the last
                                    // space found is used, or position 0 if none is found.
                                    for (int i = iStarchIndexPosition - 2; i >= 0; i--)
                                    {
                                        if (sTempOption[i] == ' ')
                                        {
                                            iTempPosition = i;
                                            iTemp++;
                                            if (char.IsDigit(sTempOption[i + 1]))
                                                break;
                                        }
                                    }
                                    // Worked case: in "     1 Crease, 2 Light Starch", STARCH
                                    // starts at 23 and the scan stops at 14. The setting becomes "
                                    // 2 Light Starch" (23 - 14 + 6 = 15 characters), and the
                                    // option text becomes "     1 Crease,".
                                    sSTARCHSetting = sTempOption.Substring(iTempPosition, iStarchIndexPosition - iTempPosition + 6);
                                    sTempOption = sTempOption.Substring(0, iTempPosition) + sTempOption.Substring(iStarchIndexPosition + 6);
                                    sTempOption = sTempOption.TrimStart();
                                    sTempOption = sTempOption.TrimEnd();
                                    // After trimming, PadLeft(44) adds spaces in front until the
                                    // text is 44 characters long. "1 Crease," (9 characters) gets
                                    // 35 leading spaces.
                                    sTempOption = sTempOption.PadLeft(32 + 12);

                                    //Remove Numbers
                                    sSTARCHSetting = Regex.Replace(sSTARCHSetting, @"[0-9]", "");
                                    sSTARCHSetting = sSTARCHSetting.TrimStart();
                                    switch (sSTARCHSetting.Split(' ')[0])
                                    {
                                        case "No":
                                            sSTARCHSetting = "NO STARCH";
                                            break;
                                        case "Light":
                                            sSTARCHSetting = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            sSTARCHSetting = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            sSTARCHSetting = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            sSTARCHSetting = "EXT HVY STARCH";
                                            break;
                                    }

                                    //Check if there Box as part of Options BOx
                                    if (sTempOption.Contains("Box") || sTempOption.Contains("BOX"))
                                    {
                                        Page_boBox = true;

                                        sSTARCHSetting += " - BOX";
                                        // "Box" is searched before "BOX", so when both spellings
                                        // occur, the first position of "Box" is used.
                                        int posBox = 0;
                                        if (sTempOption.Contains("Box"))
                                        {
                                            posBox = sTempOption.IndexOf("Box");
                                        }
                                        else if (sTempOption.Contains("BOX"))
                                        {
                                            posBox = sTempOption.IndexOf("BOX");
                                        }

                                        // Removes "Box" and the two characters before it, which
                                        // for a one-digit quantity are the digit and its space. "1
                                        // Crease, 1 Box" has Box at 12, giving "1 Crease, ". When
                                        // Box sits at index 1, the first four characters are
                                        // dropped. At index 0 or 2 nothing is removed.
                                        if (posBox > 2)
                                        {
                                            sTempOption = sTempOption.Substring(0, posBox - 2) + sTempOption.Substring(posBox + 3);
                                        }
                                        else if (sTempOption.Length >= 4 && posBox == 1)
                                        {
                                            sTempOption = sTempOption.Substring(0 + 1 + 3);
                                        }

                                        //Remove Blank Line
                                        if (sTempOption.Length > 0 && sTempOption.Substring(0, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 1);
                                        }
                                        else if (sTempOption.Length > 1 && sTempOption.Substring(1, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 2);
                                        }
                                        else if (sTempOption.Length > 2 && sTempOption.Substring(2, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 3);
                                        }

                                        // Whatever the box removal left at the start is replaced
                                        // by exactly one leading space.
                                        sTempOption = " " + sTempOption.TrimStart();
                                    }

                                    // The header becomes its trimmed text plus " / " and the
                                    // label, for example "... Dress Shirt / LGT STARCH". It is
                                    // padded right to iSpacesLenght - 1, two less than the old
                                    // header length, and then ends the line.
                                    itemLine = arrItemLine[0] + " / " + sSTARCHSetting;
                                    itemLine = itemLine.PadRight(iSpacesLenght - 1);
                                    itemLine += "\n";

                                    sTempOption = sTempOption.TrimEnd();
                                    if (sTempOption != "")
                                    {
                                        // When "A:" sits past column 15, a dollar price is blanked
                                        // with the same number of spaces. A dot at +6 means "A:
                                        // $12.50" (9 characters, so 9 spaces), and a dot at +7
                                        // means "A: $123.45" (10 spaces). "A: LATER" has no dot
                                        // and stays; a missing "A:" gives -1 and is skipped.
                                        Int32 iLocationPricePosition = sTempOption.IndexOf("A:");
                                        if (iLocationPricePosition > 20 - 5)
                                        {
                                            if (sTempOption.Substring(iLocationPricePosition + 1 + 5, 1) == ".")
                                            {
                                                sTempOption = sTempOption.Substring(0, iLocationPricePosition) + "         " + sTempOption.Substring(iLocationPricePosition + 1 + 8);
                                            }
                                            if (sTempOption.Substring(iLocationPricePosition + 1 + 6, 1) == ".")
                                            {
                                                sTempOption = sTempOption.Substring(0, iLocationPricePosition) + "          " + sTempOption.Substring(iLocationPricePosition + 1 + 9);
                                            }
                                        }

                                        // The remaining option text goes under the new header with
                                        // a four-space indent.
                                        itemLine += "    " + sTempOption;
                                    }
                                }
                                else
                                {
                                    // Without a starch option, the option text is appended
                                    // unchanged after the header's line break.
                                    itemLine += sTempOption;
                                }

                                // A closing line break is added only when option text remains, so
                                // an item with no printable options ends right after its header
                                // line.
                                sTempOption = sTempOption.TrimEnd();
                                if (sTempOption != "")
                                {
                                    itemLine += "\n";
                                }
                            }
                            // The header is always appended, even when the option list is null, so
                            // every qualifying item shows at least one line.
                            sTemp += itemLine;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // On an exception the current item's block is lost, but everything already
                // appended to sTemp is still returned. Page_boBox and InvoiceStatusCode keep
                // whatever was set before the failure.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + e.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + e.Message.ToString());
            }
            return sTemp;
        }

        /// <summary>
        /// Builds the box section with the same layout and option logic as the shirt section. It
        /// selects laundry items with a box in the description or in an option rather than shirts.
        /// It guards against appending a comment twice, prints the box count in the starch label
        /// and also blanks one-digit prices.
        /// </summary>
        private string getShirtBoxBodyString()
        {
            string sTemp = "";

            //Shirt
            Int32 iCntDC = 0;
            Int32 iCntLD = 0;
            Int32 iCntPO = 0;
            Int32 iCntAL = 0;
            Int32 iCntOT = 0;
            Int32 iCntShirts = 0;

            decimal lDCAmount = 0;
            decimal lLDAmount = 0;
            decimal lPOAmount = 0;
            decimal lALAmount = 0;
            decimal lOTAmount = 0;
            decimal lShirtAmount = 0;

            // Cleared here as well. In this method it is set by "L" or "AL" shirt descriptions
            // containing BOX, or by starch option text that mentions Box.
            Page_boBox = false;

            try
            {
                foreach (SlipItem slipItem in slipItems)
                {
                    // Reset for each item. It ends up holding the quantity of the first option
                    // whose description contains BOX, or 0 when there is none.
                    Int32 iCountBox = 0;
                    if (slipItem.ItemCode.Contains("L"))
                    {
                        //Checo que la prenda tenga box
                        for (int i = 0; slipItem.listSlipItemOptions != null && i < slipItem.listSlipItemOptions.Count; i++)
                        {
                            // The scan stops at the first BOX option. An option whose quantity is
                            // 0 leaves iCountBox at 0, so only a BOX description can then include
                            // the item.
                            if (slipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                            {
                                iCountBox = slipItem.listSlipItemOptions[i].Quantity;
                                break;
                            }
                        }
                        // There is no shirt test here, so any item whose code contains "L" and
                        // which has a box in its description (any case) or a nonzero box option
                        // quantity is printed.
                        if (slipItem.ItemDescription.ToUpper().Contains("BOX") || iCountBox != 0)
                        {
                            string itemLine = "";
                            Int32 iCountOpt = 1;

                            itemLine = getCurrentGroupCode(slipItem.GroupID);
                            itemLine += slipItem.Quantity.ToString().PadLeft(2);
                            itemLine += "  ";
                            itemLine += slipItem.ItemDescription.PadRight(33);
                            itemLine += "        " + "\n";

                            switch (slipItem.ItemCode)
                            {
                                case "D":
                                    iCntDC = iCntDC + (slipItem.UnitPieces * slipItem.Quantity);
                                    lDCAmount = lDCAmount + slipItem.DCAmount;
                                    break;

                                case "L":
                                    iCntLD = iCntLD + (slipItem.UnitPieces * slipItem.Quantity);
                                    lLDAmount = lLDAmount + slipItem.LDAmount;
                                    if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        iCntShirts = iCntShirts + (slipItem.UnitPieces * slipItem.Quantity);
                                        lShirtAmount = lShirtAmount + slipItem.ShirtAmount;
                                        if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    break;

                                case "A":
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "P":
                                    iCntPO = iCntPO + (slipItem.UnitPieces * slipItem.Quantity);
                                    lPOAmount = lPOAmount + slipItem.POAmount;
                                    break;

                                case "O":
                                    iCntOT = iCntOT + (slipItem.UnitPieces * slipItem.Quantity);
                                    lOTAmount = lOTAmount + slipItem.OTAmount;
                                    break;

                                case "AD":
                                    iCntDC = iCntDC + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lDCAmount = lDCAmount + slipItem.DCAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AL":
                                    iCntLD = iCntLD + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        iCntShirts = iCntShirts + (slipItem.UnitPieces * slipItem.Quantity);
                                        lShirtAmount = lShirtAmount + slipItem.ShirtAmount;
                                        if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    lLDAmount = lLDAmount + slipItem.LDAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AP":
                                    iCntPO = iCntPO + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lPOAmount = lPOAmount + slipItem.POAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;

                                case "AO":
                                    iCntOT = iCntOT + (slipItem.UnitPieces * slipItem.Quantity);
                                    iCntAL = iCntAL + (slipItem.UnitPieces * slipItem.Quantity);
                                    lOTAmount = lOTAmount + slipItem.OTAmount;
                                    lALAmount = lALAmount + slipItem.ALAmount;
                                    break;
                            }

                            //Options
                            if (slipItem.listSlipItemOptions != null)
                            {
                                int iCntOption = 0;
                                string sTempOption = "";
                                foreach (SlipItemOption itemOption in slipItem.listSlipItemOptions)
                                {
                                    // The EndsWith check stops the comment from being appended
                                    // again when the same option objects pass through here more
                                    // than once. A null comment becomes "", which every string
                                    // ends with, so nothing is appended.
                                    if (itemOption.Comment != "" && !itemOption.Description.EndsWith(itemOption.Comment ?? "", StringComparison.Ordinal))
                                    {
                                        itemOption.Description = itemOption.Description + itemOption.Comment;
                                    }
                                    // Same 33-character wrap measurement as the shirt section: the
                                    // option would overflow when the length of the last line plus
                                    // the option crosses a multiple of 33.
                                    string temp = sTempOption.Split('\n').LastOrDefault();
                                    Int32 iTempLine = temp.Length / 33;
                                    Int32 iOptionLine = (temp + ", " + itemOption.Quantity.ToString() + itemOption.Description).Length / 33;

                                    //Cuando se selecciono solo 1 de a, agrega precio
                                    if (iCntOption == 0)
                                    {
                                        sTempOption = "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                        // Only a single option on a code starting with "A" takes
                                        // the price column here. Longer lists get it at their
                                        // first wrap or after their closing option.
                                        if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (itemOption.isFuturePrice == true)
                                            {
                                                sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (iOptionLine > iTempLine)
                                        {
                                            // The price closes the first option line. Both
                                            // future-priced branches below test whether any option
                                            // on the item is future priced.
                                            if (iCountOpt == 1 && slipItem.ItemCode.Contains('A'))
                                            {
                                                if (itemOption.isFuturePrice == true)
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                                else
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                sTempOption += Environment.NewLine;
                                            }

                                            // The five-space indent is repeated, and iCountOpt
                                            // moves past 1 so later wraps only break the line.
                                            sTempOption += "     " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                            iCountOpt++;
                                        }
                                        else
                                        {
                                            // A one-line list receives its price after the closing
                                            // option, the same as in the shirt section.
                                            if (iCountOpt == 1 && slipItem.listSlipItemOptions.Count - 1 == iCntOption)
                                            {
                                                sTempOption += ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                                if (slipItem.ItemCode.Contains('A'))
                                                {
                                                    if (slipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + "A: LATER".PadLeft(10);
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        sTempOption = sTempOption.PadRight(33 + 5) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                sTempOption = sTempOption + ", " + itemOption.Quantity.ToString() + " " + itemOption.Description;
                                            }
                                        }
                                    }
                                    iCntOption++;
                                }

                                //Check if there is Starch option to move to the right of the Style
                                if (sTempOption.Contains("Starch") || sTempOption.Contains("STARCH"))
                                {
                                    // The header width is saved before trimming so the rebuilt
                                    // header with its starch label can be padded back to almost
                                    // the original width.
                                    string[] arrItemLine = itemLine.Split('\n');
                                    int iSpacesLenght = arrItemLine[0].Length - 1;
                                    arrItemLine[0] = arrItemLine[0].TrimEnd();
                                    arrItemLine[1] = arrItemLine[1];

                                    //Get STARCH Setting
                                    string[] arrOptionDivided = sTempOption.Split(',');
                                    string sSTARCHSetting = "";

                                    int iStarchIndexPosition = sTempOption.ToUpper().IndexOf("STARCH");
                                    int iTempPosition = 0;
                                    int iTemp = 0;
                                    // Same backwards scan as the shirt section. It stops at the
                                    // space just before the quantity ahead of "STARCH", which
                                    // takes in the quantity and the level word.
                                    for (int i = iStarchIndexPosition - 2; i >= 0; i--)
                                    {
                                        if (sTempOption[i] == ' ')
                                        {
                                            iTempPosition = i;
                                            iTemp++;
                                            if (char.IsDigit(sTempOption[i + 1]))
                                                break;
                                        }
                                    }
                                    // Takes from the space before the quantity through the end of
                                    // "STARCH", and cuts that span out of the option text, just as
                                    // in the shirt section.
                                    sSTARCHSetting = sTempOption.Substring(iTempPosition, iStarchIndexPosition - iTempPosition + 6);
                                    sTempOption = sTempOption.Substring(0, iTempPosition) + sTempOption.Substring(iStarchIndexPosition + 6);
                                    sTempOption = sTempOption.TrimStart();
                                    sTempOption = sTempOption.TrimEnd();
                                    sTempOption = sTempOption.PadLeft(32 + 12);

                                    //Remove Numbers
                                    sSTARCHSetting = Regex.Replace(sSTARCHSetting, @"[0-9]", "");
                                    // Digits are removed before the first word is compared, so "2
                                    // Heavy Starch" maps to "HVY STARCH".
                                    sSTARCHSetting = sSTARCHSetting.TrimStart();
                                    switch (sSTARCHSetting.Split(' ')[0])
                                    {
                                        case "No":
                                            sSTARCHSetting = "NO STARCH";
                                            break;
                                        case "Light":
                                            sSTARCHSetting = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            sSTARCHSetting = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            sSTARCHSetting = "HVY STARCH";
                                            break;
                                        case "Extra":
                                        case "Ext":
                                            sSTARCHSetting = "EXT HVY STARCH";
                                            break;
                                    }

                                    //Check if there Box as part of Options BOx
                                    if (sTempOption.Contains("Box") || sTempOption.Contains("BOX"))
                                    {
                                        Page_boBox = true;

                                        // The label carries the count found before the option
                                        // loop, so a box quantity of 2 gives "LGT STARCH - 2BOX".
                                        sSTARCHSetting += " - " + iCountBox.ToString() + "BOX";
                                        int posBox = 0;
                                        if (sTempOption.Contains("Box"))
                                        {
                                            posBox = sTempOption.IndexOf("Box");
                                        }
                                        else if (sTempOption.Contains("BOX"))
                                        {
                                            posBox = sTempOption.IndexOf("BOX");
                                        }

                                        // Drops "Box" together with the quantity digit and space
                                        // in front of it. Any separator and leading break left
                                        // over are handled next.
                                        if (posBox > 2)
                                        {
                                            sTempOption = sTempOption.Substring(0, posBox - 2) + sTempOption.Substring(posBox + 3);
                                        }
                                        else if (sTempOption.Length >= 4 && posBox == 1)
                                        {
                                            sTempOption = sTempOption.Substring(0 + 1 + 3);
                                        }

                                        //Remove Blank Line
                                        if (sTempOption.Length > 0 && sTempOption.Substring(0, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 1);
                                        }
                                        else if (sTempOption.Length > 1 && sTempOption.Substring(1, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 2);
                                        }
                                        else if (sTempOption.Length > 2 && sTempOption.Substring(2, 1) == "\n")
                                        {
                                            sTempOption = sTempOption.Substring(0 + 3);
                                        }

                                        sTempOption = " " + sTempOption.TrimStart();
                                    }

                                    itemLine = arrItemLine[0] + " / " + sSTARCHSetting;
                                    itemLine = itemLine.PadRight(iSpacesLenght - 1);
                                    itemLine += "\n";

                                    sTempOption = sTempOption.TrimEnd();
                                    if (sTempOption != "")
                                    {
                                        Int32 iLocationPricePosition = sTempOption.IndexOf("A:");
                                        // Same price blanking as the shirt section, for 8-, 9- or
                                        // 10-character prices that sit past column 15.
                                        if (iLocationPricePosition > 20 - 5)
                                        {
                                            // Example: "A: $9.50" at index 30 has its dot at 35,
                                            // so the 8 characters from 30 become spaces. After one
                                            // replacement, the later checks land on spaces and do
                                            // not match.
                                            if (sTempOption.Substring(iLocationPricePosition + 1 + 4, 1) == ".")
                                            {
                                                sTempOption = sTempOption.Substring(0, iLocationPricePosition) + "        " + sTempOption.Substring(iLocationPricePosition + 1 + 7);
                                            }
                                            if (sTempOption.Substring(iLocationPricePosition + 1 + 5, 1) == ".")
                                            {
                                                sTempOption = sTempOption.Substring(0, iLocationPricePosition) + "         " + sTempOption.Substring(iLocationPricePosition + 1 + 8);
                                            }
                                            if (sTempOption.Substring(iLocationPricePosition + 1 + 6, 1) == ".")
                                            {
                                                sTempOption = sTempOption.Substring(0, iLocationPricePosition) + "          " + sTempOption.Substring(iLocationPricePosition + 1 + 9);
                                            }
                                        }

                                        // The rest of the options follow the rebuilt header on a
                                        // new line, indented four spaces.
                                        itemLine += "    " + sTempOption;
                                    }
                                }
                                else
                                {
                                    itemLine += sTempOption;
                                }

                                sTempOption = sTempOption.TrimEnd();
                                // The trailing line break is added only when some option text
                                // remains after trimming.
                                if (sTempOption != "")
                                {
                                    itemLine += "\n";
                                }
                            }
                            // As in the shirt section, the header is added even when the item has
                            // no option list.
                            sTemp += itemLine;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // The message is written to the log file and shown, and the boxed items already
                // built are still returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + e.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + e.Message.ToString());
            }
            return sTemp;
        }

        /// <summary>
        /// Builds the general laundry section for every item whose code contains "L". Starch and
        /// box options go on the header as upper-cased short terms, alterations follow one per
        /// line, and the remaining options are wrapped at about 33 characters. None of these lines
        /// carries a price.
        /// </summary>
        private string getLaundryBodyString()
        {
            string sTemp = "";

            // This method has no step that sets Page_boBox again, so the flag is false once it
            // returns.
            Page_boBox = false;

            try
            {
                foreach (SlipItem slipItem in slipItems)
                {
                    if (slipItem.ItemCode.Contains("L") && slipItem.ItemCode.Contains("L"))
                    {
                        string itemLine = "";

                        itemLine = getCurrentGroupCode(slipItem.GroupID);
                        itemLine += slipItem.Quantity.ToString().PadLeft(2);
                        itemLine += "  ";
                        itemLine += slipItem.ItemDescription.PadRight(33);
                        // The three trailing spaces are trimmed below whenever the options exist,
                        // so they never reach the output in that case.
                        itemLine += "   " + "\n";

                        //Options
                        if (slipItem.listSlipItemOptions != null)
                        {
                            string sOptionsTemp = "";
                            foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                            {
                                //Check if it is Starch Option
                                if (slipItemOption.Description.ToUpper().Contains("STARCH") || slipItemOption.Description.ToUpper().Contains("BOX"))
                                {
                                    sOptionsTemp += ", " + convertStarchTerms(slipItemOption.Description);

                                }
                            }
                            // Drops the leading comma of the joined list, but only when the text
                            // is longer than two characters.
                            sOptionsTemp = sOptionsTemp.Substring(sOptionsTemp.Length > 2 && sOptionsTemp.Substring(0, 1) == "," ? 1 : 0);
                            // Example: "Light Starch" gives ", LGT Starch", then " LGT Starch". At
                            // 11 characters it passes, and the header becomes its trimmed text
                            // plus " / LGT STARCH".
                            if (sOptionsTemp.Length > 0 + 3)
                            {
                                // ToUpper is applied to the whole joined list, so "LGT Starch,
                                // Box" prints as "LGT STARCH, BOX".
                                itemLine = itemLine.TrimEnd() + " / " + sOptionsTemp.TrimStart().ToUpper() + "\n";
                            }
                            else
                            {
                                itemLine = itemLine.TrimEnd() + "\n";
                            }

                            //Separate all Alterations
                            string sAlterations = "";
                            // Every alteration option gets its own line, whatever its length. The
                            // description and comment are joined with no separator.
                            foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                            {
                                //If it is an alteration
                                if (slipItemOption.IsAlteration)
                                {
                                    sAlterations += "\n" + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment;
                                }
                            }
                            // Only runs when the text is longer than two characters. The first
                            // "\n" is removed so splitting does not produce an empty first entry.
                            if (sAlterations.Length > 0 + 2)
                            {
                                if (sAlterations.Substring(0, 1) == "\n")
                                {
                                    sAlterations = sAlterations.Substring(0 + 1);
                                }
                                string[] arrAlterations = sAlterations.Split('\n');
                                for (int i = 0; i < arrAlterations.Count(); i++)
                                {
                                    // Each alteration line is stripped of leading spaces and
                                    // indented exactly five spaces, matching the option indent
                                    // used elsewhere.
                                    arrAlterations[i] = "     " + arrAlterations[i].TrimStart();
                                }

                                sAlterations = "";
                                for (int i = 0; i < arrAlterations.Count(); i++)
                                {
                                    if (i == 0)
                                    {
                                        sAlterations = arrAlterations[i];
                                    }
                                    else
                                    {
                                        sAlterations = sAlterations + "\n" + arrAlterations[i];
                                    }
                                }
                                // Ends the block with a line break so the next part starts on its
                                // own line.
                                sAlterations += "\n";
                            }

                            //Check if the rest has to go to the next line
                            string sOptionTemp = "";
                            // Collects every option that is not a starch, box or alteration
                            // option, joining them with ", " until the 33-character wrap starts a
                            // new line.
                            foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                            {
                                if (!slipItemOption.Description.ToUpper().Contains("STARCH") && !slipItemOption.Description.ToUpper().Contains("BOX") && !slipItemOption.IsAlteration)
                                {
                                    string temp = sOptionTemp.Split('\n').LastOrDefault();
                                    Int32 iTempLine = temp.Length / 33;
                                    // For the first option temp is empty, so a short option is
                                    // joined with ", " and that leading comma is removed below.
                                    // Example: a 25-character line plus ", " + "1" + "Crease"
                                    // measures 34; 34 / 33 = 1 is greater than 0, so a new line
                                    // starts.
                                    Int32 iOptionLine = (temp + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33;
                                    if (iOptionLine > iTempLine)
                                    {
                                        sOptionTemp = sOptionTemp + "\n" + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                    }
                                    else
                                    {
                                        sOptionTemp = sOptionTemp + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                    }
                                }
                            }
                            if (sOptionTemp.Length > 0 + 2)
                            {
                                // Only a leading comma is removed here. The space after it goes
                                // when each line is trimmed and re-indented.
                                if (sOptionTemp.Substring(0, 1) == ",")
                                {
                                    sOptionTemp = sOptionTemp.Substring(0 + 1);
                                }
                                string[] arrOptionDivided = sOptionTemp.Split('\n');
                                for (int i = 0; i < arrOptionDivided.Count(); i++)
                                {
                                    // Every wrapped line is re-indented to five spaces after
                                    // TrimStart, so lines that began with ", " or a space line up.
                                    arrOptionDivided[i] = "     " + arrOptionDivided[i].TrimStart();
                                }

                                sOptionTemp = "";
                                for (int i = 0; i < arrOptionDivided.Count(); i++)
                                {
                                    if (i == 0)
                                    {
                                        sOptionTemp = arrOptionDivided[i];
                                    }
                                    else
                                    {
                                        sOptionTemp = sOptionTemp + "\n" + arrOptionDivided[i];
                                    }
                                }
                                sOptionTemp += "\n";
                            }

                            // The header, alterations and other options are appended together
                            // inside the null check, so an item whose option list is null adds
                            // nothing to this section.
                            sTemp += itemLine + sAlterations + sOptionTemp;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // The message is logged and shown, and the laundry items finished before the
                // failure are returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + e.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + e.Message.ToString());
            }
            return sTemp;
        }

        /// <summary>
        /// Shortens starch level words with a fixed, case-sensitive series of Replace calls applied
        /// in order. For example, "Light Starch" becomes "LGT Starch", and the caller upper-cases
        /// the result. If any step throws, the original description is returned, because sTemp is
        /// overwritten only after every replacement succeeds.
        /// </summary>
        private string convertStarchTerms(string parDescription)
        {
            string sTemp = parDescription;
            try
            {
                parDescription = parDescription.Replace("No", "NO");
                parDescription = parDescription.Replace("Light", "LGT");
                parDescription = parDescription.Replace("LIGHT", "LGT");
                parDescription = parDescription.Replace("Medium", "MED");
                parDescription = parDescription.Replace("MEDIUM", "MED");
                parDescription = parDescription.Replace("Heavy", "HVY");
                parDescription = parDescription.Replace("HEAVY", "HVY");
                parDescription = parDescription.Replace("Extra Heavy", "EXT HVY");
                parDescription = parDescription.Replace("EXTRA HEAVY", "HVY");

                sTemp = parDescription;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return sTemp;
        }
        #endregion
    }
}
