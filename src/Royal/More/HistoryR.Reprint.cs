/*
 * Turns the invoices of a history grid into reprintable ticket text and opens a chosen invoice for
 * editing in a drop-off window. The opening window depends on Options.Version.
 * reOrganizeInVoiceGrid rebuilds gridItems from slipItemsForReprint. Each GridItem holds
 * newline-separated Description, Price and NoPriceOption segments, and the method also writes
 * running totals into slip. getBodyRoyalString then reads gridItems and slipItemsForReprint to
 * produce fixed-width body text, per-category piece and amount totals on slip and the Page_
 * fields, and starch counts, so reOrganizeInVoiceGrid must run first. getBodyRoyalString also
 * appends option comments into the options' Descriptions, which later rebuilds of the grid will
 * show.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using static MainModule.Common.GlobalModules;
using System.Windows.Controls.Primitives;
using MainModule.Model;
using System.Globalization;
using System.Speech.Synthesis;
using System.Drawing.Printing;
using System.Management;
using Microsoft.VisualBasic.FileIO;
using System.Drawing.Imaging;
using System.ServiceProcess;
using Microsoft.SqlServer.Server;
using MainModule.Royal.More;
using MainModule.Drop;
using MainModule.Royal.Drop;

namespace MainModule.Royal.More
{
    public partial class HistoryR : UserControl
    {
        #region Button Click

        /// <summary>
        /// Opens the single selected invoice in a drop-off window. Nothing happens when zero or
        /// several rows are selected, or when Options.Version is neither 0 nor 1. The selected row
        /// is found through grdInventory.SelectedIndex into GridPickupInvoices, so the grid order
        /// must match that list.
        /// </summary>
        private void btnReprint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.grdInventory.SelectedItems.Count != 1)
                {
                    return;
                }

                // Version 0 reads the first character of EmployeeAuthCodes, and a "0" there ends
                // the handler without opening anything. Substring(0, 1) needs the string to hold
                // at least one character; otherwise the catch below reports the error.
                if (Common.Options.Version == 0)
                {
                    //Only employee can re-open
                    if (Common.SettingInfo.EmployeeAuthCodes.Substring(0, 1) == "0")
                    {
                        return;
                    }

                    if (this.grdInventory.SelectedItems.Count == 1)
                    {
                        if (this.GridPickupInvoices[grdInventory.SelectedIndex].AmountBalance.Split('\n')[1].Trim() != "")
                        {
                        }

                        //If splited, user can't add more items on there.
                        if (this.GridPickupInvoices[grdInventory.SelectedIndex].SplitPieces == 0)
                        {
                            // Only invoices whose SplitPieces is zero reach DropOffNew; a split
                            // invoice makes the handler return silently. The customer, the invoice
                            // PID and the literal 1 are passed to the constructor as they are.
                            DropOffNew Dr = new DropOffNew(CustomerID, this.GridPickupInvoices[grdInventory.SelectedIndex].PID, 1);
                            // JumpToWindow is given this control as the source and the new
                            // drop-off window as the target.
                            Common.GlobalModules.JumpToWindow(this, Dr);
                        }
                    }
                }
                else if (Common.Options.Version == 1)
                {
                    if (this.grdInventory.SelectedItems.Count == 1)
                    {
                        if (this.GridPickupInvoices[grdInventory.SelectedIndex].AmountBalance.Split('\n')[1].Trim() != "")
                        {
                        }

                        // Version 1 does no authorization or split check and always opens
                        // DropOffRoyal for the selected PID, passing the literal 9 as the third
                        // argument.
                        DropOffRoyal Dr = new DropOffRoyal(CustomerID, this.GridPickupInvoices[grdInventory.SelectedIndex].PID, 9);
                        Common.GlobalModules.JumpToWindow(this, Dr);
                    }
                }
            }
            catch (Exception ee)
            {
                // Any exception, such as a failed index into the grid list, is only shown in a
                // message box. Unlike the other methods here, it is not written to the log file.
                MessageBox.Show(" DropMain - btnEditInvoice_Click : " + ee.Message.ToString());
            }
        }
        /// <summary>
        /// Get the invoice number for printing
        /// </summary>
        /// <returns></returns>
        private int getInvoiceNo()
        {
            // Returns the stored Page_InvoiceNo directly, with no lookup or increment.
            return Page_InvoiceNo;
        }
        private void saveInvoice()
        {
        }
        #endregion
        /// <summary>
        /// Re-organize invoice grid
        /// </summary>
        public void reOrganizeInVoiceGrid()
        {
            try
            {
                // Running sums over all slip items; they are copied into slip after each item.
                int totalPieces = 0;
                decimal subtotal = 0;
                decimal total = 0;
                decimal discount = 0;
                decimal tax = 0;
                decimal tip = 0;
                decimal env = 0;
                // Clearing first makes each call rebuild the grid from slipItemsForReprint instead
                // of appending to rows from an earlier call.
                gridItems.Clear();

                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // One GridItem per slip item. The first Description and Price segments belong
                    // to the item itself, and options may append further newline-separated
                    // segments that getBodyRoyalString prints as extra lines.
                    GridItem gi = new GridItem();
                    gi.Quantity = slipItem.Quantity.ToString();
                    gi.Description = slipItem.ItemDescription;
                    // The item price is formatted as currency and left-padded to 6 characters.
                    // getBodyRoyalString trims this and drops its first character before parsing,
                    // so the format must keep a one-character currency prefix.
                    gi.Price = string.Format("{0:C}", slipItem.SubtotalButAL).PadLeft(6);

                    gi.Kinds = slipItem.ItemCode;
                    // NoPriceOption starts empty, so its first segment, the one for the item's own
                    // line, is always "" and never "True". Segment i is meant to describe
                    // Description line i.
                    gi.NoPriceOption = "";
                    gi.Kinds = slipItem.ItemCode;

                    totalPieces += slipItem.Pieces;

                    subtotal += slipItem.Subtotal;

                    discount += slipItem.Discount;
                    total += slipItem.FinalPrice;
                    tip += slipItem.Upcharge;
                    tax += slipItem.Tax;
                    env += slipItem.Env;

                    if (slipItem.listSlipItemOptions != null)
                    {
                        // nIndex chooses the separator: two spaces before the first option and one
                        // before later ones. spaceOption records that the previous option was an
                        // alteration, which forces the next plain option onto a new line.
                        int nIndex = 0;
                        string space = "";
                        bool spaceOption = false;

                        foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
                        {
                            if (nIndex == 0)
                            {
                                space = "  ";
                            }
                            else
                            {
                                space = " ";
                            }

                            // A first option in the "ST" upcharge group is appended uppercased to
                            // the item's own line with no quantity. Because it adds no line, no
                            // NoPriceOption segment is added.
                            if (nIndex == 0 && slipItemOption.UpchargeGroupCode == "ST")
                            {
                                gi.Description += space + slipItemOption.Description.ToUpper();
                            }
                            else if (slipItemOption.IsAlteration == true)
                            {
                                // Alterations always open their own line indented by two spaces.
                                // "*" plus the quantity is appended unless the description
                                // contains "DISC" in any case, e.g. "HEM" with quantity 2 becomes
                                // "  HEM*2".
                                if (slipItemOption.Description.ToUpper().Contains("DISC"))
                                {
                                    gi.Description += "\n" + "  " + slipItemOption.Description;
                                }
                                else
                                {
                                    gi.Description += "\n" + "  " + slipItemOption.Description + "*" + slipItemOption.Quantity;
                                }
                            
                                // Each alteration also adds one Price segment and one
                                // NoPriceOption segment ("True" or "False" from NoPrintPrice).
                                // This keeps Description, Price and NoPriceOption aligned for the
                                // alteration lines.
                                gi.Price += "\n" + string.Format("{0:C}", slipItemOption.Subtotal).PadLeft(6); ;
                                gi.NoPriceOption += "\n" + slipItemOption.NoPrintPrice;
                                spaceOption = true;
                            }
                            else
                            {
                                // The last line and the line count are captured before any newline
                                // is added. The growth check at the end then sees both the break
                                // forced after an alteration and a wrap.
                                string strLastOptionValue = gi.Description.Split('\n').LastOrDefault();
                                int intLineCount = gi.Description.Split('\n').Length;
                                //when ALT => Remain option must start new line
                                if (spaceOption)
                                {
                                    gi.Description += "\n" + " ";
                                }

                                // Wrap test: the current last line, the option text and the digits
                                // of the option's Pieces may total at most 28 characters. For
                                // example, a 19-character line plus a 9-character option plus "1"
                                // gives 29, so the option starts a new line beginning with a
                                // space.
                                if (strLastOptionValue.Length +
                                    slipItemOption.Description.Length +
                                    slipItemOption.Pieces.ToString().Length > 28)
                                {
                                    gi.Description += "\n" + " ";

                                    // Both branches append the same text; only the separator
                                    // chosen earlier by nIndex differs.
                                    if (nIndex == 0)
                                    {
                                        if(slipItemOption.Description.ToUpper().Contains("DISC"))
                                        {
                                            gi.Description += space + slipItemOption.Description;
                                        }
                                        else
                                        {
                                            gi.Description += space + slipItemOption.Description + "*" + slipItemOption.Quantity;
                                        }
                                    }
                                    else
                                    {
                                        if (slipItemOption.Description.ToUpper().Contains("DISC"))
                                        {
                                            gi.Description += space + slipItemOption.Description;
                                        }
                                        else
                                        {
                                            gi.Description += space + slipItemOption.Description + "*" + slipItemOption.Quantity;
                                        }
                                    }
                                }
                                else
                                {
                                    // The option fits, so it joins the current last line and the
                                    // line count does not change.
                                    if (slipItemOption.Description.ToUpper().Contains("DISC"))
                                    {
                                        gi.Description += space + slipItemOption.Description;
                                    }
                                    else
                                    {
                                        gi.Description += space + slipItemOption.Description + "*" + slipItemOption.Quantity;
                                    }                                  
                                }
                                // Resetting spaceOption means only the first plain option after an
                                // alteration is forced onto a new line.
                                spaceOption = false;
                                // An option that stays on the current line adds no segment.
                                if (gi.Description.Split('\n').Length > intLineCount)
                                    gi.NoPriceOption += "\n";
                            }
                            nIndex++;
                        }
                    }

                    // The row is added even when the item has no options, in which case each field
                    // holds a single segment.
                    gridItems.Add(gi);

                    // These assignments run after every item, so slip holds running totals until
                    // the loop ends. With an empty slipItemsForReprint they never run, and slip
                    // keeps its previous values.
                    slip.Pieces = totalPieces;
                    slip.Subtotal = subtotal;
                    slip.Discount = discount;
                    slip.Tax = tax;
                    slip.Amount = total;
                    slip.Balance = slip.Balance;
                }
            }
            catch (Exception ee)
            {
                // The error is logged and shown. gridItems then holds only the rows built before
                // the failure.
                GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceGrid() : " + ee.Message.ToString());
                MessageBox.Show("Drop Off - reOrganizeInVoiceGrid() : " + ee.Message.ToString());
            }
        }

        /// <summary>
        /// Builds the ticket body from gridItems, one block of fixed-width lines per row. It also
        /// tallies pieces and amounts per item code from slipItemsForReprint into the slip items,
        /// slip and the Page_ fields, and counts starch levels from the options. On failure it
        /// returns the text built so far.
        /// </summary>
        private string getBodyRoyalString()
        {
            string s = "";
            // Every shared counter and flag is reset before the loop, so the results reflect only
            // this call. If an exception occurs part way, they keep partial values.
            Page_ShirtBodyString = "";

            int nDCPcs = 0;
            int nLDPcs = 0;
            int nPOPcs = 0;
            int nALPcs = 0;
            int nOTPcs = 0;
            int nShirtPcs = 0;
            int nWFPcs = 0;
            decimal nDCAmt = 0;
            decimal nLDAmt = 0;
            decimal nPOAmt = 0;
            decimal nALAmt = 0;
            decimal nOTAmt = 0;
            decimal nShirtAmt = 0;
            decimal nWFAmt = 0;
            string strStarch = "";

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
            Page_WashFoldPcs = 0;

            try
            {
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // Pieces for a code are UnitPieces times Quantity, e.g. UnitPieces 2 and
                    // Quantity 3 give 6. Cleaning categories add SubtotalButAL, while alteration
                    // parts add SubtotalAL. Codes not listed add nothing to any total.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            nDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nDCAmt += slipItem.SubtotalButAL;
                            slipItem.DCPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            break;

                        case "W":
                            // "W" counts one piece per slip item regardless of Quantity, and takes
                            // the full Subtotal as its amount.
                            nWFPcs += 1;
                            nWFAmt += slipItem.Subtotal;
                            slipItem.WFPcs = 1;
                            slipItem.WFAmount = slipItem.Subtotal;
                            break;

                        case "L":
                            nLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nLDAmt += slipItem.SubtotalButAL;
                            slipItem.LDPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.LDAmount = slipItem.SubtotalButAL;

                            // Shirts are detected only by "Shirt" or "SHIRT" in the description;
                            // other casings are not counted. Shirt pieces are counted in addition
                            // to, not instead of, the laundry pieces.
                            if (slipItem.ItemDescription.Contains("Shirt")
                                || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                nShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                nShirtAmt += slipItem.SubtotalButAL;
                                slipItem.ShirtPcs = slipItem.UnitPieces * slipItem.Quantity;
                                slipItem.ShirtAmount = slipItem.SubtotalButAL;
                            }

                            break;

                        case "A":
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "P":
                            nPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nPOAmt += slipItem.SubtotalButAL;
                            slipItem.POPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            break;

                        case "O":
                            nOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nOTAmt += slipItem.SubtotalButAL;
                            slipItem.OTPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.OTAmount = slipItem.SubtotalButAL;

                            break;

                        case "DA":
                        case "AD":
                            // Combined codes count the same pieces in both categories. A "DA" item
                            // of 2 pieces adds 2 to dry cleaning and 2 to alteration, with
                            // SubtotalButAL going to the first and SubtotalAL to the second.
                            nDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nDCAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.DCPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "LA":
                        case "AL":
                            nLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            // For combined laundry codes only the shirt totals grow; the item's
                            // own ShirtPcs and ShirtAmount are not set here, unlike the "L" case.
                            if (slipItem.ItemDescription.Contains("Shirt")
                                || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                nShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                nShirtAmt += slipItem.SubtotalButAL;
                            }

                            nLDAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.LDPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "PA":
                        case "AP":
                            nPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nPOAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.POPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "OA":
                        case "AO":
                            nOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nOTAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.OTPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                    }

                    if (slipItem.listSlipItemOptions != null)
                    {
                        string str = "";

                        foreach (SlipItemOption so in slipItem.listSlipItemOptions)
                        {
                            //display comment on receipt
                            if (so.Comment != "")
                            {
                                // The comment is appended to the option's own Description, so the
                                // change stays on the SlipItemOption after this method returns.
                                so.Description += so.Comment;
                                str += " " + so.Description;
                            }
                            else
                            {
                                str += " " + so.Description;
                            }
                        }
                        // The options are joined with single spaces, and the leading space is
                        // trimmed before the starch checks.
                        str = str.TrimStart();

                        // Starch is looked for only when "Starch" or "STARCH" appears. Counts add
                        // the item's Quantity, not its pieces.
                        if (str.Contains("Starch") 
                            || str.Contains("STARCH"))
                        {
                            // The first matching level wins, in the order no, light, medium, extra
                            // heavy, heavy. Text holding both "NO STARCH" and "HEAVY STARCH"
                            // counts as no starch.
                            if (str.ToUpper().Contains("NO STARCH"))
                            {
                                strStarch = "NO STARCH";
                                intNoStarch += slipItem.Quantity;
                            }
                            else if (str.ToUpper().Contains("LIGHT STARCH"))
                            {
                                strStarch = "LGT STARCH";
                                intLgtStarch += slipItem.Quantity;
                            }
                            else if (str.ToUpper().Contains("MEDIUM STARCH"))
                            {
                                strStarch = "MED STARCH";
                                intMedStarch += slipItem.Quantity;
                            }
                            else if (Regex.IsMatch(str.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                            {
                                // "EXT HEAVY STARCH" and "EXTRA HEAVY STARCH" must be tested before "HEAVY STARCH". The
                                // shorter text is contained in the longer one, so swapping the
                                // order would count extra-heavy items as heavy.
                                strStarch = "EXT HVY STARCH";
                                intExtHvyStarch += slipItem.Quantity;
                            }
                            else if (str.ToUpper().Contains("HEAVY STARCH"))
                            {
                                strStarch = "HVY STARCH";
                                intHvyStarch += slipItem.Quantity;
                            }
                            // The box flag is tested only inside the starch branch, so "Box"
                            // without any starch text does not set Page_boBox.
                            if (str.Contains("Box") 
                                || str.Contains("BOX"))
                            {
                                Page_boBox = true;
                                strStarch += " - BOX";
                            }
                        }
                    }
                }

                // Formats each grid row into lines whose price column starts at the same position.
                foreach (GridItem gi in gridItems)
                {
                    string gd = "";

                    if (gi != null)
                    {
                        gd = gi.Kinds;
                        // The code and quantity always take four characters together: "D" with
                        // quantity 2 gives "D  2", and "DA" gives "DA 2". Two spaces follow.
                        if (gd.Length == 1)
                        {
                            gd = gd + gi.Quantity.ToString().PadLeft(3);
                        }
                        else
                        {
                            gd = gd + gi.Quantity.ToString().PadLeft(2);
                        }

                        gd = gd + "  ";

                        // The blank line left when a wrapped option follows an alteration is
                        // dropped, as the other ticket bodies do, so the lines match NoPriceOption.
                        string[] arrPos = gi.Description.Replace("\n \n", "\n").Split('\n');
                        string[] arrPrice = gi.Price.Split('\n');

                        string[] strStarch1 = null;
                        // strStarch1 holds the NoPriceOption segments and is indexed by
                        // description line below. It needs at least as many segments as arrPos has
                        // lines, otherwise the catch below ends the whole body.
                        if (!gi.NoPriceOption.Equals(null))
                        {
                            strStarch1 = gi.NoPriceOption.Split('\n');
                        }
                        int privewKeyCount = arrPos.Count();
                        int priceCount = arrPrice.Count();

                        for (int i = 0; i < privewKeyCount; ++i)
                        {
                            if (strStarch1[i] == "True")
                            {
                                // Trim removes the padding, and Substring(1) drops the
                                // one-character currency symbol before parsing. The result is
                                // rewritten with "$" and two invariant-culture decimals.
                                decimal a = Convert.ToDecimal(arrPrice[0].Trim().Substring(1));
                                decimal b = Convert.ToDecimal(arrPrice[i].Trim().Substring(1));
                                decimal c = a + b;

                                arrPrice[0] = "$" + c.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                        }
                        // The first line gets 6 prefix characters plus a 32-wide field, and later
                        // lines get 4 spaces plus a 34-wide field. Every description therefore
                        // ends at column 38, where the 10-wide right-aligned price begins.
                        for (int i = 0; i < privewKeyCount; ++i)
                        {
                            if (i == 0)
                                gd = gd + String.Format("{0,-32}", arrPos[i]);
                            else
                                gd = gd + "    " + String.Format("{0,-34}", arrPos[i]);

                            if (i < priceCount)
                            {
                                // Folded prices and zero prices print nothing, so the line ends
                                // right after the padded description.
                                if (strStarch1[i] == "True")
                                    gd += "\n";
                                else if (arrPrice[i].Trim() == "$0.00")
                                    gd += "\n";
                                else 
                                    gd += arrPrice[i].PadLeft(10) + "\n";
                            }
                            else
                            {
                                // Description lines without a matching price segment, such as
                                // wrapped options, end with just a newline.
                                gd += "\n";
                            }
                        }
                    }
                    // If gi is null, gd stays empty and nothing is added for that row.
                    s += gd;

                    // Once any shirt was counted, every row whose code contains "L", including
                    // "LA" and "AL", is copied to the shirt body. Only its text before the first
                    // "$", the item's first price, is copied.
                    if (nShirtPcs > 0)
                    {
                        if (gi.Kinds.Contains("L"))
                        {
                            string[] strDescription = gd.Split('$');
                            Page_ShirtBodyString += strDescription[0] + "\n";
                        }
                    }
                }

                // Totals are written only after both loops finish, so a failure part way leaves
                // slip with its earlier values.
                slip.DCPcs = nDCPcs;
                slip.LDPcs = nLDPcs;
                slip.ALPcs = nALPcs;
                slip.POPcs = nPOPcs;
                slip.OTPcs = nOTPcs;
                slip.ShirtPcs = nShirtPcs;
                slip.WFPcs = nWFPcs;
                slip.DCAmt = nDCAmt;
                slip.LDAmt = nLDAmt;
                slip.POAmt = nPOAmt;
                slip.ALAmt = nALAmt;
                slip.OTAmt = nOTAmt;
                slip.ShirtAmt = nShirtAmt;
                slip.WFAmt = nWFAmt;

                
                // Both Page_HHPcs and Page_HouseHoldPcs take the "O" pieces.
                Page_DryCleaningPcs = nDCPcs;
                Page_LaundryPcs = nLDPcs;
                Page_ShirtPcs = nShirtPcs;
                Page_PressPcs = nPOPcs;
                Page_AlterationPcs = nALPcs;
                Page_HHPcs = nOTPcs;
                Page_HouseHoldPcs = nOTPcs;
                Page_WashFoldPcs = nWFPcs;
                // The dry-cleaning count then includes the "O" pieces too: 3 "D" pieces and 2 "O"
                // pieces give Page_DryCleaningPcs 5.
                Page_DryCleaningPcs += Page_HHPcs;

                // Page_OthersPcs is always left at zero after this method.
                Page_OthersPcs = 0;

            }
            catch (Exception ee)
            {
                // The error is logged and shown, and the method still returns whatever text was
                // built.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ee.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ee.Message.ToString());
            }
            return s;
        }

        /// <summary>
        /// Produces the same column layout and category totals as getBodyRoyalString. It has no "W"
        /// case, reads no options, does no starch counting or price folding, and does not fill
        /// Page_ShirtBodyString.
        /// </summary>
        private string getBodyRoyalString_OLD()
        {
            string s = "";

            int nDCPcs = 0;
            int nLDPcs = 0;
            int nPOPcs = 0;
            int nALPcs = 0;
            int nOTPcs = 0;
            int nShirtPcs = 0;
            decimal nDCAmt = 0;
            decimal nLDAmt = 0;
            decimal nPOAmt = 0;
            decimal nALAmt = 0;
            decimal nOTAmt = 0;
            decimal nShirtAmt = 0;

            // The starch counters and box flag are zeroed here and never raised later, so after
            // this call they are always zero and false.
            intNoStarch = 0;
            intLgtStarch = 0;
            intMedStarch = 0;
            intHvyStarch = 0;
            intExtHvyStarch = 0;
            Page_boBox = false;

            // Page_WashFoldPcs is not reset here, and neither slip.WFPcs nor slip.WFAmt is written
            // below, so these keep values from earlier calls.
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
                foreach (SlipItem slipItem in slipItemsForReprint)
                {
                    // Same counting rules as in getBodyRoyalString. "W" items match no case and
                    // add nothing.
                    switch (slipItem.ItemCode)
                    {
                        case "D":
                            nDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nDCAmt += slipItem.SubtotalButAL;
                            slipItem.DCPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            break;

                        case "L":
                            nLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nLDAmt += slipItem.SubtotalButAL;
                            slipItem.LDPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.LDAmount = slipItem.SubtotalButAL;

                            if (slipItem.ItemDescription.Contains("Shirt")
                                || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                nShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                nShirtAmt += slipItem.SubtotalButAL;
                                slipItem.ShirtPcs = slipItem.UnitPieces * slipItem.Quantity;
                                slipItem.ShirtAmount = slipItem.SubtotalButAL;
                            }

                            break;

                        case "A":
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "P":
                            nPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nPOAmt += slipItem.SubtotalButAL;
                            slipItem.POPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            break;

                        case "O":
                            nOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nOTAmt += slipItem.SubtotalButAL;
                            slipItem.OTPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.OTAmount = slipItem.SubtotalButAL;

                            break;

                        case "DA":
                        case "AD":
                            nDCPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nDCAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.DCPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.DCAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "LA":
                        case "AL":
                            nLDPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            if (slipItem.ItemDescription.Contains("Shirt")
                                || slipItem.ItemDescription.Contains("SHIRT"))
                            {
                                nShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                nShirtAmt += slipItem.SubtotalButAL;
                            }

                            nLDAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.LDPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.LDAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "PA":
                        case "AP":
                            nPOPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nPOAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.POPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.POAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;

                        case "OA":
                        case "AO":
                            nOTPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nALPcs += slipItem.UnitPieces * slipItem.Quantity;
                            nOTAmt += slipItem.SubtotalButAL;
                            nALAmt += slipItem.SubtotalAL;
                            slipItem.OTPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.OTAmount = slipItem.SubtotalButAL;
                            slipItem.ALPcs = slipItem.UnitPieces * slipItem.Quantity;
                            slipItem.ALAmount = slipItem.SubtotalAL;
                            break;
                    }
                }

                foreach (GridItem gi in gridItems)
                {
                    string gd = "";

                    if (gi != null)
                    {
                        gd = gi.Kinds;
                        if (gd.Length == 1)
                        {
                            gd = gd + gi.Quantity.ToString().PadLeft(3);
                        }
                        else
                        {
                            gd = gd + gi.Quantity.ToString().PadLeft(2);
                        }

                        gd = gd + "  ";

                        // Lines are split as stored, so the extra blank line after an alteration
                        // is printed as an empty description line.
                        string[] arrPos = gi.Description.Split('\n');
                        string[] arrPrice = gi.Price.Split('\n');

                        int privewKeyCount = arrPos.Count();
                        int priceCount = arrPrice.Count();

                        for (int i = 0; i < privewKeyCount; ++i)
                        {
                            if (i == 0)
                                gd = gd + String.Format("{0,-32}", arrPos[i]);
                            else
                                gd = gd + "    " + String.Format("{0,-34}", arrPos[i]);

                            if (i < priceCount)
                            {
                                // Every price segment is printed, including "$0.00" and prices
                                // marked NoPrintPrice, since NoPriceOption is not read here.
                                gd = gd + arrPrice[i].PadLeft(10) + "\n";
                            }
                            else
                            {
                                gd += "\n";
                            }
                        }
                    }
                    s += gd;
                }

                slip.DCPcs = nDCPcs;
                slip.LDPcs = nLDPcs;
                slip.ALPcs = nALPcs;
                slip.POPcs = nPOPcs;
                slip.OTPcs = nOTPcs;
                slip.ShirtPcs = nShirtPcs;
                slip.DCAmt = nDCAmt;
                slip.LDAmt = nLDAmt;
                slip.POAmt = nPOAmt;
                slip.ALAmt = nALAmt;
                slip.OTAmt = nOTAmt;
                slip.ShirtAmt = nShirtAmt;

                Page_DryCleaningPcs = nDCPcs;
                Page_LaundryPcs = nLDPcs;
                Page_ShirtPcs = nShirtPcs;
                Page_PressPcs = nPOPcs;
                Page_AlterationPcs = nALPcs;
                Page_HHPcs = nOTPcs;
                Page_HouseHoldPcs = nOTPcs;
                // As in getBodyRoyalString, the "O" pieces are added into the dry-cleaning count.
                Page_DryCleaningPcs += Page_HHPcs;

                Page_OthersPcs = 0;
                
            }
            catch (Exception ee)
            {
                // The failure is logged and shown under the same message text as
                // getBodyRoyalString.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ee.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ee.Message.ToString());
            }
            // Returns the text built so far, which is an empty string if the first row fails.
            return s;
        }

    }
}
