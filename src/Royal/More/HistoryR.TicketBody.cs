/*
 * Turns a slip's items into the fixed-width body text of a printed ticket, and on the way totals
 * pieces and amounts per service (dry cleaning, laundry, shirts, alteration, pressing,
 * others/household, wash & fold). getBodyString first walks slipItems to tally the categories,
 * stamp each item's own category fields and count starch levels, then walks gridItems to lay out
 * the text lines. A second method works from slipItemsForReprint: it writes each item line itself
 * and reads the per-item category amounts instead of the subtotals. Both store the totals on slip
 * and share state with the rest of the control through the Page_ fields, the starch counters and
 * boDelivery. Any exception is logged and shown in a message box, and the text built so far is
 * returned.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Data;



using Microsoft.Reporting.WinForms;

using Twilio;
using MainModule.Model;
using System.Windows;
using MainModule.Common;

namespace MainModule.Royal.More
{
    /// <summary>
    /// Interaction logic for History.xaml
    /// </summary>
    public partial class HistoryR : UserControl
    {
        /// <summary>
        /// slipItem Amount Statement
        /// </summary>
        private String getBodyString()
        {
            // Returns the grid-based ticket body; the tallies, per-item fields and Page_ values it
            // sets are side effects that callers read afterwards.
            String strResult = "";
            // Page_ShirtBodyString is rebuilt from scratch on each call and only gets lines when
            // the slip has at least one shirt piece.
            Page_ShirtBodyString = "";


            int iRefresh = 0;

            int intCountSlip_DC = 0; //DRY CLEANING 
            int intCountSlip_LD = 0; //LAUNDRY
            int intCountSlip_AL = 0; //ALTERATION
            int intCountSlip_PO = 0; //PRESSING
            int intCountSlip_OT = 0; //HOUSEHOLD

            int intCountSlip_SH = 0; //LAUNDRY SHIRT     

            int intCountSlip_WF = 0; //Wash&Fold


            decimal intSumSubAmt_DC = 0.00M; //DRY CLEANING AMOUNT
            decimal intSumSubAmt_LD = 0.00M; //LAUNDRY AMOUNT
            decimal intSumSubAmt_AL = 0.00M; //ALTERATION AMOUNT
            decimal intSumSubAmt_PO = 0.00M; //PRESSING AMOUNT
            decimal intSumSubAmt_OT = 0.00M; //HOUSEHOLD AMOUNT

            decimal intSumSubAmt_SH = 0.00M; //LAUNDRY SHIRT AMOUNT    

            decimal intSumSubAmt_WF = 0.00M; //Wash&Fold 


            string strSubComment = "";
            // The starch counters, Page_boBox and the Page_ piece counts are fields, reset here so
            // a second call doesn't add onto the previous call's numbers. Page_WashFoldPcs is not
            // reset here; it is only assigned at the end.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            Page_boBox = false;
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
                // First pass: ItemCode picks the category, Pieces go to its count and the amount
                // to its sum, and the same values are written back onto the item's own fields
                // (DCPcs/DCAmount and so on). An unlisted code adds nothing but still has its
                // options scanned below.
                foreach (SlipItem mySlipItem in slipItems)
                {
                    switch (mySlipItem.ItemCode)
                    {
                        case "D": // DRY CLEANING PIECES 
                            intCountSlip_DC += mySlipItem.Pieces; //DRY CLEANING PIECES 

                            // Dry cleaning, laundry, pressing and others take SubtotalButAL,
                            // alteration takes SubtotalAL and wash & fold takes Subtotal; this
                            // lets a combined code below split one item's money between two
                            // categories.
                            intSumSubAmt_DC += mySlipItem.SubtotalButAL;

                            mySlipItem.DCPcs = mySlipItem.Pieces;
                            mySlipItem.DCAmount = mySlipItem.SubtotalButAL;
                            break;

                        case "W": // WASH & FOLD PIECES 
                            // Wash & fold counts one per slip item whatever its Pieces, so three W
                            // items give 3 even if one of them holds ten pieces.
                            iRefresh = intCountSlip_WF + 1; //WASH & FOLD PIECES 

                            intCountSlip_WF = iRefresh;

                            intSumSubAmt_WF += mySlipItem.Subtotal; //WASH & FOLD AMOUNT 

                            mySlipItem.WFPcs = 1;
                            mySlipItem.WFAmount = mySlipItem.Subtotal;
                            break;

                        case "L": //LAUNDRY PIECES 
                            intCountSlip_LD += mySlipItem.Pieces; //LAUNDRY PIECES 

                            intSumSubAmt_LD += mySlipItem.SubtotalButAL; //LAUNDRY AMOUNT 

                            mySlipItem.LDPcs = mySlipItem.Pieces;
                            mySlipItem.LDAmount = mySlipItem.SubtotalButAL;

                            // A laundry item also counts as a shirt when its description holds
                            // "Shirt" or "SHIRT"; other casings such as "shirt" don't match. Shirt
                            // totals are a subset of the laundry totals, not a separate category.
                            if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT"))
                            {
                                intCountSlip_SH += mySlipItem.Pieces; //LAUNDRY PIECES 
                                intSumSubAmt_SH += mySlipItem.SubtotalButAL; //LAUNDRY AMOUNT 
                                mySlipItem.ShirtPcs = mySlipItem.Pieces;
                                mySlipItem.ShirtAmount = mySlipItem.SubtotalButAL;
                            }

                            break;

                        case "A": // ALTERATION PIECES 
                            intCountSlip_AL += mySlipItem.Pieces; //ALTERATION PIECES 

                            intSumSubAmt_AL += mySlipItem.SubtotalAL; //ALTERATION AMOUNT 

                            mySlipItem.ALPcs = mySlipItem.Pieces;
                            mySlipItem.ALAmount = mySlipItem.SubtotalAL;
                            break;

                        case "P": // PRESS PIECES 
                            intCountSlip_PO += mySlipItem.Pieces; //PRESS PIECES 

                            intSumSubAmt_PO += mySlipItem.SubtotalButAL; //PRESS AMOUNT 

                            mySlipItem.POPcs = mySlipItem.Pieces;
                            mySlipItem.POAmount = mySlipItem.SubtotalButAL;
                            break;

                        case "O": //OTHERS PIECES 
                            intCountSlip_OT += mySlipItem.Pieces; //OTHER PIECES 

                            intSumSubAmt_OT += mySlipItem.SubtotalButAL; //OTHER AMOUNT 

                            mySlipItem.OTPcs = mySlipItem.Pieces;
                            mySlipItem.OTAmount = mySlipItem.SubtotalButAL;
                            break;

                        // Combined codes, in either letter order, add the item's pieces to both
                        // categories, so the category piece counts can sum to more than the slip's
                        // real pieces, while the money is split: SubtotalButAL to the main
                        // service, SubtotalAL to alteration.
                        case "DA":
                        case "AD":
                            intCountSlip_DC += mySlipItem.Pieces; //DRY CLEANING PIECES 
                            intCountSlip_AL += mySlipItem.Pieces; //ALTERATION PIECES 

                            intSumSubAmt_DC += mySlipItem.SubtotalButAL; //DRY CLEANING AMOUNT 
                            intSumSubAmt_AL += mySlipItem.SubtotalAL; //ALTERATION AMOUNT 

                            mySlipItem.DCPcs = mySlipItem.Pieces;
                            mySlipItem.DCAmount = mySlipItem.SubtotalButAL;
                            mySlipItem.ALPcs = mySlipItem.Pieces;
                            mySlipItem.ALAmount = mySlipItem.SubtotalAL;
                            break;

                        case "LA":
                        case "AL":
                            intCountSlip_LD += mySlipItem.Pieces; //LAUNDRY PIECES 
                            intCountSlip_AL += mySlipItem.Pieces; //ALTERATION PIECES 

                            // Shirt totals grow for combined laundry items too, but unlike plain L
                            // the item's own ShirtPcs and ShirtAmount are not written here.
                            if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT"))
                            {
                                intCountSlip_SH += mySlipItem.Pieces;
                                intSumSubAmt_SH += mySlipItem.SubtotalButAL;
                            }

                            intSumSubAmt_LD += mySlipItem.SubtotalButAL; //LAUNDRY AMOUNT 
                            intSumSubAmt_AL += mySlipItem.SubtotalAL; //ALTERATION AMOUNT 

                            mySlipItem.LDPcs = mySlipItem.Pieces;
                            mySlipItem.LDAmount = mySlipItem.SubtotalButAL;
                            mySlipItem.ALPcs = mySlipItem.Pieces;
                            mySlipItem.ALAmount = mySlipItem.SubtotalAL;
                            break;

                        case "PA":
                        case "AP":
                            intCountSlip_PO += mySlipItem.Pieces; //PRESS PIECES 
                            intCountSlip_AL += mySlipItem.Pieces; //ALTERATION PIECES 

                            intSumSubAmt_PO += mySlipItem.SubtotalButAL; //PRESS AMOUNT 
                            intSumSubAmt_AL += mySlipItem.SubtotalAL; //ALTERATION AMOUNT

                            mySlipItem.POPcs = mySlipItem.Pieces;
                            mySlipItem.POAmount = mySlipItem.SubtotalButAL;
                            mySlipItem.ALPcs = mySlipItem.Pieces;
                            mySlipItem.ALAmount = mySlipItem.SubtotalAL;
                            break;

                        case "OA":
                        case "AO":
                            intCountSlip_OT += mySlipItem.Pieces; //OTHER PIECES 
                            intCountSlip_AL += mySlipItem.Pieces; //ALTERATION PIECES 


                            intSumSubAmt_OT += mySlipItem.SubtotalButAL; //OTHER AMOUNT 
                            intSumSubAmt_AL += mySlipItem.SubtotalAL; //ALTERATION AMOUNT

                            mySlipItem.OTPcs = mySlipItem.Pieces;
                            mySlipItem.OTAmount = mySlipItem.SubtotalButAL;
                            mySlipItem.ALPcs = mySlipItem.Pieces;
                            mySlipItem.ALAmount = mySlipItem.SubtotalAL;
                            break;
                    }

                    // Options are joined into one space-separated string so delivery, starch and
                    // box can be detected; this string is not part of the returned text.
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        string strSlipItemOptions = "";

                        foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                        {
                            // Comments other than the PrintPrice/NoPrintPrice markers are appended
                            // to the option's Description in place, so the change stays on the
                            // option object, and calling again on the same options appends the
                            // comment a second time.
                            if (mySlipItemOption.Comment != "" && mySlipItemOption.Comment != "PrintPrice" && mySlipItemOption.Comment != "NoPrintPrice")
                            {
                                mySlipItemOption.Description += mySlipItemOption.Comment;
                                strSlipItemOptions += " " + mySlipItemOption.Description;
                            }
                            else
                            {
                                strSlipItemOptions += " " + mySlipItemOption.Description;
                            }
                            // Any option mentioning pickup/delivery sets boDelivery; nothing in
                            // this method sets it back to false.
                            if (mySlipItemOption.Description.ToUpper().Contains("PICKUP/DEL") ||
                                mySlipItemOption.Description.ToUpper().Contains("PICK/DEL") ||
                                mySlipItemOption.Description.ToUpper().Contains("DELIVERY"))
                            {
                                boDelivery = true;
                            }
                        }

                        strSlipItemOptions = strSlipItemOptions.TrimStart();

                        // Starch is counted per item by Quantity, not Pieces. The first test is
                        // case-sensitive ("Starch" or "STARCH"), and text with starch but no
                        // recognised level counts toward no level.
                        if (strSlipItemOptions.Contains("Starch") || strSlipItemOptions.Contains("STARCH"))
                        {
                            if (strSlipItemOptions.ToUpper().Contains("NO STARCH"))
                            {
                                strSubComment = "NO STARCH";
                                intNoStarch += mySlipItem.Quantity;
                            }
                            else if (strSlipItemOptions.ToUpper().Contains("LIGHT STARCH"))
                            {
                                strSubComment = "LGT STARCH";
                                intLgtStarch += mySlipItem.Quantity;
                            }
                            else if (strSlipItemOptions.ToUpper().Contains("MEDIUM STARCH"))
                            {
                                strSubComment = "MED STARCH";
                                intMedStarch += mySlipItem.Quantity;
                            }
                            else if (Regex.IsMatch(strSlipItemOptions.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                            {
                                // Extra heavy is tested before plain heavy because "EXTRA HEAVY
                                // STARCH" also contains "HEAVY STARCH"; in the other order every
                                // extra-heavy item would be counted as heavy.
                                strSubComment = "EXT HVY STARCH";
                                intExtHvyStarch += mySlipItem.Quantity;
                            }
                            else if (strSlipItemOptions.ToUpper().Contains("HEAVY STARCH"))
                            {
                                strSubComment = "HVY STARCH";
                                intHvyStarch += mySlipItem.Quantity;
                            }

                            // The box flag is only looked for on items that have a starch option;
                            // a box on an item without starch leaves Page_boBox unchanged.
                            if (strSlipItemOptions.Contains("Box") || strSlipItemOptions.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strSubComment += " - BOX";
                            }
                        }
                    }
                }


                // Second pass builds the returned text from gridItems; a null entry contributes an
                // empty string and is skipped by the shirt check.
                foreach (GridItem myGridItem in gridItems)
                {
                    string strItem = "";

                    if (myGridItem != null)
                    {
                        strItem = myGridItem.Kinds;
                        // The code-and-quantity column is four characters for a one- or two-letter
                        // Kinds: "D" with Quantity 2 gives "D  2", "DA" gives "DA 2". Two spaces
                        // follow, so the description starts at column 6.
                        if (strItem.Length == 1)
                        {
                            strItem += myGridItem.Quantity.ToString().PadLeft(3);
                        }
                        else
                        {
                            strItem += myGridItem.Quantity.ToString().PadLeft(2);
                        }
                        strItem += "  ";

                        // Each Replace is one left-to-right pass over non-overlapping matches:
                        // "a\n\n\nb" becomes "a\n\nb" after the "\n\n" pass, and the last pattern
                        // then finds nothing.
                        myGridItem.Description = myGridItem.Description.Replace("\n \n", "\n");
                        myGridItem.Description = myGridItem.Description.Replace("\n\n \n", "\n");
                        myGridItem.Description = myGridItem.Description.Replace("\n\n", "\n");
                        myGridItem.Description = myGridItem.Description.Replace("\n\n\n", "\n");

                        // Description, Price and NoPriceOption are parallel lists split on
                        // newlines. NoPriceOption is read at every description index, so if it has
                        // fewer lines the index throws and the catch below ends the method.
                        string[] arDescription = myGridItem.Description.Split('\n');
                        string[] arPrice = myGridItem.Price.Split('\n');
                        string[] arNoPriceOption = myGridItem.NoPriceOption.Split('\n');

                        Int32 descCount = arDescription.Count();
                        Int32 priceCount = arPrice.Count();

                        // A line flagged "True" has its price folded into the first line's price,
                        // parsed after dropping the leading "$": prices "$5.00" and "$1.50" with
                        // flags False/True make the first price "$6.50", and the second line then
                        // prints no price.
                        for (int i = 0; i < descCount; i++)
                        {
                            if (arNoPriceOption[i] == "True")
                            {
                                decimal dcMainPrice = Convert.ToDecimal(arPrice[0].Trim().Substring(1)) + Convert.ToDecimal(arPrice[i].Trim().Substring(1));
                                arPrice[0] = "$" + dcMainPrice.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }

                        for (int i = 0; i < descCount; i++)
                        {
                            if (i == 0)
                            {
                                strItem += arDescription[i].PadRight(32);
                            }
                            else
                            {
                                strItem += "    " + arDescription[i].PadRight(34);
                            }

                            // Flagged lines, "$0.00" lines and lines past the last price end with
                            // a bare newline, so only the description is printed.
                            if (i < priceCount)
                            {
                                if (arNoPriceOption[i] == "True")
                                {
                                    strItem += "\n";
                                }
                                else if (arPrice[i].Trim() == "$0.00")
                                {
                                    strItem += "\n";
                                }
                                else
                                {
                                    strItem += arPrice[i].PadLeft(10) + "\n";
                                }
                            }
                            else
                            {
                                strItem += "\n";
                            }
                        }
                    }
                    strResult += strItem;

                    //for Shirt bundle tag
                    if (intCountSlip_SH > 0)
                    {
                        // The shirt count is final here because the first pass is done. Any Kinds
                        // containing "L", LA and AL included, qualifies; the text up to its first
                        // "$" is copied, which leaves out the first price and every later line.
                        // With no "$" at all the whole text is kept and an extra newline follows
                        // it.
                        if (myGridItem != null && myGridItem.Kinds.Contains("L"))
                        {
                            string[] arItems = strItem.Split('$');
                            Page_ShirtBodyString += arItems[0] + "\n";
                        }
                    }

                }

                // Totals reach slip only when both passes finish; after an exception slip keeps
                // its earlier totals while the Page_ counts reset above stay zero.
                slip.DCPcs = intCountSlip_DC;
                slip.LDPcs = intCountSlip_LD;
                slip.ALPcs = intCountSlip_AL;
                slip.POPcs = intCountSlip_PO;
                slip.OTPcs = intCountSlip_OT;
                slip.ShirtPcs = intCountSlip_SH;
                slip.WFPcs = intCountSlip_WF;

                slip.DCAmt = intSumSubAmt_DC;
                slip.LDAmt = intSumSubAmt_LD;
                slip.POAmt = intSumSubAmt_PO;
                slip.ALAmt = intSumSubAmt_AL;
                slip.OTAmt = intSumSubAmt_OT;
                slip.ShirtAmt = intSumSubAmt_SH;
                slip.WFAmt = intSumSubAmt_WF;


                Page_DryCleaningPcs = intCountSlip_DC;
                Page_LaundryPcs = intCountSlip_LD;
                Page_ShirtPcs = intCountSlip_SH;
                Page_PressPcs = intCountSlip_PO;
                Page_AlterationPcs = intCountSlip_AL;
                // Page_HHPcs and Page_HouseHoldPcs both receive the same others/household count.
                Page_HHPcs = intCountSlip_OT;
                Page_HouseHoldPcs = intCountSlip_OT;
                Page_WashFoldPcs = intCountSlip_WF;


                // Household pieces are also added into the dry-cleaning page count: 4 D pieces and
                // 2 O pieces give 6, while Page_HHPcs stays 2.
                Page_DryCleaningPcs += Page_HHPcs;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // Errors are logged and shown but not rethrown, so the caller receives whatever
                // text was built before the failure, possibly empty.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return strResult;
        }


        private String getBodyString_2015_12_23()
        {
            // Builds the body from slipItemsForReprint: one line per item formatted here, followed
            // by that item's options, with starch and box moved onto the item line.
            String strResult = "";

            int intCountSlip_DC = 0; //DRY CLEANING 
            int intCountSlip_LD = 0; //LAUNDRY
            int intCountSlip_AL = 0; //ALTERATION
            int intCountSlip_PO = 0; //PRESSING
            int intCountSlip_OT = 0; //HOUSEHOLD
            int intCountSlip_SH = 0; //LAUNDRY SHIRT      

            decimal intSumSubAmt_DC = 0.00M; //DRY CLEANING AMOUNT
            decimal intSumSubAmt_LD = 0.00M; //LAUNDRY AMOUNT
            decimal intSumSubAmt_AL = 0.00M; //ALTERATION AMOUNT
            decimal intSumSubAmt_PO = 0.00M; //PRESSING AMOUNT
            decimal intSumSubAmt_OT = 0.00M; //HOUSEHOLD AMOUNT
            decimal intSumSubAmt_SH = 0.00M; //LAUNDRY SHIRT AMOUNT   

            // Only Page_boBox is reset here; the laundry and shirt page counters below are only
            // added to.
            Page_boBox = false;

            int intCountSlip_WF = 0; //Wash&Fold
            decimal intSumSubAmt_WF = 0.00M; //Wash&Fold

            try
            {
                foreach (SlipItem mySlipItem in slipItemsForReprint)
                {
                    string strSubItem = "";
                    // Counts option lines started for the item; while it is 1 the alteration price
                    // can still be placed on the first option line.
                    int intSubItemOptionIndex = 1;

                    // Item line: group code, quantity padded to 2, two spaces, description padded
                    // to 33, and the SubtotalButAL price right-aligned in 10. With a one-character
                    // group code the price field spans columns 38 to 48, the same as the
                    // alteration price on option lines.
                    strSubItem = getCurrentGroupCode(mySlipItem.GroupID);
                    strSubItem += mySlipItem.Quantity.ToString().PadLeft(2);
                    strSubItem += "  ";
                    strSubItem += mySlipItem.ItemDescription.PadRight(33);
                    strSubItem += ("$" + mySlipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                    strSubItem += "\n";

                    // Pieces are UnitPieces times Quantity (2 and 3 give 6), and amounts come from
                    // the category fields stored on each item, the same fields the first method
                    // fills on slipItems, not from the subtotals.
                    switch (mySlipItem.ItemCode)
                    {
                        case "D": // DRY CLEANING PIECES 
                            intCountSlip_DC += (mySlipItem.UnitPieces * mySlipItem.Quantity); //DRY CLEANING PIECES 
                            intSumSubAmt_DC += mySlipItem.DCAmount; //DRY CLEANING AMOUNT 
                            break;

                        case "L": //LAUNDRY PIECES 
                            intCountSlip_LD += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 

                            intSumSubAmt_LD += mySlipItem.LDAmount; //LAUNDRY AMOUNT 

                            // Page_intLaundryPcs and Page_intShirtPcs are not reset in this
                            // method, so they add onto whatever they held on entry.
                            Page_intLaundryPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 

                            // Shirt matching here is case-sensitive on "Shirt" only; "SHIRT"
                            // doesn't count, unlike the first method.
                            if (mySlipItem.ItemDescription.Contains("Shirt"))
                            {
                                intCountSlip_SH += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 

                                intSumSubAmt_SH += mySlipItem.ShirtAmount; //LAUNDRY AMOUNT 

                                Page_intShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 
                            }
                            break;

                        case "A": // ALTERATION PIECES 
                            intCountSlip_AL += (mySlipItem.UnitPieces * mySlipItem.Quantity); //ALTERATION PIECES 

                            intSumSubAmt_AL += mySlipItem.ALAmount; //ALTERATION AMOUNT 
                            break;

                        case "P": // PRESS PIECES 
                            intCountSlip_PO += (mySlipItem.UnitPieces * mySlipItem.Quantity); //PRESS PIECES 

                            intSumSubAmt_PO += mySlipItem.POAmount; //PRESS AMOUNT 
                            break;

                        case "O": //OTHERS PIECES 
                            intCountSlip_OT += (mySlipItem.UnitPieces * mySlipItem.Quantity); //OTHER PIECES 

                            intSumSubAmt_OT += mySlipItem.OTAmount; //OTHER AMOUNT 
                            break;

                        // Wash & fold counts one per item, as in the first method.
                        case "W":
                            intCountSlip_WF += 1;
                            intSumSubAmt_WF += mySlipItem.WFAmount;
                            break;

                        case "DA":
                        case "AD":
                            intCountSlip_DC += (mySlipItem.UnitPieces * mySlipItem.Quantity); //DRY CLEANING PIECES 
                            intCountSlip_AL += (mySlipItem.UnitPieces * mySlipItem.Quantity); //ALTERATION PIECES 

                            intSumSubAmt_DC += mySlipItem.DCAmount; //DRY CLEANING AMOUNT 
                            intSumSubAmt_AL += mySlipItem.ALAmount; //ALTERATION AMOUNT 
                            break;

                        case "LA":
                        case "AL":
                            intCountSlip_LD += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 
                            intCountSlip_AL += (mySlipItem.UnitPieces * mySlipItem.Quantity); //ALTERATION PIECES 

                            Page_intLaundryPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 

                            if (mySlipItem.ItemDescription.Contains("Shirt"))
                            {
                                intCountSlip_SH += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 

                                intSumSubAmt_SH += mySlipItem.ShirtAmount; //LAUNDRY AMOUNT 

                                Page_intShirtPcs += (mySlipItem.UnitPieces * mySlipItem.Quantity); //LAUNDRY PIECES 
                            }

                            intSumSubAmt_LD += mySlipItem.LDAmount; //LAUNDRY AMOUNT 
                            intSumSubAmt_AL += mySlipItem.ALAmount; //ALTERATION AMOUNT   
                            break;

                        case "PA":
                        case "AP":
                            intCountSlip_PO += (mySlipItem.UnitPieces * mySlipItem.Quantity); //PRESS PIECES 
                            intCountSlip_AL += (mySlipItem.UnitPieces * mySlipItem.Quantity); //ALTERATION PIECES 

                            intSumSubAmt_PO += mySlipItem.POAmount; //PRESS AMOUNT 
                            intSumSubAmt_AL += mySlipItem.ALAmount; //ALTERATION AMOUNT
                            break;

                        case "OA":
                        case "AO":
                            intCountSlip_OT += (mySlipItem.UnitPieces * mySlipItem.Quantity); //OTHER PIECES 
                            intCountSlip_AL += (mySlipItem.UnitPieces * mySlipItem.Quantity); //ALTERATION PIECES 

                            intSumSubAmt_OT += mySlipItem.OTAmount; //OTHER AMOUNT 
                            intSumSubAmt_AL += mySlipItem.ALAmount; //ALTERATION AMOUNT
                            break;
                    }

                    // Options become text, each as quantity and description, joined with ", " and
                    // wrapped at 33-character steps, with the alteration price placed once on the
                    // first option line of alteration items.
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        int intIndex = 0;
                        string strSlipItemOptions = "";

                        foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                        {
                            // Any non-empty comment, the PrintPrice/NoPrintPrice markers included,
                            // is appended to the option's Description in place.
                            if (mySlipItemOption.Comment != "")
                            {
                                mySlipItemOption.Description += mySlipItemOption.Comment;
                            }

                            // A wrap is decided by how many whole 33-character blocks the last
                            // line fills before and after adding the option: a 30-character line
                            // is 0 blocks, adding ", 1Light Starch" makes 45, which is 1 block, so
                            // the option starts a new line.
                            string strTemp = strSlipItemOptions.Split('\n').LastOrDefault();

                            int iLineCount = strTemp.Length / 33;
                            int iLineCountForNew = (strTemp + ", " + mySlipItemOption.Quantity.ToString() + mySlipItemOption.Description).Length / 33;

                            // The first option opens the text with five spaces. For a lone option
                            // on a code that begins with "A" (so "AD" but not "DA") the alteration
                            // price is padded to column 38 and right-aligned in 10; a
                            // future-priced option prints "A: LATER" and sets InvoiceStatusCode to
                            // 2.
                            if (intIndex == 0)
                            {
                                strSlipItemOptions = "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                if (mySlipItem.listSlipItemOptions.Count == 1) if (mySlipItem.ItemCode.Substring(0, 1) == "A")
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                            }
                            else
                            {
                                // On a wrap, while the first line is still open and the code
                                // contains an A, the alteration price goes at the end of that line
                                // before the break, as "A: LATER" with InvoiceStatusCode 2 if any
                                // option of the item is future-priced. Each wrap raises
                                // intSubItemOptionIndex, so later wraps only add a line break.
                                if (iLineCountForNew > iLineCount)
                                {
                                    if (intSubItemOptionIndex == 1 && mySlipItem.ItemCode.Contains('A'))
                                    {
                                        if (mySlipItemOption.isFuturePrice)
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: LATER").PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                        else
                                        {
                                            if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: LATER").PadLeft(10) + System.Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        strSlipItemOptions += System.Environment.NewLine;
                                    }
                                    strSlipItemOptions += "     " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description;
                                    intSubItemOptionIndex++;
                                }
                                else if (intSubItemOptionIndex == 1 && (mySlipItem.listSlipItemOptions.Count - 1) == intIndex)
                                {
                                    // Without a wrap, the last option of a single-line list closes
                                    // the line and gets the alteration price; if the line is
                                    // already past 38 characters PadRight adds nothing and the
                                    // price directly follows the text.
                                    strSlipItemOptions += (", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description);
                                    if (mySlipItem.ItemCode.Contains('A'))
                                    {
                                        if (mySlipItem.listSlipItemOptions.Where(option => option.isFuturePrice).Count() > 0)
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: LATER").PadLeft(10);
                                            slip.InvoiceStatusCode = 2;
                                        }
                                        else
                                        {
                                            strSlipItemOptions = strSlipItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other option is appended to the current line after a
                                    // comma.
                                    strSlipItemOptions += (", " + mySlipItemOption.Quantity.ToString() + " " + mySlipItemOption.Description);
                                }
                            }
                            intIndex++;
                        }

                        // When the options contain "Starch" (case-sensitive), the starch phrase is
                        // cut from them and added to the item line as " / LGT STARCH" and the
                        // like, and the remaining options follow the item line.
                        if (strSlipItemOptions.Contains("Starch"))
                        {
                            // Splitting at "$" expects the price to be the only "$" on the item
                            // line; intLengthStrSubItem keeps the width in front of it so the
                            // price can be put back in the same column.
                            string[] arSubItem = strSubItem.Split('$');
                            int intLengthStrSubItem = arSubItem[0].Length;
                            arSubItem[0] = arSubItem[0].TrimEnd();
                            arSubItem[1] = arSubItem[1];

                            string[] arSlipItemOption = strSlipItemOptions.Split(',');

                            string subComment = "";

                            // The starch phrase is cut out of the option text and moved onto the
                            // item line as a sub-comment. The loop steps back over at most 10
                            // characters before "Starch" to find the start of the phrase two
                            // spaces back, or three spaces and five more characters back for a
                            // two-word level ("Ext Heavy", "Extra Heavy"). The 6 used below is the
                            // length of "Starch".
                            int itemLength = strSlipItemOptions.IndexOf("Starch");
                            // If no space is found in the range, iTempLength stays 0 and the cut
                            // starts at the beginning of the text.
                            int iTempLength = 0;
                            int iFoundCount = 0;
                            int iStarchSpaces = Regex.IsMatch(strSlipItemOptions.Substring(0, itemLength).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                            for (int i = itemLength - 2; i > itemLength - 2 - 5 * iStarchSpaces; i--)
                            {
                                if (strSlipItemOptions[i] == ' ')
                                {
                                    iTempLength = i;

                                    iFoundCount++;
                                    if (iFoundCount == iStarchSpaces) break;
                                }
                            }

                            // Example: "     1 Light Starch" has "Starch" at 13; the loop finds
                            // spaces at 6 and 4, so subComment is " 1 Light Starch" and the
                            // options keep only four spaces, which later trim to nothing.
                            subComment = strSlipItemOptions.Substring(iTempLength, itemLength - iTempLength + 6);
                            strSlipItemOptions = strSlipItemOptions.Substring(0, iTempLength) + strSlipItemOptions.Substring(itemLength + 6);
                            strSlipItemOptions = strSlipItemOptions.TrimStart();
                            strSlipItemOptions = strSlipItemOptions.TrimEnd();
                            // Remaining options are right-aligned to 44 columns; with the four
                            // spaces added before them later they end at column 48, the right edge
                            // of the price column.
                            strSlipItemOptions = strSlipItemOptions.PadLeft(44);

                            // Digits are removed before the level is picked, so the quantity is
                            // not the first word: " 1 Light Starch" becomes "Light Starch", first
                            // word "Light", giving "LGT STARCH". A first word matching no case
                            // leaves the phrase as found.
                            subComment = Regex.Replace(subComment, @"[0-9]", "");
                            subComment = subComment.TrimStart();
                            string[] arSubComment = subComment.Split(' ');
                            switch (arSubComment[0])
                            {
                                case "No":
                                    subComment = "NO STARCH";
                                    break;
                                case "Light":
                                    subComment = "LGT STARCH";
                                    break;
                                case "Medium":
                                    subComment = "MED STARCH";
                                    break;
                                case "Heavy":
                                    subComment = "HVY STARCH";
                                    break;
                                case "Extra":
                                case "Ext":
                                    subComment = "EXT HVY STARCH";
                                    break;
                            }

                            // A box option is removed from the remaining text and noted on the
                            // item line instead. The cut takes the three letters plus the two
                            // characters before them, which in the quantity-description form are a
                            // one-digit quantity and its space.
                            if (strSlipItemOptions.Contains("Box") || strSlipItemOptions.Contains("BOX"))
                            {
                                Page_boBox = true;
                                subComment += " - BOX";
                                int boxLength = 0;
                                if (strSlipItemOptions.Contains("Box"))
                                {
                                    boxLength = strSlipItemOptions.IndexOf("Box");
                                }
                                else if (strSlipItemOptions.Contains("BOX"))
                                {
                                    boxLength = strSlipItemOptions.IndexOf("BOX");
                                }

                                if (boxLength > 2)
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(0, boxLength - 2) + strSlipItemOptions.Substring(boxLength + 3);
                                }
                                else if (strSlipItemOptions.Length >= 4 && boxLength == 1)
                                {
                                    strSlipItemOptions = strSlipItemOptions.Substring(4);
                                }

                                // A line break within the first three characters is dropped
                                // together with what precedes it, then the text gets a single
                                // leading space, which replaces the 44-column alignment made
                                // above.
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
                                ;
                                strSlipItemOptions = " " + strSlipItemOptions.TrimStart();

                            }

                            // The trimmed item text gets " / " and the starch note and is padded
                            // back to the old width; if the note makes it longer, PadRight adds
                            // nothing and the price moves right. arSubItem[1] still ends with the
                            // newline, so the options start on the next line.
                            strSubItem = arSubItem[0] + " / " + subComment;
                            strSubItem = strSubItem.PadRight(intLengthStrSubItem);
                            strSubItem += ("$" + arSubItem[1]);

                            // A remainder that was only padding trims to empty and adds no option
                            // text.
                            strSlipItemOptions = strSlipItemOptions.TrimEnd();
                            if (strSlipItemOptions != "")
                            {
                                strSubItem += ("    " + strSlipItemOptions);
                            }
                        }
                        else
                        {
                            // Without starch the options text follows the item line's newline
                            // unchanged.
                            strSubItem += strSlipItemOptions;
                        }
                        strSlipItemOptions = strSlipItemOptions.TrimEnd();
                        // A closing newline is only added when there is option text, because the
                        // item line already ends with one.
                        if (strSlipItemOptions != "")
                        {
                            strSubItem += "\n";
                        }
                    }

                    strResult += strSubItem;
                }

                // As in the first method, totals reach slip only after every item was processed;
                // apart from laundry, shirt and box, no Page_ values are set here.
                slip.DCPcs = intCountSlip_DC;
                slip.LDPcs = intCountSlip_LD;
                slip.ALPcs = intCountSlip_AL;
                slip.POPcs = intCountSlip_PO;
                slip.OTPcs = intCountSlip_OT;
                slip.ShirtPcs = intCountSlip_SH;
                slip.WFPcs = intCountSlip_WF;

                slip.DCAmt = intSumSubAmt_DC;
                slip.LDAmt = intSumSubAmt_LD;
                slip.POAmt = intSumSubAmt_PO;
                slip.ALAmt = intSumSubAmt_AL;
                slip.OTAmt = intSumSubAmt_OT;
                slip.ShirtAmt = intSumSubAmt_SH;
                slip.WFAmt = intSumSubAmt_WF;

            }
            catch (Exception ex)
            {
                // Same handling as the first method: the error is logged and shown, not rethrown,
                // and the partial text is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return strResult;
        }
    }
}
