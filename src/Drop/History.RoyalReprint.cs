/*
 * Rebuilds a stored invoice's receipt and garment tags so they can be printed again.
 * reOrganizeInVoiceGrid turns slipItemsForReprint into gridItems, which hold newline-separated
 * description and price lines, and writes the running totals and balance onto slip.
 * getBodyRoyalString reads slipItemsForReprint for category piece counts, amounts and starch
 * counters, and reads gridItems for the receipt body text. It writes the counts back into slip and
 * the Page_ fields. reprintRoyal asks for copy and tag counts, builds a customer copy and a store
 * copy around that body, and prints them. It can also write a tag file for an external tag
 * program, which uses up the starch counters. gridItems is filled only by reOrganizeInVoiceGrid
 * here, so that method has to run before reprintRoyal for the body lines and slip.Balance to match
 * the items.
 */
using POSLink;
using MainModule.Common;
using MainModule.Model;
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using System.ServiceProcess;
using System.Data.Common;

namespace MainModule.Drop
{
    public partial class History : UserControl
    {
        /// <summary>
        /// Builds one GridItem per slip item and appends it to gridItems. The item's options are
        /// folded into Description, and alteration prices into Price, as extra lines that
        /// getBodyRoyalString lays out row by row. Any exception is logged and shown but not
        /// rethrown, so gridItems may be left partly filled.
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                //Tags are printed from slipItems, not from grid. We have
                //old grid code in getbody string that need slipitem to reprint smoothly.
                //This function is to create grid to change slipitem into gridItems for getbodystring.
                int TotalPCS = 0;
                decimal Subtotal = 0;
                decimal upcharge = 0;
                decimal discount = 0;
                decimal tax = 0;
                decimal amount = 0;
                decimal env = 0;
                // Clearing first keeps a second call from adding duplicate rows to the same list.
                gridItems.Clear();

                foreach (SlipItem item in slipItemsForReprint)
                {
                    GridItem gridItem = new GridItem();

                    gridItem.Quantity = item.Quantity.ToString();
                    gridItem.Description = item.ItemDescription;

                    // The "C" format follows the current culture, and PadLeft(6) only widens short
                    // values; under a US culture 5 becomes "$5.00", which is padded to " $5.00".
                    gridItem.Price = string.Format("{0:C}", item.SubtotalButAL).PadLeft(6);
                    gridItem.Kinds = item.ItemCode;

                    gridItem.Kinds = item.ItemCode;
                    // TotalPCS sums Pieces, while getBodyRoyalString counts UnitPieces * Quantity,
                    // so the two piece totals come from different fields.
                    TotalPCS = TotalPCS + item.Pieces;


                    Subtotal = Subtotal + item.Subtotal;
                    discount = discount + item.Discount;
                    amount = amount + item.FinalPrice;
                    upcharge = upcharge + item.Upcharge;
                    tax = tax + item.Tax;
                    env = env + item.Env;

                    // The first option is joined with two spaces and later options with one. A
                    // first option in group "ST" stays on the item line, upper-cased. Alterations
                    // each get their own line plus a matching price line, and other upcharges wrap
                    // once the line would pass 28 characters.
                    if (item.listSlipItemOptions != null)
                    {
                        int iCount = 0;
                        string strTag = "";
                        bool boBreak = false;
                        string strLastDescriptionLine = gridItem.Description;
                        foreach (SlipItemOption Option in item.listSlipItemOptions)
                        {
                            if (iCount == 0)
                            {
                                strTag = "  ";
                            }
                            else
                            {
                                strTag = " ";
                            }


                            // This case applies only to the first option; an "ST" option in a
                            // later position is handled as an ordinary upcharge.
                            if (iCount == 0 && Option.UpchargeGroupCode == "ST")
                            {
                                gridItem.Description = gridItem.Description + strTag + Option.Description.ToUpper();
                            }
                            else if (Option.IsAlteration)//Alterations
                            {

                                // Options whose text contains "DISC" print without a quantity
                                // suffix; any other option prints with one, for example "Hem*2".
                                if (Option.Description.ToUpper().Contains("DISC"))
                                {
                                    gridItem.Description = gridItem.Description + "\n  " + Option.Description;
                                }
                                else
                                {
                                    gridItem.Description = gridItem.Description + "\n  " + Option.Description +
                                                           "*" + Option.Quantity.ToString();
                                }
                                // Adding one price line for each alteration line keeps price line
                                // i beside description line i when getBodyRoyalString pads and
                                // joins them.
                                gridItem.Price = gridItem.Price + "\n" +
                                                 string.Format("{0:C}", Option.Subtotal).PadLeft(6);
                                // boBreak marks that the last line holds an alteration, so the
                                // next ordinary upcharge starts a fresh line instead of being
                                // joined to it.
                                boBreak = true;
                            }
                            else //Other upcharges
                            {
                                //The last Description Line
                                string strTemp =
                                    gridItem.Description.Split(new char[] {'\n'}).LastOrDefault();

                                // strTemp was read before this break is added, so the width test
                                // below still measures the alteration line, not the new empty one.
                                if (boBreak)
                                {
                                    gridItem.Description = gridItem.Description + "\n ";
                                    boBreak = false;
                                }

                                // The test adds the last line's length, the option text length and
                                // the digit count of Pieces. For example, 13 + 12 + 1 = 26 is not
                                // over 28, so the option stays on the line. The separator and the
                                // "*" suffix, which uses Quantity, are not counted.
                                if (strTemp.Length + Option.Description.Length +
                                    Option.Pieces.ToString().Length > 28)
                                {
                                    gridItem.Description = gridItem.Description + "\n ";
                                    if (iCount == 0)
                                    {
                                        if (Option.Description.ToUpper().Contains("DISC"))
                                        {
                                            gridItem.Description = gridItem.Description + strTag +
                                                                   Option.Description;
                                        }
                                        else
                                        {
                                            gridItem.Description = gridItem.Description + strTag +
                                                                   Option.Description + "*" +
                                                                   Option.Quantity.ToString();
                                        }
                                    }
                                    else
                                    {
                                        if (Option.Description.ToUpper().Contains("DISC"))
                                        {
                                            gridItem.Description = gridItem.Description + strTag +
                                                                   Option.Description;
                                        }
                                        else
                                        {
                                            gridItem.Description = gridItem.Description + strTag +
                                                                   Option.Description + "*" +
                                                                   Option.Quantity.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    if (Option.Description.ToUpper().Contains("DISC"))
                                    {
                                        gridItem.Description = gridItem.Description + strTag +
                                                               Option.Description;
                                    }
                                    else
                                    {
                                        gridItem.Description = gridItem.Description + strTag +
                                                               Option.Description + "*" +
                                                               Option.Quantity.ToString();
                                    }
                                }
                            }

                            // iCount lets only the first option get the two-space separator and
                            // the same-line "ST" rule.
                            iCount += 1;
                        } //End of foreach of slipitemoption
                    }

                    // The row is added even when the item has no options, so gridItems keeps one
                    // row per slip item, in the same order.
                    gridItems.Add(gridItem);


                    // slip is updated on every pass, so after the loop it holds the totals over
                    // all items. With no slip items the loop body never runs and slip keeps
                    // whatever totals it already had.
                    slip.Pieces = TotalPCS;
                    slip.Subtotal = Subtotal;
                    slip.Discount = discount;
                    slip.Tax = tax;
                    // For example, amount 30.00 with cash 10.00, credit 5.00 and check 0 gives a
                    // balance of 15.00. reprintRoyal prints this value as DUE AMOUNT.
                    slip.Amount = amount;
                    // The balance is the final amount less the cash, credit and check deposits
                    // shown on the receipt.
                    slip.Balance = amount - (slip.DepositCash + slip.DepositCredit + slip.DepositCheck);
                }
            }
            catch (Exception ex)
            {
                // The message goes both to the log file and to a message box, and the method then
                // returns normally to its caller.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Makes two passes. The first pass, over slip items, adds UnitPieces * Quantity and an
        /// amount into category counters by ItemCode and stores the same values on each item. It
        /// also counts starch quantities. The second pass, over gridItems, lays out the text rows
        /// that are returned. Combined codes count in both their base category and alterations.
        /// Codes not listed in the switch add nothing.
        /// </summary>
        private string getBodyRoyalString()
        {
            String strTemp = "";

            int iDC = 0;
            int iLD = 0;
            int iPO = 0;
            int iAL = 0;
            int iOT = 0;
            int iSH = 0;
            decimal dcAM = 0; //DC amount
            decimal ldAM = 0; //LD amount
            decimal poAM = 0; //PO amount
            decimal alAM = 0; //AL amount
            decimal otAM = 0; //OT amount
            decimal shAM = 0; //SH amount

            // These are fields, not locals, and the tag loop in reprintRoyal reads and decrements
            // them. Resetting them here keeps an earlier call's counts from carrying into this
            // reprint.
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
                foreach (SlipItem item in slipItemsForReprint)
                {
                    switch (item.ItemCode)
                    {
                        case "D": //DC
                            // A two-piece item with quantity 3 adds 2 * 3 = 6 dry-cleaning pieces.
                            iDC += item.UnitPieces * item.Quantity;
                            dcAM += item.SubtotalButAL;

                            item.DCPcs = item.UnitPieces * item.Quantity;
                            item.DCAmount = item.SubtotalButAL;
                            break;

                        case "L": //LD
                            iLD += item.UnitPieces * item.Quantity;
                            ldAM += item.SubtotalButAL;

                            item.LDPcs = item.UnitPieces * item.Quantity;
                            item.LDAmount = item.SubtotalButAL;

                            // Only the exact substrings "Shirt" or "SHIRT" match, so a description
                            // like "shirt" is not counted as a shirt. Shirts still also count as
                            // laundry pieces.
                            if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
                            {
                                iSH += item.UnitPieces * item.Quantity;
                                shAM += item.SubtotalButAL;

                                item.ShirtPcs = item.UnitPieces * item.Quantity;
                                item.ShirtAmount = item.SubtotalButAL;
                            }

                            break;

                        case "A": //AL
                            iAL += item.UnitPieces * item.Quantity;
                            // Alteration amounts come from SubtotalAL, while every other category
                            // uses SubtotalButAL, so an item with an alteration splits its price
                            // between two totals.
                            alAM += item.SubtotalAL;

                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        case "P": //PO
                            iPO += item.UnitPieces * item.Quantity;
                            poAM += item.SubtotalButAL;

                            item.POPcs = item.UnitPieces * item.Quantity;
                            item.POAmount = item.SubtotalButAL;
                            break;


                        case "O": //OT
                            iOT += item.UnitPieces * item.Quantity;
                            otAM += item.SubtotalButAL;

                            item.OTPcs = item.UnitPieces * item.Quantity;
                            item.OTAmount = item.SubtotalButAL;
                            break;

                        // "DA" and "AD" are handled the same way and add the item's pieces to both
                        // DC and AL. The category piece totals can therefore add up to more than
                        // the number of garments.
                        case "DA": //DA
                            iDC += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;
                            dcAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;

                            item.DCPcs = item.UnitPieces * item.Quantity;
                            item.DCAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;
                        
                        case "AD": //DA
                            iDC += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;
                            dcAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;

                            item.DCPcs = item.UnitPieces * item.Quantity;
                            item.DCAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        case "LA": //LA
                            iLD += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;

                            // As in the plain "L" case, the shirt counter grows, but unlike that
                            // case the item's own ShirtPcs and ShirtAmount are not set here.
                            if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
                            {
                                iSH += item.UnitPieces * item.Quantity;
                                shAM += item.SubtotalButAL;
                            }
                            ldAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;


                            item.LDPcs = item.UnitPieces * item.Quantity;
                            item.LDAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        case "AL": //LA
                            iLD += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;

                            if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
                            {
                                iSH += item.UnitPieces * item.Quantity;
                                shAM += item.SubtotalButAL;
                            }
                            ldAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;


                            item.LDPcs = item.UnitPieces * item.Quantity;
                            item.LDAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        case "PA": //PA
                            iPO += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;
                            poAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;

                            item.POPcs = item.UnitPieces * item.Quantity;
                            item.POAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        case "AP": //PA
                            iPO += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;
                            poAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;

                            item.POPcs = item.UnitPieces * item.Quantity;
                            item.POAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;

                        // "OA" and "AO" share one case body and add to both the other-items and
                        // alteration counters.
                        case "OA": //OA
                        case "AO": //OA

                            iOT += item.UnitPieces * item.Quantity;
                            iAL += item.UnitPieces * item.Quantity;
                            otAM += item.SubtotalButAL;
                            alAM += item.SubtotalAL;

                            item.OTPcs = item.UnitPieces * item.Quantity;
                            item.OTAmount = item.SubtotalButAL;
                            item.ALPcs = item.UnitPieces * item.Quantity;
                            item.ALAmount = item.SubtotalAL;
                            break;
                    }

                    // An item with a starch option adds its quantity to that starch counter, which
                    // the laundry tags use up.
                    if (item.listSlipItemOptions != null)
                    {
                        // All option texts are joined and upper-cased, then tested in order, and
                        // only the first match counts. Extra heavy is tested before heavy because
                        // "EXTRA HEAVY STARCH" also contains "HEAVY STARCH". The pattern accepts
                        // "EXT" or "EXTRA". Item Quantity is added, not pieces.
                        string strOptions = "";
                        foreach (SlipItemOption so in item.listSlipItemOptions)
                        {
                            strOptions += " " + so.Description;
                        }
                        strOptions = strOptions.ToUpper();

                        if (strOptions.Contains("NO STARCH")) intNoStarch += item.Quantity;
                        else if (strOptions.Contains("LIGHT STARCH")) intLgtStarch += item.Quantity;
                        else if (strOptions.Contains("MEDIUM STARCH")) intMedStarch += item.Quantity;
                        else if (Regex.IsMatch(strOptions, "EXT(RA)? HEAVY STARCH")) intExtHvyStarch += item.Quantity;
                        else if (strOptions.Contains("HEAVY STARCH")) intHvyStarch += item.Quantity;
                    }
                }


                // Each row starts with Kinds and the quantity, which fill four columns: "D" plus "
                // 2" makes "D  2", and "DA" plus " 2" makes "DA 2". Two spaces follow. The first
                // description line is padded to 32 and later lines get a four-space indent padded
                // to 34, so both end at column 38. A 10-wide price then completes the 48-character
                // rule width. Padding never cuts longer text.
                foreach (GridItem item in gridItems)
                {
                    string temp = "";

                    // A null row adds an empty string, so nothing is printed for it.
                    if (item != null)
                    {
                        temp = item.Kinds;

                        if (temp.Length == 1)
                        {
                            temp = temp + item.Quantity.ToString().PadLeft(3);
                        }
                        else
                        {
                            temp = temp + item.Quantity.ToString().PadLeft(2);
                        }
                        temp = temp + "  ";

                        string[] sauce = item.Description.Split(new char[] {'\n'});
                        string[] parsley = item.Price.Split(new char[] {'\n'});

                        // The loop runs over description lines, so a description line with no
                        // matching price line gets only a newline. Price lines beyond the
                        // description count are not printed.
                        int iSauce = sauce.Count();
                        int iParsley = parsley.Count();

                        for (int i = 0; i < iSauce; i++)
                        {
                            if (i == 0)
                            {
                                temp = temp + sauce[i].PadRight(32);
                            }
                            else
                            {
                                temp = temp + "    " + sauce[i].PadRight(34);
                            }

                            if (i < iParsley)
                            {
                                temp = temp + parsley[i].PadLeft(10) + "\n";
                            }
                            else
                            {
                                temp = temp + "\n";
                            }
                        }
                    }

                    strTemp = strTemp + temp;
                }

                // These slip fields are written only when no exception has occurred. If one does,
                // they keep their earlier values.
                slip.DCPcs = iDC;
                slip.LDPcs = iLD;
                slip.ALPcs = iAL;
                slip.POPcs = iPO;
                slip.OTPcs = iOT;
                slip.ShirtPcs = iSH;

                slip.DCAmt = dcAM;
                slip.LDAmt = ldAM;
                slip.POAmt = poAM;
                slip.ALAmt = alAM;
                slip.OTAmt = otAM;
                slip.ShirtAmt = shAM;

                // Other-item pieces are copied into both HH fields and then added to the
                // dry-cleaning page count; with 4 DC pieces and 2 OT pieces, Page_DryCleaningPcs
                // becomes 6.
                Page_DryCleaningPcs = iDC;
                Page_LaundryPcs = iLD;
                Page_ShirtPcs = iSH;
                Page_PressPcs = iPO;

                Page_AlterationPcs = iAL;
                Page_HHPcs = iOT;
                Page_HouseHoldPcs = iOT;
                Page_DryCleaningPcs += Page_HHPcs;
                Page_OthersPcs = 0;
            }
            catch (Exception ex)
            {
                // On an exception the text built so far is still returned, so the receipt body may
                // be cut short.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            return strTemp;
        }

        /// <summary>
        /// Asks for copy and tag counts, then builds a customer copy (strEnd) and a store copy (cc)
        /// that share the header, body and totals. It prints them, and in the save path it calls
        /// saveInvoice and can write a tag file that an external program prints. The local flags
        /// choose the barcode suffix and which print path runs.
        /// </summary>
        private void reprintRoyal()
        {
            int reprintCopies = 0;
            bool boBox = false;
            bool boFreeCopy = false;
            bool boRTCFCopy = false;
            int iInvoiceNo = this.Page_InvoiceNo;
            DateTime EditedDate = this.slip.DropDate;
            bool boEditMode = false;
            // These labels hold text formatted from slip so the code below can read .Content.
            // lblEnv uses invariant "0.00", which matches the "0.00" test later. lblReady looks
            // like "02:30 PM". lblReTime uses "M/d" with the installed UI culture and is later
            // split on '/'.
            Label lblEnv = new Label() { Content = this.slip.EnvCharge.ToString("0.00", CultureInfo.InvariantCulture) };
            Label lblReady = new Label() { Content = this.slip.DueDate.ToString("hh:mm tt", CultureInfo.InvariantCulture) };
            Label lblReTime = new Label() { Content = this.slip.DueDate.ToString("M/d", CultureInfo.InstalledUICulture) };
            Label lblFreeDay = new Label() { Content = this.slip.DueDate.DayOfWeek.ToString().ToUpper() };

            reprintCopies = 0;
            int NoDCTag = 0;
            int NoShirtTag = 0;
            dlgHowManyCopies aa = new dlgHowManyCopies();
            aa.EditMode = true;
            // The default DC tag count is the total-pieces label minus Page_ShirtPcs. That shirt
            // count is the one left by the last getBodyRoyalString run, because this method calls
            // it only later. The conversion is outside the try, so label text that is not a number
            // throws to the caller.
            aa.NoDCTag = Convert.ToInt16(this.lblTotalPcs.Content.ToString()) - this.Page_ShirtPcs;
            aa.NoShirtTag = this.Page_ShirtPcs;

            if (SettingInfo.PrtAltCondition == "1")
            {
                aa.AlterationMessage = 1;
            }
            else
            {
                aa.AlterationMessage = 0;
            }

            aa.ShowDialog();

            // OK takes the dialog's counts and Cancel leaves at once. Any other result continues
            // with zero copies and zero tag counts.
            if (aa.DialogResult == System.Windows.Forms.DialogResult.OK) //When someone clicked OK button
            {
                reprintCopies = aa.TotalCopies;
                NoDCTag = aa.NoDCTag;
                NoShirtTag = aa.NoShirtTag;
            }
            else if (aa.DialogResult == System.Windows.Forms.DialogResult.Cancel) //When someone clicked Cancel button
            {
                return;
            }

            try
            {
                // The code below takes the first three characters of this text and its first and
                // third space-separated parts. A shorter value throws, and the catch at the end
                // logs and shows the error.
                string pickupDate = getPickupDateElite();

                // This check comes after the dialog, so the user picks copies before learning
                // nothing is selected, and nothing is printed.
                if (this.lblTotalPcs.Content.ToString() == "0")
                {
                    dlgOK msg = new dlgOK();
                    msg.StrInformation = "You didn't select any items!";
                    msg.ShowDialog();
                    return;
                }

                DateTime CurDate = System.DateTime.Now;
                string temp = "";
                string strEnd = "";
                string bodyText = "";
                string cc = "";
                string cc1 = "";
                string cc2 = "";

                // An invoice number of 0 is replaced by getInvoiceNo, and the result is used for
                // the barcode and the tag records.
                if (iInvoiceNo == 0)
                {
                    iInvoiceNo = getInvoiceNo();
                }

                // The RawPrinterHelper escape codes are sent in the printer stream, so the header
                // is the centered business name in large type, then the phone, address and city
                // line.
                temp = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn
                       + BusinessInfo.BusinessName.ToUpper() + "\n";

                temp = temp + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";

                temp = temp + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n"
                       + BusinessInfo.City + " " + BusinessInfo.State + " " +
                       BusinessInfo.Zipcode + "\n\n";

                temp = temp + RawPrinterHelper.escCenter;

                // A suffix of "E" or "Q" is added only to the printed number line; the barcode
                // itself below encodes just the invoice number.
                if (boEditMode)
                {
                    temp = temp + RawPrinterHelper.escBarcodeNo + iInvoiceNo.ToString() + "E";
                }
                else if (boRTCFCopy)
                {
                    temp = temp + RawPrinterHelper.escBarcodeNo + iInvoiceNo.ToString() + "Q";
                }
                else
                {
                    temp = temp + RawPrinterHelper.escBarcodeNo + iInvoiceNo.ToString();
                }

                temp = temp + "\n";

                temp = temp + RawPrinterHelper.escBarcodeHeight +
                       RawPrinterHelper.escBarcodeBegin +
                       iInvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd +
                       RawPrinterHelper.escClear;

                temp = temp + "\n";

                temp = temp + RawPrinterHelper.escLeft;

                temp = temp + RawPrinterHelper.escBigCharOn + customer.LastName + ", " +
                       customer.FirstName + "\n";

                // A value of 0 masks all but the last phone part, 1 prints the full number, and
                // any other value prints no phone line.
                if (Options.PhoneNoShow == 0)
                {
                    temp = temp + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(***) *** -" +
                           customer.PhoneLast + "\n\n";
                }
                else if (Options.PhoneNoShow == 1)
                {
                    temp = temp + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + "(" + customer.PhoneArea + ") " +
                           customer.PhoneMid + "-" + customer.PhoneLast + "\n\n";
                }

                temp = temp + RawPrinterHelper.escClear + RawPrinterHelper.escLeft;

                // EditedDate is shown only when the option is 1 and edit mode is on; otherwise the
                // current time is shown. Both use the current culture's day, short date and long
                // time formats.
                if (Options.EditedDateOption == 1 && boEditMode != false)
                {
                    temp = temp + String.Format("{0:ddd}", EditedDate).ToUpper() + " " + String.Format("{0:d}", EditedDate) +
                           " " + String.Format("{0:T}", EditedDate);
                }
                else
                {
                    temp = temp + String.Format("{0:ddd}", System.DateTime.Now).ToUpper() + " " +
                           String.Format("{0:d}", System.DateTime.Now) + " " +
                           String.Format("{0:T}", System.DateTime.Now);
                }

                temp = temp + "\n\n";

                temp = temp + RawPrinterHelper.escBigCharOn + "(" + pickupDate.Substring(0, 3) + ")" + "\n";

                temp = temp + RawPrinterHelper.escClear + "------------------------------------------------\n";

                // Calling getBodyRoyalString here also refreshes the Page_ counts and starch
                // counters that the totals line and the tag loop use below.
                bodyText = RawPrinterHelper.escEmpOn + getBodyRoyalString();

                bodyText = bodyText + "------------------------------------------------\n";

                strEnd = temp + bodyText;

                // cc starts from the same header and body as strEnd, then adds a category summary
                // line that only the store copy shows.
                cc = temp + bodyText;


                cc = cc + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() + " Pcs, A: " +
                     Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";

                // cc1 is the totals block shared by both copies, taken from the on-screen labels.
                // Amount lines use a 24-space indent, a 12-wide caption, "$ " and an 8-wide value.
                cc1 = " TOTAL " + RawPrinterHelper.escBigCharOn + this.lblTotalPcs.Content.ToString().PadLeft(4) + " " +
                      RawPrinterHelper.escBigCharOff + "PCS\n";

                cc1 = cc1 + "                        " + "SUBTOTAL".PadRight(12) + "$ " +
                      this.lblSubtotal.Content.ToString().PadLeft(8) + "\n";


                // A line is left out only when the label text, once trimmed, is exactly "0.00";
                // text such as "0" or "$0.00" would still print.
                if (this.lblTax.Content.ToString().Trim() != "0.00")
                {
                    cc1 = cc1 + "                        " + "TAX".PadRight(12) + "$ " +
                          this.lblTax.Content.ToString().PadLeft(8) + "\n";
                }


                if (lblEnv.Content.ToString().Trim() != "0.00")
                {
                    cc1 = cc1 + "                        " + "ENV".PadRight(12) + "$ " +
                          lblEnv.Content.ToString().PadLeft(8) + "\n";
                }


                if (this.lblDiscount.Content.ToString().Trim() != "0.00")
                {
                    cc1 = cc1 + "                        " + "DISCOUNT".PadRight(12) + "$ " +
                          this.lblDiscount.Content.ToString().PadLeft(8) + "\n";
                }

               
                // This is the same deposit sum that reOrganizeInVoiceGrid takes off the amount to
                // get slip.Balance, and it is shown only when it is positive.
                decimal depositAmount = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;

                if (depositAmount > 0)
                {
                    cc1 = cc1 + "                        " + "DEPOSIT".PadRight(12) + "$ " +
                          depositAmount.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) +
                          "\n";
                }


                cc1 = cc1 + "                      =========================\n";


                // DUE AMOUNT prints slip.Balance in double height, so it reflects the last
                // reOrganizeInVoiceGrid run, not the labels above.
                cc1 = cc1 + RawPrinterHelper.escDoubleHeight + "                        " + "DUE AMOUNT".PadRight(12) + "$" +
                      " "+ slip.Balance.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8) + "\n";

                cc = cc + cc1 + "\n\n";

                strEnd = strEnd + cc1 + "\n";

                string[] sauce = pickupDate.Split(new char[] { ' ' });

                strEnd = strEnd + RawPrinterHelper.escClear + " Store Hours\n";

                // Store hours fill a 29-wide left column, and the ready time and pickup day and
                // date sit beside the first two lines.
                strEnd = strEnd + " " + SettingInfo.businessHour1.PadRight(29) + "Ready By " + lblReady.Content.ToString() + "\n";

                strEnd = strEnd + " " + SettingInfo.businessHour2.PadRight(29) + sauce[0].ToUpper() + " " + sauce[2] + "\n";

                strEnd = strEnd + " " + SettingInfo.businessHour3 + "\n";

                strEnd = strEnd + " " + SettingInfo.businessHour4 + "\n";

                strEnd = strEnd + RawPrinterHelper.escCenter + " Thank you for your business \n";

                strEnd = strEnd + "Not responsible for items left over 30days\n";
                strEnd = strEnd + "Customer Copy\n";
                strEnd = strEnd + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                cc = cc + RawPrinterHelper.escClear + "                              Ready By " + lblReady.Content.ToString() + "\n";

                cc = cc + "                              " + sauce[0].ToUpper() + " " + sauce[2] + "\n\n";

                // The store copy ends with a centered line of the piece count, "PC" and the
                // upper-cased first pickup part. cc2 is empty, so it adds nothing.
                cc = cc + RawPrinterHelper.escBarcodeNo + RawPrinterHelper.escCenter + lblTotalPcs.Content.ToString() +
                     "PC " + sauce[0].ToUpper() + cc2 + " \n";

                cc = cc + RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                "Store Copy\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";

                temp = temp + RawPrinterHelper.escEmpOn + bodyText + RawPrinterHelper.escCutPaperAfterFeed;

                temp = temp + "\n";

                // In edit mode the drop date is set before printing. The first copy is the
                // customer copy and every later one is a store copy.
                if (boEditMode)
                {
                    if (Options.EditedDateOption == 1 && boEditMode != false)
                    {
                        slip.DropDate = EditedDate;
                    }
                    else
                    {
                        slip.DropDate = DateTime.Now;
                    }

                    int prtCopyQty = reprintCopies;

                    // When delivery copies are set up and the customer's Delivery text is exactly
                    // "True", the copy count becomes drop plus delivery copies, and the dialog's
                    // count is ignored.
                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        prtCopyQty = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    for (int i = 0; i < prtCopyQty; i++)
                    {
                        if (i == 0)
                        {
                            RawPrinterHelper.PrintString(this.PrinterName, strEnd);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(this.PrinterName, cc);
                        }
                    }
                }
                else if (!boFreeCopy && !boRTCFCopy)
                {
                    // The invoice is saved before anything is printed, so a later print failure
                    // leaves it saved.
                    saveInvoice();

                    int iTemp = 0;

                    // Starting iTemp at 1 skips the first pass, so the customer copy is not
                    // printed and the store copy goes out one fewer time.
                    if (boBox && Options.PrintOneOption == 1)
                    {
                        iTemp = 1;
                    }
                    else
                    {
                        iTemp = 0;
                    }

                    int prtCopy = reprintCopies;

                    if (Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        prtCopy = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    // A count of 3 prints the customer copy, then two store copies. A count of 1
                    // prints a single store copy, because the customer copy needs prtCopy other
                    // than 1. A count of 0 prints nothing.
                    while (iTemp < prtCopy)
                    {
                        if (iTemp == 0 && prtCopy != 1)
                        {
                            RawPrinterHelper.PrintString(this.PrinterName, strEnd);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(this.PrinterName, cc);
                        }

                        iTemp = iTemp + 1;
                    }

                    //Print tag

                    if (SettingInfo.TagPrinterOption != "0")
                    {

                        bool boPrintRoyaleTSCTag = true;

                        // Tags go through the file route only when the tag printer name contains
                        // this text and the option contains "S". The printer identifier is the
                        // option text after its first character.
                        if (SettingInfo.TagPrinterName.Contains("Star700"))
                        {
                            if (boPrintRoyaleTSCTag && SettingInfo.TagPrinterOption.Contains("S"))
                            {
                                string strPrinterName = SettingInfo.TagPrinterOption.Substring(1);
                                // Laundry tags default to slip.LDPcs, a UnitPieces * Quantity
                                // count, while the others default to slip.Pieces minus that.
                                // slip.Pieces sums item Pieces, so the two are on different bases.
                                int ldCount = slip.LDPcs;
                                int count = slip.Pieces - slip.LDPcs;


                                string programDirectory = Directory.GetCurrentDirectory();
                                string file = "parameter.txt";
                                // The current-directory value is replaced by a fixed folder, which
                                // holds both the parameter file and the tag program.
                                programDirectory = @"C:\Global\";
                                string path = System.IO.Path.Combine(programDirectory, file);

                                // Every tag record starts with the same comma-separated prefix. It
                                // has the identifier's first character and the invoice number
                                // padded to six digits (1234 becomes "001234"; longer numbers are
                                // not cut). Then come the name, the phone, the ready day and date,
                                // and today's day and date.
                                string strBarText = "";
                                strBarText = strPrinterName.Substring(0, 1);
                                strBarText = strBarText + ",";
                                strBarText = strBarText + string.Format("{0:D6}", iInvoiceNo);
                                strBarText = strBarText + ",";

                                // The name field fills 14 characters. "SMITH" and "ANN" have Len 8
                                // and become "SMITH,ANN" plus 13 - 8 = 5 spaces. Longer names are
                                // cut, for example a 10-letter last name plus the first 4 letters
                                // of the first name. This branch keeps the original letter case.
                                int Len = customer.LastName.Length + customer.FirstName.Length;
                                if (Len < 14)
                                {
                                    strBarText = strBarText + customer.LastName.ToUpper();
                                    strBarText = strBarText + ",";
                                    strBarText = strBarText + customer.FirstName.ToUpper();
                                    strBarText = strBarText.PadRight(strBarText.Length + 13 - Len);
                                }
                                else
                                {
                                    string bagName = "";
                                    if (customer.LastName.Length > 14)
                                    {
                                        bagName = customer.LastName.Substring(0, 14) + ",";
                                    }
                                    else
                                    {
                                        bagName = customer.LastName + "," +
                                                  customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                                    }

                                    strBarText = strBarText + bagName;
                                }

                                strBarText = strBarText + ",";
                                strBarText = strBarText + customer.PhoneArea + "-" + customer.PhoneMid + "-" +
                                             customer.PhoneLast;

                                strBarText = strBarText + ",";
                                strBarText = strBarText + lblFreeDay.Content.ToString();
                                strBarText = strBarText + " ";

                                // "5/6" becomes "05/06". The date text comes from the installed UI
                                // culture, so under a culture without '/' there is no second part.
                                // The index then throws and is caught below.
                                string[] arrStrTime = lblReTime.Content.ToString().Split(new char[] { '/' });
                                arrStrTime[0] = string.Format("{0:D2}", Convert.ToInt16(arrStrTime[0]));
                                arrStrTime[1] = string.Format("{0:D2}", Convert.ToInt16(arrStrTime[1]));


                                strBarText = strBarText + arrStrTime[0] + "/" + arrStrTime[1];
                                strBarText = strBarText + ",";
                                // Today's date uses invariant formats, for example "Mon 05/06".
                                strBarText = strBarText + DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                                strBarText = strBarText + " ";
                                strBarText = strBarText + DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                                strBarText = strBarText + ",";

                                // Deleting first means each run writes a new file. The loops below
                                // reopen it in append mode for each line. File.Delete does not
                                // throw when the file is missing.
                                System.IO.File.Delete(path);

                                //DC
                                if (aa.EditMode)
                                {
                                    // The copies dialog asked for tag counts, so they are used
                                    // instead of the slip's piece counts.
                                    count = NoDCTag;
                                    ldCount = NoShirtTag;
                                }

                                // Writes one record per non-laundry tag, each ending with the "DC"
                                // fields.
                                for (int i = 0; i < count; i++)
                                {
                                    string dcStr = strBarText + "DC,,1,01/01/2000,";

                                    using (System.IO.StreamWriter file1 = new System.IO.StreamWriter(path, true))
                                    {
                                        file1.WriteLine(dcStr);
                                    }
                                }

                                //LD
                                for (int i = 0; i < ldCount; i++)
                                {
                                    // Each laundry tag uses one unit from the first non-zero
                                    // starch counter, in the order NO, LGT, MED, HVY, EXT. Tags
                                    // left over when all counters reach zero get "???". With two
                                    // no-starch, one heavy and four tags the result is NO, NO,
                                    // HVY, ???.
                                    string dcStr = strBarText + "LD,";

                                    if (intNoStarch != 0)
                                    {
                                        dcStr = dcStr + "NO,1,01/01/2000,";
                                        intNoStarch = intNoStarch - 1;
                                    }
                                    else if (intLgtStarch != 0)
                                    {
                                        dcStr = dcStr + "LGT,1,01/01/2000,";
                                        intLgtStarch = intLgtStarch - 1;
                                    }
                                    else if (intMedStarch != 0)
                                    {
                                        dcStr = dcStr + "MED,1,01/01/2000,";
                                        intMedStarch = intMedStarch - 1;
                                    }
                                    else if (intHvyStarch != 0)
                                    {
                                        dcStr = dcStr + "HVY,1,01/01/2000,";
                                        intHvyStarch = intHvyStarch - 1;
                                    }
                                    else if (intExtHvyStarch != 0)
                                    {
                                        dcStr = dcStr + "EXT,1,01/01/2000,";
                                        intExtHvyStarch = intExtHvyStarch - 1;
                                    }
                                    else
                                    {
                                        dcStr = dcStr + "???,1,01/01/2000,";
                                    }

                                    using (System.IO.StreamWriter file1 = new System.IO.StreamWriter(path, true))
                                    {
                                        file1.WriteLine(dcStr);
                                    }
                                }

                                //Call External Program -- TAG Printer.
                                System.Threading.Thread.Sleep(1500);

                                // After a 1.5-second pause, the tag program is started with the
                                // printer identifier as its argument. WaitForExit blocks this
                                // method until that program exits.
                                System.Diagnostics.Process proc = System.Diagnostics.Process.Start(
                                    System.IO.Path.Combine(programDirectory, "ts.exe"), strPrinterName);
                                proc.WaitForExit();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message is logged and shown. By this point the invoice may already be saved
                // and some copies printed.
                GlobalModules.writeMessageToFile("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
                MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
            }
        }
    }
}
