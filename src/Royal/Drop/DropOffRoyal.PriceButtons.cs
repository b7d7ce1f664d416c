/*
 * Builds the drop-off receipt text and changes the price of the selected invoice row.
 * getBodyString_GBS42 makes one pass over slipItems to total pieces, amounts and starch choices by
 * item code, then a second pass over gridItems to lay each row out as fixed-width text, and stores
 * the totals on slip and the Page_ counters. The press-only, alter-only and change-price handlers
 * edit the slipItems entry at dgInvoice.SelectedIndex, call reCalculateDiscountTaxEnv, rebuild the
 * grid with reOrganizeInVoiceGrid and then reselect the saved row. The remaining members work out
 * the due date from the time label, close the scale port when the by-pound panel is cancelled, and
 * open other screens.
 */
namespace MainModule.Royal.Drop
{
    using System;
using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using System.IO.Ports;
    using Model;
    using Common;
    using AuthorizeNet;

    public partial class DropOffRoyal : UserControl
    {
        #region getBodyString_GBS42()

        /// <summary>
        /// Works in two passes. The first pass over slipItems fills the per-service counters and
        /// starch counts and writes per-item amounts. The second pass over gridItems builds the
        /// receipt text. Totals go to slip and the Page_ fields only after both passes finish. On
        /// any exception the message is logged and shown, and the text built so far is returned
        /// without the totals being stored.
        /// </summary>
        private string getBodyString_GBS42()
        {
            string sResult = "";

            // These fields are shared with the rest of the class and are reset on every call, so
            // calling the method again does not double the shirt copy, the starch counts or the
            // piece counts.
            Page_ShirtBodyString = "";
            int iTag_DC = 0;
            int iTag_LD = 0;
            int iTag_AL = 0;
            int iTag_PO = 0;
            int iTag_OT = 0;
            int iTag_Shirt = 0;
            int iTag_WF = 0; //WASH&FOLD BY POUND
            decimal Tag_DCTotal = 0;
            decimal Tag_LDTotal = 0;
            decimal Tag_POTotal = 0;
            decimal Tag_ALTotal = 0;
            decimal Tag_OTTotal = 0;
            decimal Tag_ShirtTotal = 0;
            decimal Tag_WFTotal = 0; //WASH&FOLD BY POUND

            string itemDescriptionString = "";

            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;

            // Set back to true below only when an option names a box inside a starch option.
            Page_boBox = false; //for mcLabel 

            Page_DryCleaningPcs = 0;
            Page_LaundryPcs = 0;
            Page_ShirtPcs = 0;
            Page_HHPcs = 0;
            Page_PressPcs = 0;
            Page_AlterationPcs = 0;
            Page_HouseHoldPcs = 0;
            Page_OthersPcs = 0;

            try
            {
                foreach (SlipItem slipItem in slipItems)
                {
                    // An item code not listed here matches no case and adds nothing to any total.
                    // Only its options are still read below.
                    switch (slipItem.ItemCode)
                    {
                        // Service parts use SubtotalButAL, while the alteration part of a combined
                        // code uses SubtotalAL. This lets one item split its money between two
                        // services.
                        case "D":
                            iTag_DC = iTag_DC + slipItem.Pieces;
                            Tag_DCTotal = Tag_DCTotal + slipItem.SubtotalButAL;
                            slipItem.DCPcs = slipItem.Pieces;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            break;
                        // Wash & fold counts each line as one piece whatever its Pieces value, and
                        // takes the whole Subtotal rather than SubtotalButAL.
                        case "W":
                            iTag_WF = iTag_WF + 1;
                            Tag_WFTotal = Tag_WFTotal + slipItem.Subtotal;
                            slipItem.WFPcs = 1;
                            slipItem.WFAmount = slipItem.Subtotal;
                            break;
                        case "L":
                            iTag_LD = iTag_LD + slipItem.Pieces;
                            Tag_LDTotal = Tag_LDTotal + slipItem.SubtotalButAL;
                            slipItem.LDPcs = slipItem.Pieces;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            // The test is case sensitive. "Shirt" and "SHIRT" match, and so does
                            // "Shirts", but a description containing only "shirt" does not count
                            // as a shirt.
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))//shirt
                            {
                                iTag_Shirt = iTag_Shirt + slipItem.Pieces;
                                Tag_ShirtTotal = Tag_ShirtTotal + slipItem.SubtotalButAL;
                                slipItem.ShirtPcs = slipItem.Pieces;
                                slipItem.ShirtAmount = slipItem.SubtotalButAL;
                            }
                            break;
                        case "A":
                            iTag_AL = iTag_AL + slipItem.Pieces;
                            Tag_ALTotal = Tag_ALTotal + slipItem.SubtotalAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "P":
                            iTag_PO = iTag_PO + slipItem.Pieces;
                            Tag_POTotal = Tag_POTotal + slipItem.SubtotalButAL;
                            slipItem.POPcs = slipItem.Pieces;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            break;
                        case "O":
                            iTag_OT = iTag_OT + slipItem.Pieces;
                            Tag_OTTotal = Tag_OTTotal + slipItem.SubtotalButAL;
                            slipItem.OTPcs = slipItem.Pieces;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            break;
                        // A combined code in either letter order counts the same pieces under both
                        // services. For example, 3 pieces coded "DA" add 3 to dry cleaning and 3
                        // to alteration, with SubtotalButAL going to the first and SubtotalAL to
                        // the second.
                        case "DA":
                        case "AD":
                            iTag_DC = iTag_DC + slipItem.Pieces;
                            Tag_DCTotal = Tag_DCTotal + slipItem.SubtotalButAL;
                            iTag_AL = iTag_AL + slipItem.Pieces;
                            Tag_ALTotal = Tag_ALTotal + slipItem.SubtotalAL;
                            slipItem.DCPcs = slipItem.Pieces;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "LA":
                        case "AL":
                            iTag_LD = iTag_LD + slipItem.Pieces;
                            Tag_LDTotal = Tag_LDTotal + slipItem.SubtotalButAL;
                            iTag_AL = iTag_AL + slipItem.Pieces;
                            Tag_ALTotal = Tag_ALTotal + slipItem.SubtotalAL;
                            // Unlike plain "L", this case adds to the shirt totals but leaves the
                            // item's own ShirtPcs and ShirtAmount as they were.
                            if (slipItem.ItemDescription.Contains("Shirt") || slipItem.ItemDescription.Contains("SHIRT"))//shirt
                            {
                                iTag_Shirt = iTag_Shirt + slipItem.Pieces;
                                Tag_ShirtTotal = Tag_ShirtTotal + slipItem.SubtotalButAL;
                            }

                            slipItem.LDPcs = slipItem.Pieces;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "PA":
                        case "AP":
                            iTag_PO = iTag_PO + slipItem.Pieces;
                            Tag_POTotal = Tag_POTotal + slipItem.SubtotalButAL;
                            iTag_AL = iTag_AL + slipItem.Pieces;
                            Tag_ALTotal = Tag_ALTotal + slipItem.SubtotalAL;
                            slipItem.POPcs = slipItem.Pieces;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                        case "OA":
                        case "AO":
                            iTag_OT = iTag_OT + slipItem.Pieces;
                            Tag_OTTotal = Tag_OTTotal + slipItem.SubtotalButAL;
                            iTag_AL = iTag_AL + slipItem.Pieces;
                            Tag_ALTotal = Tag_ALTotal + slipItem.SubtotalAL;
                            slipItem.OTPcs = slipItem.Pieces;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.Pieces;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                    }

                    // All option descriptions are joined into one space-separated string, so the
                    // starch and box tests below see every option of the item at once.
                    if (slipItem.listSlipItemOptions != null)
                    {
                        string itemOption = "";
                        foreach (SlipItemOption itemOptions in slipItem.listSlipItemOptions)
                        {
                            // A comment other than the two print flags is appended to the option's
                            // own Description, which changes it in place. The EndsWith test stops
                            // it being appended again when this method runs a second time. A null
                            // comment makes EndsWith test against "", which is always true, so it
                            // takes the else branch.
                            if (itemOptions.Comment != "" && itemOptions.Comment != "PrintPrice" && itemOptions.Comment != "NoPrintPrice" && !itemOptions.Description.EndsWith(itemOptions.Comment ?? "", StringComparison.Ordinal))
                            {
                                itemOptions.Description = itemOptions.Description + itemOptions.Comment;
                                itemOption = itemOption + " " + itemOptions.Description;
                            }
                            else
                            {
                                itemOption = itemOption + " " + itemOptions.Description;
                            }
                        }

                        itemOption = itemOption.TrimStart();
                        // This gate is case sensitive, but the level tests inside it upper-case
                        // the text. The first level that matches wins, and the item's Quantity,
                        // not its Pieces, is added to that counter.
                        if (itemOption.Contains("Starch") || itemOption.Contains("STARCH"))
                        {
                            if (itemOption.ToUpper().Contains("NO STARCH"))
                            {
                                itemDescriptionString = "NO STARCH";
                                intNoStarch = intNoStarch + slipItem.Quantity;
                            }
                            else if (itemOption.ToUpper().Contains("LIGHT STARCH"))
                            {
                                itemDescriptionString = "LGT STARCH";
                                intLgtStarch = intLgtStarch + slipItem.Quantity;
                            }
                            else if (itemOption.ToUpper().Contains("MEDIUM STARCH"))
                            {
                                itemDescriptionString = "MED STARCH";
                                intMedStarch = intMedStarch + slipItem.Quantity;
                            }
                            else if (itemOption.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(itemOption.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                            {
                                itemDescriptionString = "HVY STARCH";
                                intHvyStarch = intHvyStarch + slipItem.Quantity;
                            }
                            else if (Regex.IsMatch(itemOption.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                            {
                                itemDescriptionString = "EXT HVY STARCH";
                                intExtHvyStarch = intExtHvyStarch + slipItem.Quantity;
                            }

                            //*BOX*
                            if (itemOption.Contains("Box") || itemOption.Contains("BOX"))
                            {
                                Page_boBox = true;
                                itemDescriptionString = itemDescriptionString + " - BOX";
                            }
                        }
                    }
                }

                // Second pass: each grid row becomes one block of receipt lines, and the blocks
                // are appended to sResult in grid order.
                foreach (GridItem gridItem in gridItems)
                {
                    string tmpSlipItemString = "";
                    if (gridItem != null)
                    {
                        tmpSlipItemString = gridItem.Kinds;
                        // Keeps the code and quantity at four characters. "D" with 5 gives "D  5"
                        // and "DA" with 5 gives "DA 5". A quantity with more digits than the pad
                        // widens the column.
                        if (tmpSlipItemString.Length == 1)
                        {
                            tmpSlipItemString = tmpSlipItemString + gridItem.Quantity.ToString().PadLeft(3, ' ');
                        }
                        else
                        {
                            tmpSlipItemString = tmpSlipItemString + gridItem.Quantity.ToString().PadLeft(2, ' ');
                        }
                        tmpSlipItemString = tmpSlipItemString + "  ";


                        // Rows whose Kinds contains "A" keep their Description as it is. Every
                        // other row is re-flowed into lines of at most about 30 characters.
                        if (!gridItem.Kinds.Contains("A"))
                        {
                            //Description format
                            gridItem.Description = gridItem.Description.Replace('\n', ' ');
                            gridItem.Description = gridItem.Description.Replace("  ", " "); // 2 times
                            gridItem.Description = gridItem.Description.Replace("   ", " "); // 3 times
                            gridItem.ItemDescription = gridItem.ItemDescription.Replace("  ", " "); // 2 times
                            gridItem.ItemDescription = gridItem.ItemDescription.Replace("   ", " "); // 3 times
                            // Upper-cases the description and swaps the item's own name for "item
                            // ". The split below then starts with that placeholder, which the loop
                            // skips by starting at 1.
                            gridItem.Description = gridItem.Description.ToUpper().Replace(gridItem.ItemDescription.ToUpper().TrimEnd(), "item ");

                            string[] stringArray1 = gridItem.Description.Split(' ');
                            string tmpString = "";
                            //first word(description) will be shown up after item tag line
                            //I have to get it before next
                            string tmpLastAddedString = "";
                            // When nothing follows the name, as with "item " splitting to ["item",
                            // ""], the row is just the item name on one line. Otherwise the name
                            // ends the first line and the options follow on later lines.
                            if (stringArray1.Length == 1 || (stringArray1.Length == 2 && stringArray1[1] == ""))
                            {
                                tmpString = gridItem.ItemDescription;
                            }
                            else
                            {
                                tmpString = gridItem.ItemDescription + "\n"; //line replace
                            }

                            for (int i = 1; i < stringArray1.Length; i++)
                            {
                                //search for price(*) - need to combine with next 2 word
                                if (i >= 2 && stringArray1[i] != "" && stringArray1[i].Contains("*") == false)
                                {
                                    string tmpString4000 = "";
                                    for (int j = i; j < stringArray1.Length; j++)
                                    {
                                        tmpString4000 = tmpString4000 + " " + stringArray1[j];
                                        if (tmpString4000.Contains("*"))
                                        {
                                            i = j;
                                            stringArray1[i] = tmpString4000.TrimStart();
                                            break;
                                        }
                                    }
                                }
                                // When the pending line plus the next entry would pass 30
                                // characters, the pending text is written out as a line. The new
                                // pending line then starts with the entry before the current one
                                // and the current one.
                                if ((tmpLastAddedString + stringArray1[i]).Length > 30)
                                {
                                    tmpString = tmpString + tmpLastAddedString.TrimEnd() + "\n";
                                    tmpLastAddedString = stringArray1[i - 1] + " " + stringArray1[i];
                                }
                                else
                                {
                                    tmpLastAddedString = tmpLastAddedString + " " + stringArray1[i];
                                    if (tmpLastAddedString.Length > 1)
                                    {
                                        // Removes the leading space that the join adds when the
                                        // pending line was empty.
                                        if (tmpLastAddedString.Substring(0, 1) == " ")
                                        {
                                            tmpLastAddedString = tmpLastAddedString.Substring(1, tmpLastAddedString.Length - 1);
                                        }
                                    }
                                }
                            }


                            // Flushes the last pending line, which the loop never writes itself.
                            if (tmpLastAddedString.Length > 0)
                            {
                                tmpString = tmpString + tmpLastAddedString;
                                tmpLastAddedString = "";
                            }
                            gridItem.Description = tmpString;
                        }


                        // Description, Price and NoPriceOption are parallel newline-separated
                        // lists, where line i of each refers to the same printed line.
                        string[] stringArray = gridItem.Description.Split('\n');
                        string[] stringArray2 = gridItem.Price.Split('\n');

                        string[] noPriceOptionArray = gridItem.NoPriceOption.Split('\n');

                        int stringArray_Count = stringArray.Count();
                        int stringArray2_Count = stringArray2.Count();
                        string continuationLine = "";


                        // A line flagged "True" has its price folded into the first line. With
                        // prices "$5.00\n$1.50" and flags "False\nTrue", the first price becomes
                        // "$6.50" and the second line prints no price. Substring(1) drops the
                        // leading "$" before parsing.
                        for (int i = 0; i < noPriceOptionArray.Count(); i++)
                        {
                            if (noPriceOptionArray[i] == "True")
                            {
                                decimal a1 = Convert.ToDecimal(stringArray2[0].Trim().Substring(1)) + Convert.ToDecimal(stringArray2[i].Trim().Substring(1));
                                stringArray2[0] = "$" + a1.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                        // Both kinds of line end their price at column 42. A first line is 4 (code
                        // and quantity) + 2 + 26 text + a 10-wide price. A continuation line is
                        // the 8-character "      ->" + 25 text, and its price is padded to 42
                        // minus that length, which gives 9 for a 33-character line.
                        for (int i = 0; i < stringArray_Count; i++)
                        {
                            if (i == 0)
                            {
                                tmpSlipItemString = tmpSlipItemString + (stringArray[i].PadRight(26));
                            }
                            else
                            {
                                tmpSlipItemString = tmpSlipItemString + "      ->" + (stringArray[i].PadRight(25));
                                continuationLine = "      ->" + (stringArray[i].PadRight(25));
                            }

                            // Lines past the last price get only a newline, and so do lines that
                            // are flagged or priced "$0.00". NoPriceOption is read with the same
                            // index, so it needs at least as many lines as Price.
                            if (i < stringArray2_Count)
                            {
                                if (noPriceOptionArray[i] == "True")
                                {
                                    tmpSlipItemString = tmpSlipItemString + "\n";
                                }
                                else if (stringArray2[i].Trim() == "$0.00")
                                {
                                    tmpSlipItemString = tmpSlipItemString + "\n";
                                }
                                else if (i == 0)
                                {
                                    tmpSlipItemString = tmpSlipItemString + (stringArray2[i].PadLeft(10)) + "\n";
                                }
                                else
                                {
                                    tmpSlipItemString = tmpSlipItemString + (stringArray2[i].PadLeft((42 - continuationLine.Length))) + "\n";
                                }
                            }
                            else
                            {
                                tmpSlipItemString = tmpSlipItemString + "\n";
                            }
                        }
                    }
                    // Runs after padding. It cuts three, then two, spaces after an arrow down to
                    // one, which pulls continuation text left and shortens those lines.
                    tmpSlipItemString = tmpSlipItemString.Replace("->   ", "-> ");
                    tmpSlipItemString = tmpSlipItemString.Replace("->  ", "-> ");

                    sResult = sResult + tmpSlipItemString;

                    //shirt receipt copy
                    if (iTag_Shirt > 0)
                    {
                        string[] dsValues = tmpSlipItemString.Split('$');
                        Page_ShirtBodyString = Page_ShirtBodyString + dsValues[0] + "\n";
                    }
                }

                // POS History fills out...
                slip.DCPcs = iTag_DC;
                slip.LDPcs = iTag_LD;
                slip.ALPcs = iTag_AL;
                slip.POPcs = iTag_PO;
                slip.OTPcs = iTag_OT;
                slip.ShirtPcs = iTag_Shirt;
                slip.WFPcs = iTag_WF; //WASH&FOLD BY POUND

                slip.DCAmt = Tag_DCTotal;
                slip.LDAmt = Tag_LDTotal;
                slip.POAmt = Tag_POTotal;
                slip.ALAmt = Tag_ALTotal;
                slip.OTAmt = Tag_OTTotal;
                slip.ShirtAmt = Tag_ShirtTotal;
                slip.WFAmt = Tag_WFTotal; //WASH&FOLD BY POUND

                // The "O" count is written to both Page_HHPcs and Page_HouseHoldPcs.
                Page_DryCleaningPcs = iTag_DC;
                Page_LaundryPcs = iTag_LD;
                Page_ShirtPcs = iTag_Shirt;
                Page_PressPcs = iTag_PO;
                Page_AlterationPcs = iTag_AL;
                Page_HHPcs = iTag_OT;
                Page_HouseHoldPcs = iTag_OT;
                Page_WashFoldPcs = iTag_WF; //WASH&FOLD BY POUND
                // Dry cleaning pieces on the page include the "O" pieces. For example, 4 "D"
                // pieces and 2 "O" pieces give 6.
                Page_DryCleaningPcs = Page_DryCleaningPcs + Page_HHPcs;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // Totals are not stored when an exception is caught, so slip and the Page_
                // counters keep the values they had before.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return sResult;
        }
        #endregion

        private void btnInvHistory_Click(object sender, RoutedEventArgs e) 
        { 
        }

        #region btnPressOnly_Click

        /// <summary>
        /// Turns the selected row into a press-only charge priced from the item's press-only price
        /// group. The row is found by indexing slipItems with the grid's SelectedIndex, so the grid
        /// order must match slipItems.
        /// </summary>
        private void btnPressOnly_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }
            var findPriceData = slipItems[dgInvoice.SelectedIndex];
            // A row that is already press-only is left as it is, so the " *P-ONLY*" tag is never
            // appended twice.
            if (findPriceData.ItemCode == "P" || findPriceData.ItemCode == "AP")
            {
                return;
            }

            var iRow = 0;
            slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " *P-ONLY*";
            iRow = dgInvoice.SelectedIndex;

            // Only "A" keeps its alteration part, as "AP". Any other code, including "D", "L" or
            // "DA", becomes plain "P". SubtotalAL is not changed either way.
            if (slipItems[dgInvoice.SelectedIndex].ItemCode == "A")
            {
                slipItems[dgInvoice.SelectedIndex].ItemCode = "AP";
            }
            else
            {
                slipItems[dgInvoice.SelectedIndex].ItemCode = "P";
            }

            // For example, a press price of 3.50 with quantity 4 gives SubtotalButAL 14.00.
            // UnitPrice is then also 14.00, the line total rather than the price of one piece.
            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = (getPressOnlyPrice(slipItems[dgInvoice.SelectedIndex].ItemID) * slipItems[dgInvoice.SelectedIndex].Quantity);
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;
            slipItems[dgInvoice.SelectedIndex].UnitPrice = slipItems[dgInvoice.SelectedIndex].SubtotalButAL;

            // After recalculation the grid is rebuilt, then the saved row is reselected and
            // scrolled into view.
            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);
            reOrganizeInVoiceGrid();
            dgInvoice.SelectedIndex = iRow;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }

        /// <summary>
        /// Uses the first active item with this ID, ordered by CategoryID and then DisplayOrder. It
        /// returns 0 when no item matches or when converting PriceGroupPO throws, after logging and
        /// showing the error.
        /// </summary>
        private decimal getPressOnlyPrice(int parItemID)
        {
            decimal findPrice = 0;
            try
            {
                var list = items.Where(item => item.ItemID == parItemID && item.Active == true).OrderBy(item => item.CategoryID).ThenBy(item => item.DisplayOrder).ToList();
                if (list.Count > 0)
                {
                    findPrice = Convert.ToDecimal(list[0].PriceGroupPO);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
            }
            return findPrice;
        }

        /// <summary>
        /// Same lookup as getPressOnlyPrice, but it reads PriceGroupKids.
        /// </summary>
        private decimal getChildPrice(int parItemID)
        {
            decimal findPrice = 0;
            try
            {
                var list = items.Where(item => item.ItemID == parItemID && item.Active == true).OrderBy(item => item.CategoryID).ThenBy(item => item.DisplayOrder).ToList();
                if (list.Count > 0)
                {
                    findPrice = Convert.ToDecimal(list[0].PriceGroupKids);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
            }
            return findPrice;
        }


        /// <summary>
        /// Same lookup as getPressOnlyPrice, but it reads PriceGroup10.
        /// </summary>
        private decimal getLaundryPrice(int parItemID)
        {
            decimal findPrice = 0;
            try
            {
                var list = items.Where(item => item.ItemID == parItemID && item.Active == true).OrderBy(item => item.CategoryID).ThenBy(item => item.DisplayOrder).ToList();
                if (list.Count > 0)
                {
                    findPrice = Convert.ToDecimal(list[0].PriceGroup10);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-getPressOnlyPrice() : " + ex.Message.ToString());
            }
            return findPrice;
        }
        #endregion


        #region btnAlterOnly_Click

        /// <summary>
        /// Turns the selected row into an alteration-only charge. The non-alteration money is
        /// dropped and SubtotalAL is kept.
        /// </summary>
        private void btnAlterOnly_Click(object sender, RoutedEventArgs e)
        {
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }

            int iRow = 0;
            // The tag is added only when the code is not already "A", so repeated clicks do not
            // stack " *A-ONLY*".
            if (slipItems[dgInvoice.SelectedIndex].ItemCode != "A")
            {
                slipItems[dgInvoice.SelectedIndex].ItemDescription = slipItems[dgInvoice.SelectedIndex].ItemDescription + " *A-ONLY*";
            }

            iRow = dgInvoice.SelectedIndex;
            slipItems[dgInvoice.SelectedIndex].ItemCode = "A";
            // For example, SubtotalAL 8.00 and SubtotalButAL 12.00 give a new Subtotal of 8.00.
            // Combined codes such as "DA" also end up as plain "A".
            slipItems[dgInvoice.SelectedIndex].SubtotalButAL = 0;
            slipItems[dgInvoice.SelectedIndex].Subtotal = slipItems[dgInvoice.SelectedIndex].SubtotalAL + slipItems[dgInvoice.SelectedIndex].SubtotalButAL;
            reCalculateDiscountTaxEnv(slipItems[dgInvoice.SelectedIndex]);
            reOrganizeInVoiceGrid();
            dgInvoice.SelectedIndex = iRow;
            dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
        }
        #endregion

        #region makeDueDateTime()

        /// <summary>
        /// Returns Page_DueDateTime's date with the time read from lblDueTime. It also writes
        /// slip.StorageDueDate on every call, so calling it has a side effect.
        /// </summary>
        private DateTime makeDueDateTime()
        {
            DateTime PageDueDateTime = Page_DueDateTime;

            try
            {
                TimeSpan ts;
                // The label is read as "h:mm AM" or "h:mm PM". For "2:30 PM", the split gives
                // ["2", "30 PM"], the hour is 2 % 12 + 12 = 14 and the minutes are "30". "12:15
                // AM" gives hour 0 and "12:15 PM" gives 12.
                string[] time = lblDueTime.Content.ToString().Split(':');
                // Anything not ending in "AM" is treated as PM.
                if (lblDueTime.Content.ToString().Substring(lblDueTime.Content.ToString().Length - 2, 2) == "AM")
                {
                    ts = new TimeSpan(Convert.ToInt16(time[0]) % 12, Convert.ToInt16(time[1].Substring(0, 2)), 0);
                }
                else
                {
                    ts = new TimeSpan(Convert.ToInt16(time[0]) % 12 + 12, Convert.ToInt16(time[1].Substring(0, 2)), 0);
                }

                // On a parse error the catch leaves PageDueDateTime as Page_DueDateTime, with its
                // own time of day.
                PageDueDateTime = PageDueDateTime.Date + ts;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" - Drop Off-makeDueDateTime() : " + ex.Message.ToString());
                MessageBox.Show("r -Drop Off-makeDueDateTime() : " + ex.Message.ToString());
            }

            //if minimun storage date and +10days greater than real due date
            if (slip.IsStorage && slip.DropDate.AddDays(10) > slip.StorageDueDate)
            {
                PageDueDateTime = PageDueDateTime.AddYears(1);
                slip.StorageDueDate = PageDueDateTime;
            }
            else
            {
                // real Drop Date
                slip.StorageDueDate = System.DateTime.Now;
            }

            return PageDueDateTime;
        }

        /// <summary>
        /// Zeroes the price of every option on one item. The option list must not be null here,
        /// because unlike changeAllItemsZero there is no null check.
        /// </summary>
        private void makeZeroEveryOptions(SlipItem slipItem)
        {
            foreach (SlipItemOption itemOptions in slipItem.listSlipItemOptions)
            {
                itemOptions.Subtotal = 0;
                itemOptions.UnitPrice = 0;
            }
        }

        #endregion

        #region btnChangePrice_Click

        private void btnChangePrice_Click(object sender, RoutedEventArgs e)
        {
            // The history line is written before the selection check, so a click with no row
            // selected is still logged.
            GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => 000 : Change Price");

            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }

            try
            {
                int iRow = dgInvoice.SelectedIndex;
                SlipItem slipItem = new SlipItem();
                // Both branches give the same row for a valid index.
                if (dgInvoice.SelectedIndex == (slipItems.Count - 1))
                {
                    slipItem = slipItems.LastOrDefault();
                }
                else
                {
                    slipItem = slipItems[dgInvoice.SelectedIndex];
                }

                MainModule.Drop.dlgChangePriceR dlgPriceForm = new MainModule.Drop.dlgChangePriceR();
                // The dialog edits a deep copy. Cancelling leaves the row untouched, and on OK the
                // copy replaces the row in slipItems.
                dlgPriceForm.slipItem = CloneClass.DeepClone<SlipItem>(slipItem);

                dlgPriceForm.OriginalPrice = slipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                dlgPriceForm.TotalQty = slipItem.Quantity.ToString();
                dlgPriceForm.TotalQtyOnly = slipItem.Quantity;
                dlgPriceForm.Description = slipItem.ItemDescription;
                dlgPriceForm.ShowDialog();
                if (dlgPriceForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    //if AllItemsZero a customer did not choose a specific Item
                    if (dlgPriceForm.AllItemsZero)
                    {
                        // Returns before the recalculation and reselection below.
                        // changeAllItemsZero rebuilds the grid itself.
                        changeAllItemsZero();
                        return;
                    }


                    slipItem = dlgPriceForm.slipItem;
                    switch (dlgPriceForm.ChangePrice)
                    {
                        // No charge zeroes every money part and the option prices. The
                        // recalculation below then keeps FinalPrice at 0, because each part is not
                        // positive.
                        case "NC":
                            slipItem.ItemDescription = slipItem.ItemDescription + " - NO CHARGE";

                            slipItem.SubtotalButAL = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.Upcharge = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;

                            slipItem.FinalPrice = 0;

                            //need to make zero every option prices..
                            makeZeroEveryOptions(slipItem);
                            break;
                        // Price later zeroes the line like no charge does, marks the item as a
                        // future price and sets the slip's status code to 1.
                        case "PL":
                            slipItem.ItemDescription = slipItem.ItemDescription + " - PRICE LATER";
                            slipItem.SubtotalButAL = 0;
                            slipItem.SubtotalAL = 0;
                            slipItem.Upcharge = 0;
                            slipItem.Discount = 0;
                            slipItem.Tax = 0;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;
                            slipItem.IsFuturePrice = true;

                            //If one Item is future price, this slip's future price will be true
                            slip.InvoiceStatusCode = 1;

                            //need to make zero every option prices..
                            makeZeroEveryOptions(slipItem);
                            break;
                        default:
                            // Any other value is taken as the new non-alteration amount. Text that
                            // is not a number throws and ends in the catch below.
                            decimal dChangeprice = Convert.ToDecimal(dlgPriceForm.ChangePrice);
                            // The tags are removed only when something will be charged. A price of
                            // 0 with no alteration part keeps " - NO CHARGE" or " - PRICE LATER".
                            if (dChangeprice > 0 || slipItem.SubtotalAL > 0)
                            {
                                //set dicription - if it has
                                if (slipItem.ItemDescription.Contains("NO CHARGE")) { slipItem.ItemDescription = slipItem.ItemDescription.Replace(" - NO CHARGE", ""); }
                                if (slipItem.ItemDescription.Contains("PRICE LATER")) { slipItem.ItemDescription = slipItem.ItemDescription.Replace(" - PRICE LATER", ""); slipItem.IsFuturePrice = false; }
                            }

                            slipItem.SubtotalButAL = dChangeprice;
                            slipItem.Subtotal = slipItem.SubtotalButAL + slipItem.SubtotalAL;

                            // This uses the Discount, Tax and Env values from before the change.
                            // reCalculateDiscountTaxEnv below recomputes FinalPrice, but the
                            // per-code amounts keep the value set here.
                            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount + slipItem.Tax + slipItem.Env;
                            // For example, Subtotal 12.00 with quantity 3 gives 4.00. A quantity
                            // of 0 throws DivideByZeroException and is caught below.
                            slipItem.UnitPrice = slipItem.Subtotal / slipItem.Quantity;

                            // Combined codes such as "DA" fall to default, so their per-code
                            // amounts are not changed here.
                            switch (slipItem.ItemCode)
                            {
                                case "D":
                                    slipItem.DCAmount = slipItem.FinalPrice;
                                    break;
                                case "L":
                                    slipItem.LDAmount = slipItem.FinalPrice;
                                    break;
                                case "P":
                                    slipItem.POAmount = slipItem.FinalPrice;
                                    break;
                                case "O":
                                    slipItem.OTAmount = slipItem.FinalPrice;
                                    break;
                                default:
                                    break;
                            }

                            break;
                    }

                    slipItems[dgInvoice.SelectedIndex] = slipItem;
                }




                // This runs even when the dialog was cancelled, and then works on the unchanged
                // row.
                reCalculateDiscountTaxEnv(slipItem);
                reOrganizeInVoiceGrid();
                dgInvoice.SelectedIndex = iRow;
                dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.SelectedIndex));
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : btnChangePrice_Click() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets every money field of every item and option to 0. Discount, Tax and Env are zeroed
        /// directly, so no recalculation is needed before the grid is rebuilt.
        /// </summary>
        private void changeAllItemsZero()
        {
            try
            {
                // main slip ; slipItems
                foreach (SlipItem slipItem in slipItems)
                {
                    slipItem.UnitPrice = 0;
                    slipItem.Upcharge = 0;
                    slipItem.Subtotal = 0;
                    slipItem.SubtotalAL = 0;
                    slipItem.SubtotalButAL = 0;
                    slipItem.Tax = 0;
                    slipItem.ALAmount = 0;
                    slipItem.DCAmount = 0;
                    slipItem.Discount = 0;
                    slipItem.Env = 0;
                    slipItem.FinalPrice = 0;
                    slipItem.LDAmount = 0;
                    slipItem.OTAmount = 0;
                    slipItem.POAmount = 0;
                    slipItem.ShirtAmount = 0;
                    slipItem.WFAmount = 0;
                    slipItem.ZZAmount = 0;
                    
                    // An item with a null option list counts as having no options.
                    int options_MaxCount = slipItem.listSlipItemOptions == null ? 0 : slipItem.listSlipItemOptions.Count;
                    for (int iRow_2 = 0; iRow_2 < options_MaxCount; iRow_2++)
                    {
                        SlipItemOption slipItemOption = slipItem.listSlipItemOptions[iRow_2];
                        slipItemOption.Subtotal = 0;
                        slipItemOption.UnitPrice = 0;
                    }
                }
                reOrganizeInVoiceGrid();
            }
            catch (Exception ex)
            {
                // The error is shown but, unlike the other handlers, not written to the log file.
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion


        /// <summary>
        /// Splits the item into its alteration and non-alteration parts and works out discount, tax
        /// and environmental fee for each part at that part's rates. For example, SubtotalButAL
        /// 10.00 at a discount rate of 0.10 gives 1.00, tax at 0.08 on 9.00 gives 0.72, and env at
        /// 0.02 on 9.00 gives 0.18, so FinalPrice = 10.00 - 1.00 + 0.72 + 0.18 = 9.90.
        /// </summary>
        private void reCalculateDiscountTaxEnv(SlipItem slipItem)
        {
            // Both calls take the item code and run before any Page_ rate is read below.
            getDiscountRate2(slipItem.ItemCode);
            getTaxEnvRate2(slipItem.ItemCode);
            decimal discountedSubtotalButAL = 0;
            decimal discountedSubtotalAL = 0;
            decimal discountedTaxButAL = 0;
            decimal discountedTaxAL = 0;
            decimal discountedEnvButAL = 0;
            decimal discountedEnvAL = 0;


            // A part is charged only when it is positive. A part of zero or less gives 0 discount,
            // tax and fee.
            if (slipItem.SubtotalAL > 0)
            {
                discountedSubtotalAL = Math.Round((slipItem.SubtotalAL * Page_DiscountRateAL), 2);
            }
            if (slipItem.SubtotalButAL > 0)
            {
                discountedSubtotalButAL = Math.Round((slipItem.SubtotalButAL * Page_DiscountRateButAL), 2);
            }



            if (slipItem.SubtotalAL > 0)
            {
                // Tax and fee are worked out on the amount after discount, and each is rounded to
                // 2 places on its own.
                discountedTaxAL = Math.Round(((slipItem.SubtotalAL - discountedSubtotalAL) * Page_TaxRateAL), 2);
            }
            if (slipItem.SubtotalButAL > 0)
            {
                discountedTaxButAL = Math.Round(((slipItem.SubtotalButAL - discountedSubtotalButAL) * Page_TaxRateButAL), 2);
            }


            if (slipItem.SubtotalAL > 0)
            {
                discountedEnvAL = Math.Round(((slipItem.SubtotalAL - discountedSubtotalAL) * Page_EnvRateAL), 2);
            }
            if (slipItem.SubtotalButAL > 0)
            {
                discountedEnvButAL = Math.Round(((slipItem.SubtotalButAL - discountedSubtotalButAL) * Page_EnvRateButAL), 2);
            }





            slipItem.Discount = discountedSubtotalAL + discountedSubtotalButAL;
            slipItem.Tax = discountedTaxAL + discountedTaxButAL;
            slipItem.Env = discountedEnvAL + discountedEnvButAL;
            // FinalPrice uses the stored Subtotal, which the callers set to SubtotalAL +
            // SubtotalButAL before calling this.
            slipItem.FinalPrice = slipItem.Subtotal - slipItem.Discount + slipItem.Tax + slipItem.Env;
        }

        #region btnBFCancel_Click

        /// <summary>
        /// Closes the by-pound panel, clears its fields and items, and turns number-pad mode back
        /// to 0.
        /// </summary>
        private void btnBFCancel_Click(object sender, RoutedEventArgs e)
        {
            // The margin moves the panel far below the visible area as well as hiding it.
            grdWF.Margin = new Thickness(323, 1040, 0, -544);
            grdWF.Visibility = System.Windows.Visibility.Hidden;
            Page_NumberPadForWHAT = 0;
            btnP.IsEnabled = false;
            txtByPound.Text = "";
            txtByPoundPrice.Text = "";
            txtByPoundTotal.Text = "";
            byPoundItems.Clear();
            btnCancel.IsEnabled = true;

            // CAS scale - but version 1.0
            if (Options.ScalePortNo != "0" && Options.ScaleCompany.ToUpper() == "CAS" && serial.IsOpen == true)
            {
                serial.DiscardInBuffer();
                serial.DiscardOutBuffer();
                serial.Close();
            }
            // CAS scale - but version 2.0
            if (Options.ScalePortNo != "0" && Options.ScaleCompany.ToUpper() == "CAS2" && serial.IsOpen == true)
            {
                serial.DiscardInBuffer();
                serial.DiscardOutBuffer();
                serial.Close();
            }
        }
        #endregion
        #region BY POUND 

        private void btnGroup1_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region temporaryItems()

        /// <summary>
        /// After the temporary items are set up, the upcharge panel buttons are rearranged with
        /// argument 7.
        /// </summary>
        private void btnTempItem_Click(object sender, RoutedEventArgs e)
        {
            temporaryItems();
            reorganizeEveryUpchargePanelButtons(7);
        }


        /// <summary>
        /// Logs the click for the customer, then opens by-pound selection.
        /// </summary>
        private void btnWashFold_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.writeHistoryToFile(1000, customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + " : " + customer.LastName + ", " + customer.FirstName + " => 000 : Wash Fold");

            // The company name is compared after ToUpper, so case does not matter. For CAS, CAS2
            // or BRECKNELL on a configured port, btnGetLBS is disabled before SelectByPound runs.
            if (Options.ScalePortNo != "0" && Options.ScaleCompany.ToUpper() == "CAS")
            {
                btnGetLBS.IsEnabled = false;
            }
            if (Options.ScalePortNo != "0" && Options.ScaleCompany.ToUpper() == "CAS2")
            {
                btnGetLBS.IsEnabled = false;
            }
            if (Options.ScalePortNo != "0" && Options.ScaleCompany.ToUpper() == "BRECKNELL")
            {
                btnGetLBS.IsEnabled = false;
            }

            SelectByPound();
        }
        #endregion

        #region Sales()

        /// <summary>
        /// Leaves this screen for the sale items window through GlobalModules.JumpToWindow.
        /// </summary>
        private void Sales()
        {
            GlobalModules.JumpToWindow<Royal.SaleItemsFolder.SaleItemsMain>(this);
        }

        #endregion
    }

}
