/*
 * Builds the shirt section of a drop-off slip's printed text and copies totals onto the slip
 * object, sharing the fields slip, slipItems and Page_boBox. The string builder walks slipItems
 * and keeps only shirt items. For each one it writes a header line, then option lines wrapped near
 * 33 characters, with the alteration subtotal or "LATER" right-aligned once per item. A starch
 * choice is folded into the header. Pieces and amounts are tallied per service code into slip
 * fields. The second method reads subtotal, discount, tax, pieces and total from on-screen labels
 * into slip, derives Balance, and in edit mode spreads the prepaid amount over the items.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices.ComTypes;
using System.Speech.Synthesis;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using System.ServiceProcess;
using Microsoft.Win32;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using AuthorizeNet.Api.Controllers.Bases;
using Microsoft.Reporting.WinForms;
using MainModule.Common;
using MainModule.Model;
using POSLink;

namespace MainModule.Drop {
    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOff2 : UserControl
    {                
        /// <summary>
        /// Returns the concatenated shirt lines and, as side effects, writes the per-service piece
        /// and amount totals to slip and sets Page_boBox and sometimes slip.InvoiceStatusCode. On
        /// an exception it logs, shows a message box and returns whatever text was built up to that
        /// point.
        /// </summary>
        private string getShirtBodyString_0617_2015()
        {
            string sShirtBodyString = "";
            // Running totals per service. The Pcs counters add UnitPieces × Quantity for each line
            // (for example 2 shirts of 1 piece each add 2), and the Amt counters add that
            // service's amount from the item.
            int shirtPcsDC = 0;
            int shirtPcsLD = 0;
            int shirtPcsAL = 0;
            int shirtPcsPO = 0;
            int shirtPcsOT = 0;
            int shirtPcsCS = 0;
            decimal shirtAmtDC = 0;
            decimal shirtAmtLD = 0;
            decimal shirtAmtPO = 0;
            decimal shirtAmtAL = 0;
            decimal shirtAmtOT = 0;
            decimal shirtAmtCS = 0;

            // Reset before scanning, so Page_boBox ends true only if this pass finds a boxed
            // shirt.
            Page_boBox = false;
            try {
                // Items that are not shirts add nothing to the text or to the totals computed
                // here.
                foreach (SlipItem slipItem2 in slipItems)
                {
                    if (slipItem2.ItemCode.Contains("L"))
                    {
                        // The test is case-sensitive, so a description with only lowercase "shirt"
                        // is skipped.
                        if (slipItem2.ItemDescription.Contains("Shirt") || slipItem2.ItemDescription.Contains("SHIRT") ||
                            slipItem2.ItemDescription.Contains("Shirts") || slipItem2.ItemDescription.Contains("Shirts"))
                        {
                            // PrintFlag stays 1 until the option text first wraps. The alteration
                            // amount is printed at most once per item, gated by this flag.
                            string shirtBody = "";
                            int PrintFlag = 1;
                            shirtBody = getCurrentGroupCode(slipItem2.GroupID);
                            // Quantity is right-aligned in two columns, and a quantity of 100 or
                            // more widens the line.
                            shirtBody += slipItem2.Quantity.ToString().PadLeft(2);
                            shirtBody += "  ";
                            shirtBody += slipItem2.ItemDescription.PadRight(33);
                            // The header's trailing spaces and line break are relied on later: the
                            // starch branch splits on "\n" and uses the header's length for
                            // padding.
                            shirtBody += "           \n";
                            // Each code adds to one or two service buckets. Combined codes such as
                            // "AL" count the same pieces under both laundry and alteration, so
                            // bucket totals can exceed the real piece count.
                            switch (slipItem2.ItemCode) {
                                case "D": shirtPcsDC += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtDC += slipItem2.DCAmount; break;
                                case "L":
                                    shirtPcsLD += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtLD += slipItem2.LDAmount;
                                    // Shirt pieces and ShirtAmount are counted only when the
                                    // description contains "SHIRT" in any case.
                                    if (slipItem2.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        shirtPcsCS += slipItem2.UnitPieces * slipItem2.Quantity;
                                        shirtAmtCS += slipItem2.ShirtAmount;
                                        // Any boxed shirt line marks the page as boxed.
                                        if (slipItem2.ItemDescription.ToUpper().Contains("BOX"))
                                        { Page_boBox = true; }
                                    }
                                    break;
                                case "A":
                                    shirtPcsAL += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtAL += slipItem2.ALAmount;
                                    break;
                                case "P": shirtPcsPO += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtPO += slipItem2.POAmount; break;
                                case "O": shirtPcsOT += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtOT += slipItem2.OTAmount; break;
                                case "AD":
                                    shirtPcsDC += slipItem2.UnitPieces * slipItem2.Quantity; shirtPcsAL += slipItem2.UnitPieces * slipItem2.Quantity;
                                    shirtAmtDC += slipItem2.DCAmount; shirtAmtAL += slipItem2.ALAmount;
                                    break;
                                case "AL":
                                    shirtPcsLD += slipItem2.UnitPieces * slipItem2.Quantity; shirtPcsAL += slipItem2.UnitPieces * slipItem2.Quantity;
                                    if (slipItem2.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        shirtPcsCS += slipItem2.UnitPieces * slipItem2.Quantity; shirtAmtCS += slipItem2.ShirtAmount;
                                        if (slipItem2.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }
                                    shirtAmtLD += slipItem2.LDAmount; shirtAmtAL += slipItem2.ALAmount;
                                    break;
                                case "AP":
                                    shirtPcsPO += slipItem2.UnitPieces * slipItem2.Quantity; shirtPcsAL += slipItem2.UnitPieces * slipItem2.Quantity;
                                    shirtAmtPO += slipItem2.POAmount; shirtAmtAL += slipItem2.ALAmount;
                                    break;
                                case "AO":
                                    shirtPcsOT += slipItem2.UnitPieces * slipItem2.Quantity; shirtPcsAL += slipItem2.UnitPieces * slipItem2.Quantity;
                                    shirtAmtOT += slipItem2.OTAmount; shirtAmtAL += slipItem2.ALAmount;
                                    break;
                                default: break; //etc : no counting and no summing
                            }

                            // Items without an option list print only their header line.
                            if(slipItem2.listSlipItemOptions != null ){ //NOT NULL
                                int optionIndex = 0;
                                string tItemDetails = "";
                                // Options are laid out in list order. Each is joined with ", " on
                                // the current line until the line would pass a 33-character
                                // boundary, and then it starts a new indented line.
                                foreach (SlipItemOption slipItem3 in slipItem2.listSlipItemOptions){    
                                    // The comment is appended to the option's own Description with
                                    // no separator. That option object is the one in the item's
                                    // list, so the change remains after this method.
                                    if (slipItem3.Comment != ""){
                                        slipItem3.Description = slipItem3.Description+slipItem3.Comment;
                                    }

                                    // Wrapping is judged on the last line only. Example: a
                                    // 30-character last line plus ", 1Hanger" gives 39, and 39/33
                                    // = 1 is more than 30/33 = 0, so the next option wraps.
                                    string lastString = tItemDetails.Split('\n').LastOrDefault();
                                    int stringCount = lastString.Length / 33;
                                    int attachedStringCount = (lastString + ", "+slipItem3.Quantity.ToString()+slipItem3.Description).Length / 33;

                                    // The first option opens the detail block, indented by five
                                    // spaces.
                                    if (optionIndex == 0){
                                        tItemDetails = "     " + slipItem3.Quantity.ToString() + " " + slipItem3.Description;
                                        // ItemCode is non-empty here because it contains "L". A
                                        // single option on an alteration item gets the amount
                                        // column right away: the text is padded to 38 and a
                                        // 10-wide amount is added.
                                        if (slipItem2.listSlipItemOptions.Count == 1 && slipItem2.ItemCode.Substring(0, 1) == "A"){  //if Only one Alteration
                                            if (slipItem3.isFuturePrice){
                                                tItemDetails = tItemDetails.PadRight(38) + "A: LATER".PadLeft(10);                                                
                                                // Status code 2 is set whenever "LATER" is printed
                                                // in place of an amount.
                                                slip.InvoiceStatusCode = 2;
                                            }else{
                                                tItemDetails = tItemDetails.PadRight(38) + ("A: $" + slipItem2.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }else if (attachedStringCount > stringCount){
                                        // On the first wrap of an alteration item, the current
                                        // line is finished with the amount column before the
                                        // break. Later wraps just break the line.
                                        if (PrintFlag == 1 && slipItem2.ItemCode.Contains('A'))  {  //print only Alteration Amount - once
                                            if (slipItem3.isFuturePrice){
                                                // A future price on any option of the item prints
                                                // "LATER" instead of SubtotalAL.
                                                if(slipItem2.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0){
                                                    tItemDetails = tItemDetails.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                    slip.InvoiceStatusCode = 2;
                                                }else{
                                                    tItemDetails = tItemDetails.PadRight(38) + ("A: $" + slipItem2.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                }                                               
                                            }else if(slipItem2.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0) 
                                            {
                                                tItemDetails = tItemDetails.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                slip.InvoiceStatusCode = 2;
                                            }else{
                                                tItemDetails = tItemDetails.PadRight(38) + ("A: $" + slipItem2.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                            }
                                        }else { 
                                            tItemDetails += Environment.NewLine; 
                                        }
                                        
                                        // The option that caused the wrap starts the new line with
                                        // the same five-space indent.
                                        tItemDetails = tItemDetails + "     " + slipItem3.Quantity.ToString() + " " + slipItem3.Description;
                                        // Once past 1, the amount is not added again for this
                                        // item.
                                        PrintFlag++;
                                    }else if (PrintFlag == 1 && slipItem2.listSlipItemOptions.Count - 1 == optionIndex){
                                        tItemDetails = tItemDetails + ", "+slipItem3.Quantity.ToString()+" "+slipItem3.Description;
                                        if (slipItem2.ItemCode.Contains('A')){
                                            if (slipItem2.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice == true).Count() > 0){
                                                    tItemDetails = tItemDetails.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2;
                                            }else{
                                                    tItemDetails = tItemDetails.PadRight(38) + ("A: $" + slipItem2.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                            }
                                        }
                                    }else{
                                        // Middle options, and any options after the amount was
                                        // printed, are simply joined with a comma.
                                        tItemDetails = tItemDetails + ", " + slipItem3.Quantity.ToString() + " " + slipItem3.Description; 
                                    }
                                    optionIndex++;     
                                }

                                // Starch details are moved onto the header line, and the remaining
                                // options stay below it.
                                if (tItemDetails.Contains("Starch"))  {
                                    /* INITIAL Starch */
                                    string[] Overall_split = shirtBody.Split('\n');
                                    // Header width taken before trimming. For example, a
                                    // 50-character header gives 49, which is used later to pad the
                                    // rewritten header.
                                    int shirtBodyLength = Overall_split[0].Length-1;
                                    // An empty char array makes TrimEnd remove trailing
                                    // whitespace, so " / " follows the description directly.
                                    Overall_split[0] = Overall_split[0].TrimEnd(new char[0]);
                                    /* SPLIT DESCRIPTION, AddOption */
                                    string[] Description_split = tItemDetails.Split(new char[] { ',' });
                                    string Part1 = "";
                                    if(Description_split.Length >= 2)  {
                                        Part1 = Description_split[0];
                                        tItemDetails = "";
                                        for(int sj=1;sj<Description_split.Length;sj++)
                                        tItemDetails += Description_split[sj];
                                    }else    {
                                        Part1 = Description_split[0];
                                        tItemDetails = "";
                                    }
                                    /* TWICKING DESCRIPTION => OVERALL */              
                                    Part1 = Regex.Replace(Part1, @"[0-9]", "");                                    
                                    // With digits removed and leading spaces trimmed, "     1
                                    // Medium Starch" becomes "Medium Starch". Its first word
                                    // "Medium" maps to "MED STARCH", and unmatched words keep the
                                    // text unchanged.
                                    Part1 = Part1.TrimStart(new char[0]);
                                    switch (Part1.Split(' ')[0])    {
                                        case "No": Part1 = "NO STARCH"; break;
                                        case "Light": Part1 = "LGT STARCH"; break;
                                        case "Medium": Part1 = "MED STARCH"; break;
                                        case "Heavy": Part1 = "HVY STARCH"; break;
                                        case "Extra": case "Ext": Part1 = "EXT HVY STARCH"; break;
                                        default: break;
                                    }

                                    // A Box option is shown as " - BOX" on the header and removed
                                    // from the remaining details.
                                    if (tItemDetails.Contains("Box") || tItemDetails.Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        Part1 += " - BOX";
                                        int idxBox = 0;
                                        // "Box" is searched first, so a mixed-case "Box" is
                                        // removed before an uppercase "BOX".
                                        if (tItemDetails.Contains("Box")) { idxBox = tItemDetails.IndexOf("Box"); }
                                        else if (tItemDetails.Contains("BOX")) { idxBox = tItemDetails.IndexOf("BOX"); }

                                        // Removes the word and the two characters before it.
                                        // Example: " 1 Box" has idxBox 3, giving " " + "" = " ".
                                        // An index of 2 matches neither branch and leaves the text
                                        // unchanged.
                                        if (idxBox > 2) { tItemDetails = tItemDetails.Substring(0, (idxBox - 2)) + tItemDetails.Substring(idxBox + 3); }
                                        else if (tItemDetails.Length >= 4 && idxBox == 1) { tItemDetails = tItemDetails.Substring(4); }

                                        // Drops a line break that now sits within the first three
                                        // characters, so the leftover options do not start with a
                                        // blank line.
                                        if (tItemDetails.Length > 0 && tItemDetails.Substring(0, 1) == "\n") { tItemDetails = tItemDetails.Substring(1); }
                                        else if (tItemDetails.Length > 1 && tItemDetails.Substring(1, 1) == "\n") { tItemDetails = tItemDetails.Substring(2); }
                                        else if (tItemDetails.Length > 2 && tItemDetails.Substring(2, 1) == "\n") { tItemDetails = tItemDetails.Substring(3); }

                                        // Leaves exactly one leading space before the leftover
                                        // options.
                                        tItemDetails = " " + tItemDetails.TrimStart(new char[0]);
                                    }

                                    shirtBody = Overall_split[0] + " / " + Part1;
                                    // Pads the new header back to the original width minus one. A
                                    // longer header stays as it is.
                                    shirtBody = shirtBody.PadRight(shirtBodyLength);
                                    // Overall_split[1] is the empty text after the header's
                                    // trailing "\n". The line break is put back before it, so any
                                    // remaining options print on the line below the header.
                                    shirtBody += "\n" + Overall_split[1];

                                    // If nothing is left after trimming, the header stands alone
                                    // with no indented detail line.
                                    tItemDetails = tItemDetails.TrimEnd(new char[0]);
                                    if(tItemDetails != "")
                                        shirtBody = shirtBody + "    " + tItemDetails;

                                    /* END TWICKING Starch */
                                }else shirtBody += tItemDetails; //by default

                                // Both branches end with a line break only when option text
                                // remains, so items without extra options print one line.
                                tItemDetails = tItemDetails.TrimEnd(new char[0]);                              
                                if (tItemDetails != "")
                                    shirtBody += "\n";
                            }

                            // Item blocks are concatenated in slipItems order.
                            sShirtBodyString += shirtBody;         
                        }
                    }
                }

                //Save PCS and Amount of Item
                slip.DCPcs = shirtPcsDC; slip.LDPcs = shirtPcsLD; slip.ALPcs = shirtPcsAL; slip.POPcs = shirtPcsPO; slip.OTPcs = shirtPcsOT; slip.ShirtPcs = shirtPcsCS;
                // Totals are written only if the whole loop completed. After an exception, slip
                // keeps its previous totals.
                slip.DCAmt = shirtAmtDC; slip.LDAmt = shirtAmtLD; slip.POAmt = shirtAmtPO; slip.ALAmt = shirtAmtAL; slip.OTAmt = shirtAmtOT; slip.ShirtAmt = shirtAmtCS;                
            } catch (Exception ex) {
                // Failures are logged and shown to the user but not rethrown, so callers always
                // get a string.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            return sShirtBodyString;
        }

        /// <summary>
        /// Copies the displayed totals into slip. An exception stops at the failing field and
        /// leaves the earlier fields already set.
        /// </summary>
        private void reOrganizeSlipObject()
        {
            try
            {
                // Parsed with the invariant culture, so the label text must use "." as the decimal
                // separator.
                slip.Subtotal = System.Convert.ToDecimal(lblSubtotal.Content.ToString(), CultureInfo.InvariantCulture);
                slip.Discount = System.Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
                slip.Tax = System.Convert.ToDecimal(lblTax.Content.ToString(), CultureInfo.InvariantCulture);
                slip.EnvCharge = 0;
                // Converted as a 16-bit integer using the current culture, so a piece count
                // outside the Int16 range throws.
                slip.Pieces = System.Convert.ToInt16(lblTotalPcs.Content.ToString());

                if (!Page_boEditMode)
                {
                    // The first character of the total label is dropped, for example the leading
                    // "$" in "$12.50".
                    slip.Amount = System.Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture);
                    // Balance is the total minus every deposit kind and the credit. It can go
                    // negative when payments exceed the total.
                    slip.Balance = slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit; // for Partial Payment
                }
                else
                {
                    slip.Amount = System.Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1), CultureInfo.InvariantCulture);
                    slip.Balance = slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit;
                    // In edit mode the prepaid amount is handed out to items in list order, each
                    // taking up to its FinalPrice. Example: 30 over prices 20, 15 and 5 gives
                    // payments 20, 10 and 0.
                    decimal tPepaidAmount = Page_PrepaidAmount;
                    if (tPepaidAmount > 0) { //partial Payment Money
                        foreach (SlipItem slipItem in this.slipItems)
                        {
                            if (tPepaidAmount >= slipItem.FinalPrice)
                            {
                                tPepaidAmount -= slipItem.FinalPrice;
                                slipItem.Payment = slipItem.FinalPrice;
                            }
                            else
                            {
                                // Once the prepaid money runs out, every remaining item gets a
                                // payment of 0.
                                slipItem.Payment = tPepaidAmount;
                                tPepaidAmount = 0;
                            }
                        }
                    }
                }

            }
            catch(Exception ex) {
                // Logged and shown, not rethrown, so the caller carries on with a partly updated
                // slip.
                GlobalModules.writeMessageToFile("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
            }
        }     
    }
}
