/*
 * Builds the fixed-width text bodies printed for laundry items on a drop-off slip from the
 * slipItems collection and each item's option list. Each builder walks the items whose ItemCode
 * contains L. It writes a header row of group code, quantity and description padded to fixed
 * columns, then lays out the item's options beneath it in rows that wrap at multiples of 33
 * characters. The two shirt-style builders share one layout: the first starch option is lifted out
 * of the option rows onto the header, a box option is folded into that label, and an A: price
 * column is added for codes containing A. All three builders clear the shared Page_boBox flag
 * before they start and set it when they meet a box, and the shirt-style builders set
 * slip.InvoiceStatusCode to 2 when a future-priced option prints as LATER.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Returns the body text for laundry shirt items: each item whose code contains L and whose
        /// description contains Shirt or SHIRT (matched case-sensitively) gives one header row plus
        /// its option rows, appended in slipItems order. If anything throws, the error is logged
        /// and shown, and the text built up to that point is returned, so the body can hold only
        /// some of the items.
        /// </summary>
        private string getShirtBodyString_OLD()
        {
            string ReturnValue = "";
            int TotalDryClean = 0;
            int TotalLD = 0;
            int TotalPR = 0;
            int TotalAL = 0;
            int TotalOT = 0;
            int TotalShirts = 0;
            decimal TotalDryCleanSum = 0.00m;
            decimal TotalLDSum = 0.00m;
            decimal TotalPRSum = 0.00m;
            decimal TotalALSum = 0.00m;
            decimal TotalOTSum = 0.00m;
            decimal TotalShirtsSum = 0.00m;
            // Page_boBox is shared with the other builders, so it is cleared here and set true
            // below for L or AL shirt items whose description holds BOX, and for starch rows that
            // still carry a box option after the starch is lifted out.
            Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") || mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts"))
                        {
                            string strPrint = "";

                            // OptionsRows counts the option rows written so far for this item; a
                            // price column is appended only while it is still 1, which keeps the
                            // price on the first option row.
                            int OptionsRows = 1;
                            // Header row: the group code text for the item's GroupID, then the
                            // quantity right-aligned in two columns, two spaces, the description
                            // padded to 33, and eight spaces. For quantity 3 and "Shirt" the part
                            // after the group code is " 3  Shirt" padded out to 45 characters,
                            // then "\n". The starch step below splits on that newline to get the
                            // header row back.
                            strPrint = getCurrentGroupCode(mySlipItem.GroupID);
                            strPrint += mySlipItem.Quantity.ToString().PadLeft(2);
                            strPrint += "  ";
                            strPrint += (mySlipItem.ItemDescription).PadRight(33);
                            strPrint += "        \n";
                            // Adds the item's pieces (UnitPieces times Quantity) and its amount
                            // for each service in the code to the local totals; a combined code
                            // such as AL adds to both the laundry and the A totals.
                            switch (mySlipItem.ItemCode)
                            {
                                case "D":
                                    TotalDryClean += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalDryCleanSum += mySlipItem.DCAmount;
                                    break;
                                case "L":
                                    TotalLD += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalLDSum += mySlipItem.LDAmount;
                                    // The shirt and box tests here compare upper-cased text, so
                                    // any casing of SHIRT and BOX in the description counts.
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        TotalShirts += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        TotalShirtsSum += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                    break;
                                case "A":
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "P":
                                    TotalPR += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalPRSum += mySlipItem.POAmount;
                                    break;
                                case "O":
                                    TotalOT += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalOTSum += mySlipItem.OTAmount;
                                    break;
                                case "AD":
                                    TotalDryClean += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalDryCleanSum += mySlipItem.DCAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AL":
                                    TotalLD += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        TotalShirts += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        TotalShirtsSum += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                    TotalLDSum += mySlipItem.LDAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AP":
                                    TotalPR += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalPRSum += mySlipItem.POAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AO":
                                    TotalOT += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalOTSum += mySlipItem.OTAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                            }

                            // With a null option list the header row, with its trailing newline,
                            // is the item's whole output.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                int OptionsIndex = 0;
                                string OptionsRowsString = "";
                                // Options are joined into rows of "quantity description",
                                // separated by commas. A new row starts when appending the next
                                // option would carry the current row's length past a multiple of
                                // 33.
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    // The comment is added to a local copy, so the option's own
                                    // Description is left as it is for any later reader.
                                    string OptionDescription = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    // CurrentRow is the text after the last '\n'. Rows are broken
                                    // with Environment.NewLine, so any carriage return stays at
                                    // the end of the earlier row and is not counted in the current
                                    // one.
                                    string CurrentRow = OptionsRowsString.Split('\n').LastOrDefault();
                                    int CurrentLength = CurrentRow.Length / 33;
                                    // The measured text has no space between quantity and
                                    // description, so it is one character shorter than what is
                                    // appended. Example: the row "     1 Light Starch, 1 Hanger"
                                    // is 29 long (29 / 33 = 0); adding ", 2Press" measures 37 (37
                                    // / 33 = 1), so 1 > 0 and option "2 Press" goes on a new row.
                                    int NewLength = (CurrentRow + ", " + mySlipItemOption.Quantity.ToString() + OptionDescription).Length / 33;
                                    // The first option always opens the first row with a
                                    // five-space indent, however long it is.
                                    if (OptionsIndex == 0)
                                    {
                                        OptionsRowsString = "     " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        // With exactly one option and a code starting with A, the
                                        // single row gets the price column at once: the row is
                                        // padded to 38 and the A: text right-aligned in 10
                                        // follows, 48 characters in all. ItemCode holds an L here,
                                        // so Substring(0, 1) is always in range.
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && (mySlipItem.ItemCode).Substring(0, 1) == "A")
                                        {
                                            // A future-priced option prints A: LATER and sets the
                                            // slip's InvoiceStatusCode to 2. Otherwise SubtotalAL
                                            // is printed with two decimals in the invariant
                                            // culture, so the separator is a dot: 12.5 gives "A:
                                            // $12.50", padded left to " A: $12.50".
                                            if (mySlipItemOption.isFuturePrice == true)
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (NewLength > CurrentLength)
                                    {
                                        // The next option overflows the current row. If this is
                                        // still the first row of an item whose code contains A,
                                        // that row is closed with the price column and a line
                                        // break before the new row starts; otherwise only a line
                                        // break is added.
                                        if (OptionsRows == 1 && (mySlipItem.ItemCode).Contains('A'))
                                        {
                                            if (mySlipItemOption.isFuturePrice == true)
                                            {
                                                // LATER is chosen when any option of the item is
                                                // future-priced, not only the current one, and the
                                                // slip's InvoiceStatusCode is then set to 2.
                                                if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                            }
                                            else
                                            {
                                                // The same whole-list test decides here: one
                                                // future-priced option anywhere in the item makes
                                                // the first row's price column read LATER.
                                                if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Rows after the first get a bare line break, with no
                                            // price column.
                                            OptionsRowsString += Environment.NewLine;
                                        }
                                        // The overflowing option opens the new row with the same
                                        // five-space indent as the first row.
                                        OptionsRowsString += "     " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        OptionsRows += 1;
                                    }
                                    else if (OptionsRows == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == OptionsIndex)
                                    {
                                        // This is the last option and everything still fits on the
                                        // first row, so it is appended and, for codes containing
                                        // A, the row is closed with the price column. Example:
                                        // code AL, options "1 Light Starch" and "1 Box",
                                        // SubtotalAL 12.50: "     1 Light Starch, 1 Box" (26
                                        // characters) is padded to 38 and followed by " A:
                                        // $12.50".
                                        OptionsRowsString = OptionsRowsString + ", " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        if ((mySlipItem.ItemCode).Contains('A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Options that fit and are not the last on the first row,
                                        // and every fitting option on later rows, are appended
                                        // after a comma with no price column.
                                        OptionsRowsString = OptionsRowsString + ", " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                    }
                                    OptionsIndex += 1;
                                }
                                //push and check for starch and amend the string before adding to the strprint
                                //Adhoc Starch logic.
                                if (OptionsRowsString.Contains("Starch") || OptionsRowsString.Contains("STARCH"))
                                {
                                    // Splitting the header on '\n' gives the header row in
                                    // strings[0] and the empty text after its newline in
                                    // strings[1]. strR1len keeps the row's length less one, taken
                                    // before the trim, and it sets the width the rebuilt header is
                                    // padded to.
                                    string[] strings = strPrint.Split('\n');
                                    int strR1len = strings[0].Length - 1;
                                    strings[0] = strings[0].TrimEnd();
                                    strings[1] = strings[1];
                                    string[] strOptionsSplit = OptionsRowsString.Split(',');
                                    string strWhichStarchIndexis = "";
                                    // lastThree is where the first starch word starts, found on an
                                    // upper-cased copy; only this first starch option is moved to
                                    // the header.
                                    int lastThree = OptionsRowsString.ToUpper().IndexOf("STARCH");
                                    int firstChar = 0;
                                    int SpaceCount = 0;
                                    // Walks back from the character before the space in front of
                                    // "Starch", over at most sixteen positions, and stops at the
                                    // space that comes just before the option's
                                    // quantity. Example: in "     1 Light Starch", Starch is at
                                    // 13, spaces are found at 6 and then 4, so firstChar = 4.
                                    for (int i = lastThree - 2; i > lastThree - 18; i--)
                                    {
                                        // Each space met is kept in firstChar, so when no space is
                                        // followed by a digit, firstChar ends at the last space
                                        // seen in the walk.
                                        if (OptionsRowsString[i] == ' ')
                                        {
                                            firstChar = i;
                                            SpaceCount = SpaceCount + 1;
                                            if (char.IsDigit(OptionsRowsString[i + 1]))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    // The text from that space through the end of the word Starch
                                    // is taken as the starch option and the same span is cut out
                                    // of the rows. Following the example above, " 1 Light Starch"
                                    // is taken and "     1 Light Starch, 1 Box" becomes "    , 1
                                    // Box".
                                    strWhichStarchIndexis = OptionsRowsString.Substring((firstChar), (lastThree - firstChar) + 6);
                                    OptionsRowsString = OptionsRowsString.Substring(0, firstChar) + OptionsRowsString.Substring((lastThree + 6));
                                    // What is left is trimmed and right-aligned in 44 columns: ",
                                    // 1 Box" becomes 37 spaces followed by ", 1 Box".
                                    OptionsRowsString = OptionsRowsString.TrimStart();
                                    OptionsRowsString = OptionsRowsString.TrimEnd();
                                    OptionsRowsString = (OptionsRowsString.PadLeft(44));
                                    // Digits are stripped from the lifted text and its first word
                                    // picks the short label: " 1 Light Starch" becomes "Light
                                    // Starch", whose first word Light maps to LGT STARCH. A first
                                    // word outside the five cases is kept unchanged.
                                    strWhichStarchIndexis = Regex.Replace(strWhichStarchIndexis, "[0-9]", "");
                                    strWhichStarchIndexis = strWhichStarchIndexis.TrimStart();
                                    string strWhichStarch = strWhichStarchIndexis.Split(' ')[0];
                                    switch (strWhichStarch)
                                    {
                                        case "No":
                                            strWhichStarch = "NO STARCH";
                                            break;
                                        case "Light":
                                            strWhichStarch = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            strWhichStarch = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            strWhichStarch = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            strWhichStarch = "EXT HVY STARCH";
                                            break;
                                    }

                                    // A box option left in the rows is folded into the header
                                    // label as " - BOX" and removed from the rows, and Page_boBox
                                    // is set. The mixed-case Box is searched for before BOX.
                                    if (OptionsRowsString.Contains("Box") || OptionsRowsString.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        strWhichStarch += " - BOX";
                                        int boxAt = 0;
                                        if (OptionsRowsString.Contains("Box"))
                                            boxAt = OptionsRowsString.IndexOf("Box");
                                        else if (OptionsRowsString.Contains("BOX"))
                                            boxAt = OptionsRowsString.IndexOf("BOX");
                                        // When Box sits past position 2, the two characters before
                                        // it, a one-digit quantity and its space, are cut out
                                        // together with the word. From 37 spaces and ", 1 Box",
                                        // Box is at 41, so characters 39 to 43 go and 37 spaces
                                        // and ", " remain. A Box at position 1 instead drops the
                                        // first four characters; at 0 or 2 nothing is cut.
                                        if (boxAt > 2)
                                            OptionsRowsString = OptionsRowsString.Substring(0, boxAt - 2) + OptionsRowsString.Substring((boxAt + 3));
                                        else if (OptionsRowsString.Length >= 4 && boxAt == 1)
                                            OptionsRowsString = OptionsRowsString.Substring(4);
                                        // If a line break now sits within the first three
                                        // characters, everything up to and including it is
                                        // dropped, so the rows do not open with an empty line; the
                                        // rest is trimmed at the start and given one leading
                                        // space.
                                        if (OptionsRowsString.Length > 0 && OptionsRowsString.Substring(0, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(1);
                                        }
                                        else if (OptionsRowsString.Length > 1 && OptionsRowsString.Substring(1, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(2);
                                        }
                                        else if (OptionsRowsString.Length > 2 && OptionsRowsString.Substring(2, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(3);
                                        }
                                        OptionsRowsString = " " + OptionsRowsString.TrimStart();
                                    }
                                    // The header is rebuilt as the trimmed header row, " / " and
                                    // the label, padded to two less than its original length.
                                    // PadRight never shortens, so a long label makes the row
                                    // longer. Example: a 50-character header row gives strR1len 49
                                    // and a pad width of 48.
                                    strPrint = strings[0] + " / " + strWhichStarch;
                                    strPrint = strPrint.PadRight(strR1len - 1);
                                    strPrint += "\n";
                                    OptionsRowsString = OptionsRowsString.TrimEnd();
                                    // Option rows are written only when text is left after the
                                    // starch and box were cut out.
                                    if (OptionsRowsString != "")
                                    {
                                        // When the A: column starts past position 15, the amount
                                        // is blanked with spaces of the same width, chosen by
                                        // where its dot falls after "A: $". "A: $12.50" has its
                                        // dot at A: plus 6 and becomes nine spaces, "A: $123.50"
                                        // at plus 7 becomes ten. A LATER column has no dot and
                                        // stays.
                                        int SpaceIndex = OptionsRowsString.IndexOf("A:");
                                        if (SpaceIndex > 15)
                                        {
                                            if (OptionsRowsString.Substring(SpaceIndex + 6, 1) == ".")
                                            {
                                                OptionsRowsString = OptionsRowsString.Substring(0, SpaceIndex) + "         " + OptionsRowsString.Substring(SpaceIndex + 9);
                                            }
                                            if (OptionsRowsString.Substring(SpaceIndex + 7, 1) == ".")
                                            {
                                                OptionsRowsString = OptionsRowsString.Substring(0, SpaceIndex) + "          " + OptionsRowsString.Substring(SpaceIndex + 10);
                                            }
                                        }
                                        // The remaining options go on the line after the header
                                        // with a four-space indent, added to whatever alignment
                                        // padding they kept.
                                        strPrint = strPrint + "    " + OptionsRowsString;
                                    }
                                }
                                else
                                {
                                    // Without starch the header keeps its original form and the
                                    // option rows follow it directly.
                                    strPrint += OptionsRowsString;
                                }
                                // A closing newline is added only when the option rows hold some
                                // text.
                                OptionsRowsString = OptionsRowsString.TrimEnd();
                                if (OptionsRowsString != "")
                                    strPrint += "\n";
                            }

                            // Items follow each other in slipItems order, separated only by their
                            // own newlines.
                            ReturnValue += strPrint;
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                // Any exception ends the loop: its message is written to the log file and shown in
                // a message box, and the text already built is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
            }
            return ReturnValue;
        }

        /// <summary>
        /// Returns the body text for laundry box items: items whose code contains L and either
        /// whose description contains BOX in any case or which have an option whose description
        /// contains BOX with a nonzero quantity. No shirt test is made. Rows are laid out as in
        /// getShirtBodyString_OLD, with the box quantity written into the header label and a third
        /// amount width blanked on starch rows.
        /// </summary>
        private string getShirtBoxBodyString()
        {
            string ReturnValue = "";
            int TotalDryClean = 0;
            int TotalLD = 0;
            int TotalPR = 0;
            int TotalAL = 0;
            int TotalOT = 0;
            int TotalShirts = 0;
            decimal TotalDryCleanSum = 0.00m;
            decimal TotalLDSum = 0.00m;
            decimal TotalPRSum = 0.00m;
            decimal TotalALSum = 0.00m;
            decimal TotalOTSum = 0.00m;
            decimal TotalShirtsSum = 0.00m;
            // Page_boBox is cleared for this pass and set again below for L or AL shirt items with
            // BOX in the description and for starch rows that carry a box option.
            Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    // intBoxQty is reset for each item and then holds the quantity of that item's
                    // first option whose description contains BOX in any case, or 0 when there is
                    // none.
                    int intBoxQty = 0;
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        //we need to get the qty of the box options
                        for (int i = 0; mySlipItem.listSlipItemOptions != null && i < mySlipItem.listSlipItemOptions.Count; i++)
                        {
                            // The search stops at the first box option, so a second box option's
                            // quantity is not used; the loop's own null test skips items without
                            // options.
                            if (mySlipItem.listSlipItemOptions[i].Description.ToUpper().Contains("BOX"))
                            {
                                intBoxQty = mySlipItem.listSlipItemOptions[i].Quantity;
                                break;
                            }
                        }
                        // An item is chosen either by its own description or by a box option whose
                        // quantity is nonzero; a box option with quantity 0 and no BOX in the
                        // description leaves the item out.
                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX") || intBoxQty != 0)
                        {
                            string strPrint = "";

                            int OptionsRows = 1;

                            // The header row has the same layout as in the shirt builder: a
                            // 33-column description, eight trailing spaces and a newline, which
                            // the starch step splits on to get the row back.
                            strPrint = getCurrentGroupCode(mySlipItem.GroupID);
                            strPrint += mySlipItem.Quantity.ToString().PadLeft(2);
                            strPrint += "  ";
                            strPrint += (mySlipItem.ItemDescription).PadRight(33);
                            strPrint += "        \n";
                            // Same totals as the shirt builder; for L and AL codes a shirt
                            // description that also holds BOX sets Page_boBox.
                            switch (mySlipItem.ItemCode)
                            {
                                case "D":
                                    TotalDryClean += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalDryCleanSum += mySlipItem.DCAmount;
                                    break;
                                case "L":
                                    TotalLD += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalLDSum += mySlipItem.LDAmount;
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        TotalShirts += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        TotalShirtsSum += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                    break;
                                case "A":
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "P":
                                    TotalPR += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalPRSum += mySlipItem.POAmount;
                                    break;
                                case "O":
                                    TotalOT += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalOTSum += mySlipItem.OTAmount;
                                    break;
                                case "AD":
                                    TotalDryClean += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalDryCleanSum += mySlipItem.DCAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AL":
                                    TotalLD += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        TotalShirts += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                        TotalShirtsSum += mySlipItem.ShirtAmount;
                                        if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                            Page_boBox = true;
                                    }
                                    TotalLDSum += mySlipItem.LDAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AP":
                                    TotalPR += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalPRSum += mySlipItem.POAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                                case "AO":
                                    TotalOT += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalAL += (mySlipItem.UnitPieces * mySlipItem.Quantity);
                                    TotalOTSum += mySlipItem.OTAmount;
                                    TotalALSum += mySlipItem.ALAmount;
                                    break;
                            }

                            // With a null option list the header row alone is the item's output.
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                int OptionsIndex = 0;
                                string OptionsRowsString = "";
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    // The option's Comment is appended to its Description both for
                                    // printing and for the row-length measurement.
                                    string OptionDescription = mySlipItemOption.Description + mySlipItemOption.Comment;
                                    string CurrentRow = OptionsRowsString.Split('\n').LastOrDefault();
                                    int CurrentLength = CurrentRow.Length / 33;
                                    // A new row starts when the measured length, one character
                                    // short because of the missing space after the quantity,
                                    // crosses a multiple of 33.
                                    int NewLength = (CurrentRow + ", " + mySlipItemOption.Quantity.ToString() + OptionDescription).Length / 33;
                                    if (OptionsIndex == 0)
                                    {
                                        OptionsRowsString = "     " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        // A sole option on a code starting with A gets the
                                        // 48-column price row immediately: the row padded to 38,
                                        // then the A: text right-aligned in 10.
                                        if (mySlipItem.listSlipItemOptions.Count == 1 && (mySlipItem.ItemCode).Substring(0, 1) == "A")
                                        {
                                            // A future-priced option prints A: LATER and sets
                                            // InvoiceStatusCode to 2; otherwise SubtotalAL is
                                            // written with two decimals and a dot.
                                            if (mySlipItemOption.isFuturePrice == true)
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else if (NewLength > CurrentLength)
                                    {
                                        // While still on the first row of a code containing A, the
                                        // row is closed with the price column before the new row;
                                        // any future-priced option in the list makes it LATER and
                                        // sets InvoiceStatusCode to 2.
                                        if (OptionsRows == 1 && (mySlipItem.ItemCode).Contains('A'))
                                        {
                                            if (mySlipItemOption.isFuturePrice == true)
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                            }
                                            else
                                            {
                                                if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Later rows are separated by a bare line break with
                                            // no price column.
                                            OptionsRowsString += Environment.NewLine;
                                        }
                                        // The new row starts with the same five-space indent as
                                        // the first.
                                        OptionsRowsString += "     " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        OptionsRows += 1;
                                    }
                                    else if (OptionsRows == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == OptionsIndex)
                                    {
                                        // The last option fits on the first row: it is appended
                                        // and, for codes containing A, the price column closes the
                                        // row.
                                        OptionsRowsString = OptionsRowsString + ", " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                        if ((mySlipItem.ItemCode).Contains('A'))
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(futureOption => futureOption.isFuturePrice == true).Count() > 0)
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                OptionsRowsString = OptionsRowsString.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Other fitting options are appended after a comma.
                                        OptionsRowsString = OptionsRowsString + ", " + mySlipItemOption.Quantity.ToString() + " " + OptionDescription;
                                    }
                                    OptionsIndex += 1;
                                }
                                //push and check for starch and amend the string before adding to the strprint
                                //Adhoc Starch logic.
                                if (OptionsRowsString.Contains("Starch") || OptionsRowsString.Contains("STARCH"))
                                {
                                    // strings[0] is the header row and strR1len its length less
                                    // one, which sets the padding of the rebuilt header.
                                    string[] strings = strPrint.Split('\n');
                                    int strR1len = strings[0].Length - 1;
                                    strings[0] = strings[0].TrimEnd();
                                    strings[1] = strings[1];
                                    string[] strOptionsSplit = OptionsRowsString.Split(',');
                                    string strWhichStarchIndexis = "";
                                    // lastThree is the start of the first starch word, found on an
                                    // upper-cased copy.
                                    int lastThree = OptionsRowsString.ToUpper().IndexOf("STARCH");
                                    int firstChar = 0;
                                    int SpaceCount = 0;
                                    // Walks back from two places before the starch word over at
                                    // most sixteen positions, keeping the last space met and
                                    // stopping at a space followed by a digit, which marks where
                                    // the starch option begins.
                                    for (int i = lastThree - 2; i > lastThree - 18; i--)
                                    {
                                        if (OptionsRowsString[i] == ' ')
                                        {
                                            firstChar = i;
                                            SpaceCount = SpaceCount + 1;
                                            if (char.IsDigit(OptionsRowsString[i + 1]))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    // That span, from the space through the word Starch, is lifted
                                    // out and removed from the rows; the rest is trimmed and
                                    // right-aligned in 44 columns.
                                    strWhichStarchIndexis = OptionsRowsString.Substring((firstChar), (lastThree - firstChar) + 6);
                                    OptionsRowsString = OptionsRowsString.Substring(0, firstChar) + OptionsRowsString.Substring((lastThree + 6));
                                    OptionsRowsString = OptionsRowsString.TrimStart();
                                    OptionsRowsString = OptionsRowsString.TrimEnd();
                                    OptionsRowsString = (OptionsRowsString.PadLeft(44));
                                    // Digits are removed from the lifted text and its first word
                                    // picks the short label; an unknown word stays as it is.
                                    strWhichStarchIndexis = Regex.Replace(strWhichStarchIndexis, "[0-9]", "");
                                    strWhichStarchIndexis = strWhichStarchIndexis.TrimStart();
                                    string strWhichStarch = strWhichStarchIndexis.Split(' ')[0];
                                    switch (strWhichStarch)
                                    {
                                        case "No":
                                            strWhichStarch = "NO STARCH";
                                            break;
                                        case "Light":
                                            strWhichStarch = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            strWhichStarch = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            strWhichStarch = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            strWhichStarch = "EXT HVY STARCH";
                                            break;
                                    }

                                    // A box option left in the rows is removed and named in the
                                    // header label, and Page_boBox is set.
                                    if (OptionsRowsString.Contains("Box") || OptionsRowsString.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        // The label carries the box quantity with no space before
                                        // BOX: with intBoxQty 2 and Light starch the label reads
                                        // "LGT STARCH - 2BOX".
                                        strWhichStarch += " - " + intBoxQty.ToString() + "BOX";
                                        int boxAt = 0;
                                        if (OptionsRowsString.Contains("Box"))
                                            boxAt = OptionsRowsString.IndexOf("Box");
                                        else if (OptionsRowsString.Contains("BOX"))
                                            boxAt = OptionsRowsString.IndexOf("BOX");
                                        // Past position 2 the two characters before the word, a
                                        // one-digit quantity and its space, are cut with it; at
                                        // position 1 the first four characters are dropped.
                                        if (boxAt > 2)
                                            OptionsRowsString = OptionsRowsString.Substring(0, boxAt - 2) + OptionsRowsString.Substring((boxAt + 3));
                                        else if (OptionsRowsString.Length >= 4 && boxAt == 1)
                                            OptionsRowsString = OptionsRowsString.Substring(4);
                                        // A line break within the first three characters is
                                        // dropped together with what precedes it, then the rows
                                        // are given a single leading space.
                                        if (OptionsRowsString.Length > 0 && OptionsRowsString.Substring(0, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(1);
                                        }
                                        else if (OptionsRowsString.Length > 1 && OptionsRowsString.Substring(1, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(2);
                                        }
                                        else if (OptionsRowsString.Length > 2 && OptionsRowsString.Substring(2, 1) == "\n")
                                        {
                                            OptionsRowsString = OptionsRowsString.Substring(3);
                                        }
                                        OptionsRowsString = " " + OptionsRowsString.TrimStart();
                                    }
                                    // The rebuilt header is padded to two less than its original
                                    // length and is not shortened when the label makes it longer.
                                    strPrint = strings[0] + " / " + strWhichStarch;
                                    strPrint = strPrint.PadRight(strR1len - 1);
                                    strPrint += "\n";
                                    OptionsRowsString = OptionsRowsString.TrimEnd();
                                    if (OptionsRowsString != "")
                                    {
                                        // When the A: column starts past position 15, the amount
                                        // is blanked by where its dot falls: "A: $5.50" (dot at A:
                                        // plus 5) becomes eight spaces, "A: $12.50" nine and "A:
                                        // $123.50" ten. Each test reads the text as left by the
                                        // one before.
                                        int SpaceIndex = OptionsRowsString.IndexOf("A:");
                                        if (SpaceIndex > 15)
                                        {
                                            if (OptionsRowsString.Substring(SpaceIndex + 5, 1) == ".")
                                            {
                                                OptionsRowsString = OptionsRowsString.Substring(0, SpaceIndex) + "        " + OptionsRowsString.Substring(SpaceIndex + 8);
                                            }
                                            if (OptionsRowsString.Substring(SpaceIndex + 6, 1) == ".")
                                            {
                                                OptionsRowsString = OptionsRowsString.Substring(0, SpaceIndex) + "         " + OptionsRowsString.Substring(SpaceIndex + 9);
                                            }
                                            if (OptionsRowsString.Substring(SpaceIndex + 7, 1) == ".")
                                            {
                                                OptionsRowsString = OptionsRowsString.Substring(0, SpaceIndex) + "          " + OptionsRowsString.Substring(SpaceIndex + 10);
                                            }
                                        }
                                        // Remaining options go on the next line with a four-space
                                        // indent.
                                        strPrint = strPrint + "    " + OptionsRowsString;
                                    }
                                }
                                else
                                {
                                    // Without starch the header is unchanged and the options
                                    // follow it directly.
                                    strPrint += OptionsRowsString;
                                }
                                OptionsRowsString = OptionsRowsString.TrimEnd();
                                if (OptionsRowsString != "")
                                    strPrint += "\n";
                            }

                            // Items are joined in slipItems order.
                            ReturnValue += strPrint;
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                // Any exception ends the loop; its message is logged and shown, and the text built
                // so far is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
            }
            return ReturnValue;
        }

        /// <summary>
        /// Returns the body text for every item whose code contains L, with no shirt or box filter:
        /// a header row with its starch and box terms, then alteration rows, then the remaining
        /// options wrapped at 33 characters. No totals, price columns or invoice status are
        /// produced here.
        /// </summary>
        private string getLaundryBodyString()
        {
            string ReturnString = "";
            // Page_boBox is cleared for this pass; here it is set only from an item description
            // containing BOX in any case, not from a box option.
            Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    if (mySlipItem.ItemCode.Contains("L"))
                    {
                        if (mySlipItem.ItemCode.Contains("L"))
                        {
                            string returnStr = "";
                            // The header row is built like the shirt builders' row, but every path
                            // below trims its trailing spaces and newline, so the row ends right
                            // after the description or the added terms.
                            returnStr = getCurrentGroupCode(mySlipItem.GroupID);
                            returnStr += mySlipItem.Quantity.ToString().PadLeft(2);
                            returnStr += "  ";
                            returnStr += (mySlipItem.ItemDescription).PadRight(33);
                            returnStr += "   \n";
                            if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
                                Page_boBox = true;
                            if (mySlipItem.listSlipItemOptions != null)
                            {
                                string returnOptionsFirstRow = "";
                                // Starch and box options are gathered without their quantities,
                                // each as ", " plus the shortened description. Example: "Light
                                // Starch" and "Box" give ", LGT Starch, Box".
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if (mySlipItemOption.Description.ToUpper().Contains("STARCH") || mySlipItemOption.Description.ToUpper().Contains("BOX"))
                                    {
                                        returnOptionsFirstRow = returnOptionsFirstRow + ", " + convertStarchTerms(mySlipItemOption.Description);
                                    }
                                }
                                // The leading comma is cut once the text is longer than two
                                // characters; the space left behind is removed by the TrimStart
                                // below.
                                if (returnOptionsFirstRow.Length > 2 && returnOptionsFirstRow.Substring(0, 1) == ",")
                                {
                                    returnOptionsFirstRow = returnOptionsFirstRow.Substring(1);
                                }
                                // More than three characters counts as terms: the trimmed header
                                // gets " / " and the terms in upper case, so the example gives the
                                // header followed by " / LGT STARCH, BOX".
                                if (returnOptionsFirstRow.Length > 3)
                                {
                                    returnStr = returnStr.TrimEnd() + " / " + returnOptionsFirstRow.TrimStart().ToUpper() + "\n";
                                }
                                else
                                {
                                    // With no terms, the header is trimmed of its padding and
                                    // closed with one newline.
                                    returnStr = returnStr.TrimEnd() + "\n";
                                }

                                string strAlterations = "";
                                // Each option flagged IsAlteration becomes "quantity description"
                                // plus its Comment on its own line. This loop does not test for
                                // starch or box, so an alteration whose description holds either
                                // also shows in the header terms.
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if (mySlipItemOption.IsAlteration == true)
                                    {
                                        strAlterations = strAlterations + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description + mySlipItemOption.Comment;
                                    }
                                }
                                // The leading line break is cut, each line is re-indented to five
                                // spaces after its own leading spaces are trimmed, and the block
                                // ends with a newline. Example: one alteration "Hem" with comment
                                // " 2in" and quantity 1 gives "     1 Hem 2in\n".
                                if (strAlterations.Length > 2)
                                {
                                    if (strAlterations.Substring(0, 1) == "\n")
                                    {
                                        strAlterations = strAlterations.Substring(1);
                                    }
                                    string[] strAltSplit = strAlterations.Split('\n');

                                    for (int i = 0; i < strAltSplit.Count(); i++)
                                        strAltSplit[i] = "     " + strAltSplit[i].TrimStart();

                                    strAlterations = "";
                                    for (int i = 0; i < strAltSplit.Count(); i++)
                                    {
                                        if (i == 0)
                                            strAlterations = strAltSplit[i];
                                        else
                                            strAlterations = strAlterations + "\n" + strAltSplit[i];
                                    }
                                    strAlterations += "\n";
                                }

                                string returnOptionsSecondRow = "";
                                // The remaining options, neither starch, box nor alteration, are
                                // wrapped like the shirt rows: a line break is used when the
                                // measured text, which lacks the space after the quantity, crosses
                                // a multiple of 33. The Comment is not printed for these options.
                                foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                                {
                                    if (!mySlipItemOption.Description.ToUpper().Contains("STARCH") && !mySlipItemOption.Description.ToUpper().Contains("BOX") && mySlipItemOption.IsAlteration == false)
                                    {
                                        // Example: "2 Hanger" first measures ", 2Hanger" (9 / 33 =
                                        // 0), so it is appended as ", 2 Hanger"; "1 Fold" then
                                        // measures ", 2 Hanger, 1Fold" (17 / 33 = 0) and is
                                        // appended too, giving ", 2 Hanger, 1 Fold".
                                        string CurrentRow = returnOptionsSecondRow.Split('\n').LastOrDefault();
                                        int CurrentLength = CurrentRow.Length / 33;
                                        int NewLength = (CurrentRow + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;
                                        if (NewLength > CurrentLength)
                                        {
                                            returnOptionsSecondRow = returnOptionsSecondRow + "\n" + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        }
                                        else
                                        {
                                            returnOptionsSecondRow = returnOptionsSecondRow + ", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                        }
                                    }
                                }
                                // The leading comma is dropped and each line gets a five-space
                                // indent after a TrimStart, so the example prints "     2 Hanger,
                                // 1 Fold" and a newline.
                                if (returnOptionsSecondRow.Length > 2)
                                {
                                    if (returnOptionsSecondRow.Substring(0, 1) == ",")
                                    {
                                        returnOptionsSecondRow = returnOptionsSecondRow.Substring(1);
                                    }
                                    string[] returnFormattingSplit = returnOptionsSecondRow.Split('\n');

                                    for (int i = 0; i < returnFormattingSplit.Count(); i++)
                                        returnFormattingSplit[i] = "     " + returnFormattingSplit[i].TrimStart();

                                    returnOptionsSecondRow = "";
                                    for (int i = 0; i < returnFormattingSplit.Count(); i++)
                                    {
                                        if (i == 0)
                                            returnOptionsSecondRow = returnFormattingSplit[i];
                                        else
                                            returnOptionsSecondRow = returnOptionsSecondRow + "\n" + returnFormattingSplit[i];
                                    }
                                    returnOptionsSecondRow += "\n";
                                }
                                // The order printed is header, then alterations, then other
                                // options. An item whose options list is null prints only its
                                // header, below.
                                ReturnString = ReturnString + returnStr + strAlterations + returnOptionsSecondRow;
                            }
                            else
                            {
                                // The header's padding and newline are trimmed before a single
                                // newline is added back, as in the other paths.
                                ReturnString = ReturnString + returnStr.TrimEnd() + "\n";
                            }
                        }
                    }
                }
            }
            catch (Exception myException)
            {
                // Any exception ends the loop; its message is logged and shown, and the items
                // already built are returned.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + myException.Message.ToString());
            }

            return ReturnString;
        }

        /// <summary>
        /// Shortens the strength words in a starch or box option's description by ordinal,
        /// case-sensitive replacements, each applied to the result of the one before, so mixed-case
        /// and upper-case forms are listed separately. Example: "Medium Starch" becomes "MED
        /// Starch". If a step throws, the full exception is shown in a message box and the
        /// description is returned unchanged.
        /// </summary>
        private string convertStarchTerms(string parDescription)
        {
            // ReturnString starts as the input, so a failure in any step below returns the
            // description as it was passed in.
            string ReturnString = parDescription;

            try
            {
                // Example: "No Starch" becomes "NO Starch"; upper-case text is left alone at this
                // step.
                parDescription = parDescription.Replace("No", "NO");
                parDescription = parDescription.Replace("Light", "LGT");
                parDescription = parDescription.Replace("LIGHT", "LGT");
                parDescription = parDescription.Replace("Medium", "MED");
                parDescription = parDescription.Replace("MEDIUM", "MED");
                parDescription = parDescription.Replace("Heavy", "HVY");
                parDescription = parDescription.Replace("HEAVY", "HVY");
                parDescription = parDescription.Replace("Extra Heavy", "EXT HVY");
                parDescription = parDescription.Replace("EXTRA HEAVY", "EXT HVY");

                // The shortened text is returned only after every replacement has run.
                ReturnString = parDescription;
            }
            catch (Exception myException)
            {
                MessageBox.Show(myException.ToString());
            }
            return ReturnString;
        }
    }
}
