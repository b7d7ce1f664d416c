/*
 * Builds the printed body of a drop-off slip and sends garment tags to a tag printer by writing a
 * parameter file and then running an external program. getBodyString walks slipItems and builds
 * one text row per item, with an optional price column and indented lines for starch, box,
 * alteration and other options. It also totals pieces and amounts per category into slip and the
 * Page_ fields. While doing this it fills the per-starch counters and the per-starch box counters,
 * which Print_Star700Tag then uses up at one per laundry tag, so getBodyString must run for the
 * current slip before tags are printed. GlobalPrepayValueReset clears the prepay hold values held
 * in GlobalValue.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Animation;
using System.IO;

using System.Globalization;
using System.Net.Sockets;

using MainModule.Model;
using MainModule.Common;
using MainModule.Setup;
using MainModule.Report;
using MainModule.Utility;
using System.Text.RegularExpressions;
using System.Management;

using Microsoft.Win32;
using POSLink;
using System.Drawing.Printing;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Markup;
using Twilio;
using System.ServiceProcess;

using ROOTPATH = System.IO.Directory;

using System.Security.Policy;

namespace MainModule.Drop
{
    /// <summary>
    /// DropOff2.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Does anything only when the tag printer name contains "Star700" and TagPrinterOption
        /// contains "S". Every tag line shares one prefix built from the invoice, the customer, the
        /// due date and today's date. The method appends one line per dry-clean tag and one per
        /// laundry tag, then runs the helper program and waits for it to exit.
        /// </summary>
        private void Print_Star700Tag()
        {
            Boolean boPrintTag = true;

            if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700"))
            {
                if (boPrintTag && SettingInfo.TagPrinterOption.Contains("S"))
                {
                    // Everything after the first character of the option becomes the helper's
                    // argument, and its first character starts each line. For example, an option
                    // of "S1" gives "1" as the argument and "1," as the start of each line.
                    string strTagPrinter = SettingInfo.TagPrinterOption.Substring(1);

                    // By default the laundry tag count is slip.LDPcs and the dry-clean count is
                    // all other pieces. Both are replaced by the edited counts further down when
                    // the page is in edit mode.
                    int noLDTag = slip.LDPcs;
                    int noDCTag = slip.Pieces - slip.LDPcs;
                    string strProcessfolder = System.IO.Directory.GetCurrentDirectory();


                    string strFile = "parameter.txt";
                    //파일경로를 초기화한다.                    
                    strProcessfolder = @"C:\Global\";
                    //파일경로를 합쳐준다.
                    string strPath = System.IO.Path.Combine(strProcessfolder, strFile);

                    string strParameter = "";
                    strParameter = strTagPrinter.Substring(0, 1) + ",";

                    // The invoice number is zero-padded to six digits, so 1234 is written as
                    // "001234".
                    strParameter += string.Format("{0:D6}", Page_invoiceNo) + ",";
                    // Short names are written in upper case and padded to a fixed width. For
                    // example, SMITH and JOHN have 9 letters, so "SMITH,JOHN" gets 13 - 9 = 4
                    // trailing spaces and takes 14 characters before the next comma.
                    if ((customer.LastName.Length + customer.FirstName.Length) < 14)
                    {
                        strParameter += customer.LastName.ToUpper() + "," + customer.FirstName.ToUpper();
                        strParameter = strParameter.PadRight(strParameter.Length + (13 - (customer.LastName.Length + customer.FirstName.Length)));
                    }
                    else
                    {
                        // This branch runs only when the last and first names together have at
                        // least 14 characters. That guarantees FirstName.Substring(0, 14 -
                        // LastName.Length) never asks for more characters than FirstName has. A
                        // last name of exactly 14 characters keeps zero characters of the first
                        // name.
                        string strName = "";
                        if (customer.LastName.Length > 14)
                            strName = customer.LastName.Substring(0, 14) + ",";
                        else
                            strName = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                        strParameter += strName;
                    }

                    // The three phone parts are joined with hyphens and the field is closed with a
                    // comma.
                    strParameter += "," + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + ",";
                    // The due-date label is split on '/' and its first two parts are zero-padded,
                    // so "3/7/..." becomes "03/07". The label must contain at least one '/' and
                    // start with two numeric parts, or Convert.ToInt16 or the index access throws.
                    strParameter += lblDueDay.Content.ToString() + " ";
                    string[] tempDate = lblDueDate.Content.ToString().Split('/');
                    tempDate[0] = string.Format("{0:D2}", Convert.ToInt16(tempDate[0]));
                    tempDate[1] = string.Format("{0:D2}", Convert.ToInt16(tempDate[1]));
                    strParameter += tempDate[0] + "/" + tempDate[1] + ",";
                    // Today's date is written with the invariant culture as the English weekday
                    // abbreviation followed by MM/dd, so the output does not depend on the
                    // machine's locale.
                    strParameter += System.DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture) + " ";
                    strParameter += System.DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture) + ",";

                    // The old file is removed first because every write below appends. Without
                    // this, lines from an earlier slip would be printed again.
                    File.Delete(strPath);

                    // In edit mode the counts come from EditedNoDCTag and EditedNoShirtTag instead
                    // of the slip totals.
                    if (Page_boEditMode)
                    {
                        noDCTag = EditedNoDCTag;
                        noLDTag = EditedNoShirtTag;
                    }

                    // When TagOptions is 2, no dry-clean lines are written.
                    if (Common.Options.TagOptions != 2) //if print shirt option not selected
                    {
                        for (int i = 0; i < noDCTag; i++)
                        {
                            // Each dry-clean line is identical: the shared prefix plus fixed "DC"
                            // fields.
                            string strDCParameter = strParameter + "DC,,1,01/01/2000,";

                            // The writer is opened in append mode and disposed once for each line,
                            // so each line is flushed to the file before the next one is written.
                            using (System.IO.StreamWriter oWriter = new System.IO.StreamWriter(strPath, true))
                            {
                                oWriter.WriteLine(strDCParameter);
                            }
                        }
                    }

                    // When TagOptions is 1, no laundry lines are written.
                    if (Common.Options.TagOptions != 1) //if print DC option not selected
                    {
                        // Each laundry tag uses up one unit of a starch counter filled by
                        // getBodyString, so calling this method again without rebuilding the body
                        // falls through to the placeholder labels. Example with intNoStarch = 2,
                        // intNoBox = 1, box pieces present and three tags: "NO-BX", "NO", then
                        // "???".
                        for (int i = 0; i < noLDTag; i++)
                        {
                            string strLDParameter = strParameter + "LD,";                            
                            // Page_intBoxPcs chooses between plain starch labels and labels that
                            // can carry the "-BX" suffix. It is only added to in getBodyString, so
                            // it keeps whatever value it had before that call.
                            if (Page_intBoxPcs == 0)
                            {
                                // Counters are checked in the fixed order NO, LGT, MED, HVY, EXT.
                                // The first non-zero counter labels the tag, and it is decremented
                                // so the next tag moves on. When all counters are zero the label
                                // is "---".
                                if (intNoStarch != 0)
                                { strLDParameter += "NO,1,01/01/2000,"; intNoStarch--; }
                                else if (intLgtStarch != 0)
                                { strLDParameter += "LGT,1,01/01/2000,"; intLgtStarch--; }
                                else if (intMedStarch != 0)
                                { strLDParameter += "MED,1,01/01/2000,"; intMedStarch--; }
                                else if (intHvyStarch != 0)
                                { strLDParameter += "HVY,1,01/01/2000,"; intHvyStarch--; }
                                else if (intExtHvyStarch != 0)
                                { strLDParameter += "EXT,1,01/01/2000,"; intExtHvyStarch--; }
                                else
                                    strLDParameter += "---,1,01/01/2000,";
                            }
                            else                                
                            {
                                // In this branch a tag gets the "-BX" form only while the box
                                // counter for the same starch level is non-zero, and both counters
                                // are decremented. Otherwise the plain label is used and only the
                                // starch counter drops. When every starch counter is zero the
                                // label is "???".
                                if (intNoStarch != 0)
                                { if (intNoBox != 0) { strLDParameter += "NO-BX,1,01/01/2000,"; intNoStarch--; intNoBox--; } else { strLDParameter += "NO,1,01/01/2000,"; intNoStarch--; } }
                                else if (intLgtStarch != 0)
                                { if (intLgtBox!= 0) { strLDParameter += "LGT-BX,1,01/01/2000,"; intLgtStarch--; intLgtBox--; } else { strLDParameter += "LGT,1,01/01/2000,"; intLgtStarch--; } }
                                else if (intMedStarch != 0)
                                { if (intMedBox != 0) { strLDParameter += "MED-BX,1,01/01/2000,"; intMedStarch--; intMedBox--; } else { strLDParameter += "MED,1,01/01/2000,"; intMedStarch--; } }
                                else if (intHvyStarch != 0)
                                { if (intHvyBox != 0) { strLDParameter += "HVY-BX,1,01/01/2000,"; intHvyStarch--; intHvyBox--; } else { strLDParameter += "HVY,1,01/01/2000,"; intHvyStarch--; } }
                                else if (intExtHvyStarch != 0)
                                { if (intExtHvyBox != 0) { strLDParameter += "EXT-BX,1,01/01/2000,"; intExtHvyStarch--; intExtHvyBox--; } else { strLDParameter += "EXT,1,01/01/2000,"; intExtHvyStarch--; } }
                                else
                                    strLDParameter += "???,1,01/01/2000,";
                            }
                            using (System.IO.StreamWriter oWriter = new System.IO.StreamWriter(strPath, true))
                            {
                                oWriter.WriteLine(strLDParameter);
                            }
                        }
                    }
                    
                    // Waits 1.5 seconds after the file is finished before the helper program is
                    // started.
                    Thread.Sleep(1500);
                    
                    // The helper runs when the counted tags are non-zero, even if TagOptions
                    // caused both loops to write nothing.
                    if ((noDCTag + noLDTag) > 0)
                    {
                        // The helper program in the same folder receives the printer part of the
                        // option as its argument. WaitForExit blocks the calling thread until the
                        // helper ends.
                        Process proc = Process.Start(System.IO.Path.Combine(strProcessfolder, "ts.exe"), strTagPrinter);
                        proc.WaitForExit();
                    }
                }
            }
        }

        /// <summary>
        /// Puts the global prepay hold state back to no hold: amount and pay type 0, invoice list
        /// empty, flag false.
        /// </summary>
        void GlobalPrepayValueReset()
        {
            GlobalValue.PrepayHoldAmount = 0;
            GlobalValue.PrepayHoldInvoices = "";
            GlobalValue.PrepayHoldPayType = 0;
            GlobalValue.boPrepayHold = false;
        }

        /// <summary>
        /// Returns the item section of the slip text; when parKinds is 1, every price column is
        /// left out. On the same pass it fills the slip and Page_ piece and amount totals and the
        /// starch and box counters that tag printing uses. If an exception occurs, the text built
        /// so far is returned and the totals are not written.
        /// </summary>
        private string getBodyString(int parKinds)
        {
            string strWhole = "";

            int noDC = 0;
            int noLD = 0;
            int noAL = 0;
            int noPO = 0;
            int noOT = 0;
            int noShirtPcs = 0;
            decimal dcAmt = 0;
            decimal ldAmt = 0;
            decimal alAmt = 0;
            decimal poAmt = 0;
            decimal otAmt = 0;
            decimal shirtAmt = 0;

            // The starch and box counters are zeroed here because Print_Star700Tag decrements
            // them. Stale values from an earlier build would otherwise label the wrong tags.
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

            // Only Page_boBox is reset here. The Page_int piece counters updated in the switch are
            // added to with +=, so they are not zeroed by this method.
            Page_boBox = false;

            try
            {
                foreach (MainModule.Model.SlipItem si in slipItems)
                {
                    string strRow = "";
                    // A row is the group code, the quantity right-aligned in two characters, two
                    // spaces, and the description padded to 34 minus the width of strBlankSpace.
                    // For example, quantity 3 becomes " 3".
                    strRow += getCurrentGroupCode(si.GroupID);
                    strRow += si.Quantity.ToString().PadLeft(2);
                    strRow += "  ";
                    strRow += si.ItemDescription.PadRight(34 - strBlankSpace.Length);

                    // The price is formatted with the invariant culture and right-aligned in 10
                    // characters, for example "    $12.50". The '$' is later used to find where
                    // the price column starts.
                    if (parKinds != 1)
                        strRow += ("$" + si.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    else
                        strRow = strRow ?? "";

                    // Every row ends in a newline at this point. The option handling below either
                    // keeps it through the price piece or trims it and adds it back.
                    strRow += "\n";

                    //'Group D': Drycleaning, 'Group L': Laundry, 'Group A' : Alteration, 'Group P' : Pressing
                    switch (si.ItemCode)
                    {
                        // Plain dry-clean items add unit pieces times quantity to the piece count
                        // and their DCAmount to the amount. Other plain groups below follow the
                        // same pattern with their own amount field.
                        case "D":
                            noDC += si.UnitPieces * si.Quantity;
                            dcAmt += si.DCAmount;
                            break;

                        case "L":
                            // A laundry item sold by weight ("LBS" in the description) counts as
                            // one piece, whatever its quantity.
                            if (si.ItemDescription.ToUpper().Contains("LBS"))
                                noLD += 1;
                            else
                                noLD += si.UnitPieces * si.Quantity;

                            ldAmt += si.LDAmount;
                            // Page_intLaundryPcs always counts unit pieces times quantity,
                            // including by-weight items, so it can differ from noLD.
                            Page_intLaundryPcs += si.UnitPieces * si.Quantity; 

                            // Items whose description contains SHIRT but not GOLF are also counted
                            // as shirts. Their ShirtAmount is added to the shirt total on top of
                            // the laundry total.
                            if (si.ItemDescription.ToUpper().Contains("SHIRT") && (!si.ItemDescription.ToUpper().Contains("GOLF")))
                            {
                                noShirtPcs += si.UnitPieces * si.Quantity;
                                shirtAmt += si.ShirtAmount;

                                Page_intShirtPcs += si.UnitPieces * si.Quantity;

                                // When the description itself says BOX, every piece of the item
                                // counts as boxed. The starch level of those boxed pieces is read
                                // from the first option only.
                                if (si.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += si.UnitPieces * si.Quantity;
                                    
                                    if (si.listSlipItemOptions != null && si.listSlipItemOptions.Count > 0)
                                    {
                                        // "EXTRA HEAVY STARCH" and "EXT HEAVY STARCH" also contain
                                        // "HEAVY STARCH", so the regex test keeps them out of the
                                        // heavy counter and lets them fall through to the
                                        // extra-heavy counter. An option that names no known
                                        // starch level adds to no box counter.
                                        if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            intNoBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            intLgtBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            intMedBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intHvyBox += si.listSlipItemOptions[0].Quantity;
                                        else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intExtHvyBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                    
                                }
                                else
                                {
                                    // Without BOX in the description, the boxed count comes from
                                    // the quantity of the first option whose description contains
                                    // BOX.
                                    if (si.listSlipItemOptions != null)
                                    {
                                        Int16 tempNoOfBoxPcs = 0;
                                        for (int iA = 0; iA < si.listSlipItemOptions.Count; iA++)
                                        {
                                            if (si.listSlipItemOptions[iA].Description.ToUpper().Contains("BOX"))
                                            {
                                                // The option quantity is cast to Int16 before it is
                                                // used.
                                                tempNoOfBoxPcs = (Int16)si.listSlipItemOptions[iA].Quantity;
                                                break;
                                            }
                                        }

                                        if (tempNoOfBoxPcs > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += tempNoOfBoxPcs;

                                            // The starch level is still taken from the first
                                            // option, which may not be the BOX option found above.
                                            // The first option's own quantity is what gets added
                                            // to the box counter.
                                            if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                intNoBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                intLgtBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                intMedBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intHvyBox += si.listSlipItemOptions[0].Quantity;
                                            else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intExtHvyBox += si.listSlipItemOptions[0].Quantity;                                            
                                        }
                                    }
                                }
                            }

                            break;

                        case "A":
                            noAL += si.UnitPieces * si.Quantity;
                            alAmt += si.ALAmount;
                            break;

                        case "P":
                            noPO += si.UnitPieces * si.Quantity;
                            poAmt += si.POAmount;
                            break;

                        case "O":
                            noOT += si.UnitPieces * si.Quantity;
                            otAmt += si.OTAmount;

                            Page_intHHPcs += si.UnitPieces * si.Quantity;
                            break;

                        //'Group AD': Alteration on Drycleaning - Repair dry clean, 'Group AP': Alteration on Pressing, 'Group AL': Alteration on Laundry 'Group AO': Other
                        case "AD":
                            // Alteration-on-dry-clean items count their base pieces as dry-clean
                            // and their alteration pieces from getAlterationPieceCount. The
                            // subtotal is split so the non-alteration part goes to dry-clean and
                            // the alteration part goes to alterations.
                            noDC += si.UnitPieces * si.Quantity;
                            noAL += getAlterationPieceCount(si.listAlterationItemOptions);
                            dcAmt += si.SubtotalButAL;
                            alAmt += si.SubtotalAL;
                            break;

                        // Alteration-on-laundry items count base pieces as laundry, always as unit
                        // pieces times quantity, with no by-weight rule.
                        case "AL":
                            noLD += si.UnitPieces * si.Quantity;
                            noAL += getAlterationPieceCount(si.listAlterationItemOptions);
                            Page_intLaundryPcs += si.UnitPieces * si.Quantity;

                            // Here any description containing SHIRT counts as a shirt, and the
                            // shirt amount is the non-alteration subtotal.
                            if (si.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                noShirtPcs += si.UnitPieces * si.Quantity;
                                shirtAmt += si.SubtotalButAL;

                                Page_intShirtPcs += si.UnitPieces * si.Quantity;

                                if (si.ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += si.UnitPieces * si.Quantity;

                                    if (si.listSlipItemOptions != null && si.listSlipItemOptions.Count > 0)
                                    {
                                        if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            intNoBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            intLgtBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            intMedBox += si.listSlipItemOptions[0].Quantity;
                                        else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intHvyBox += si.listSlipItemOptions[0].Quantity;
                                        else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            intExtHvyBox += si.listSlipItemOptions[0].Quantity;
                                    }

                                }
                                else
                                {
                                    if (si.listSlipItemOptions != null)
                                    {
                                        Int16 tempNoOfBoxPcs = 0;
                                        for (int iA = 0; iA < si.listSlipItemOptions.Count; iA++)
                                        {
                                            if (si.listSlipItemOptions[iA].Description.ToUpper().Contains("BOX"))
                                            {
                                                tempNoOfBoxPcs = (Int16)si.listSlipItemOptions[iA].Quantity;
                                                break;
                                            }
                                        }

                                        if (tempNoOfBoxPcs > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += tempNoOfBoxPcs;

                                            if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                                intNoBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                                intLgtBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                                intMedBox += si.listSlipItemOptions[0].Quantity;
                                            else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intHvyBox += si.listSlipItemOptions[0].Quantity;
                                            else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                                intExtHvyBox += si.listSlipItemOptions[0].Quantity;
                                        }
                                    }
                                }
                            }
                            // The laundry and alteration amounts are split from the subtotal for
                            // every item in this group, shirt or not.
                            ldAmt += si.SubtotalButAL;
                            alAmt += si.SubtotalAL;
                            break;

                        // Alteration-on-pressing items split pieces and amounts between pressing
                        // and alterations in the same way as the dry-clean case.
                        case "AP":
                            noPO += si.UnitPieces * si.Quantity;
                            noAL += getAlterationPieceCount(si.listAlterationItemOptions);
                            poAmt += si.SubtotalButAL;
                            alAmt += si.SubtotalAL;
                            break;

                        // Alteration-on-other items also add their base pieces to Page_intHHPcs,
                        // as plain "O" items do.
                        case "AO":
                            noOT += si.UnitPieces * si.Quantity;
                            noAL += getAlterationPieceCount(si.listAlterationItemOptions);
                            otAmt += si.SubtotalButAL;
                            alAmt += si.SubtotalAL;
                            Page_intHHPcs += si.UnitPieces * si.Quantity;
                            break;
                    }

                    //'add starch, Box, alteration description into items
                    if (si.listSlipItemOptions != null)
                    {
                        // Set when any alteration option on the item has a future price. The whole
                        // item's alteration lines then use the "LATER" form.
                        Boolean boFuture = false;

                        string strStarch = "";
                        foreach (var slipItemOption in si.listSlipItemOptions)
                        {
                            if (slipItemOption.IsAlteration == true && slipItemOption.isFuturePrice == true)
                            {
                                boFuture = true;
                            }

                            if (slipItemOption.Description.ToUpper().Contains("STARCH") || slipItemOption.Description.ToUpper().Contains("BOX"))
                            {
                                // Starch and box options are collected as ", " plus the short form
                                // returned by convertStarchTerms, for example ", NO, BOX".
                                strStarch = strStarch + ", " + convertStarchTerms(slipItemOption.Description);

                                if (slipItemOption.Description.ToUpper().Contains("STARCH"))
                                {
                                    // Short forms are tested in the order NO, LGT, MED, HVY, EXT.
                                    // HVY counts as heavy only when EXT is absent. The counters
                                    // are summed over every starch option of every item.
                                    if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("NO"))
                                        intNoStarch += slipItemOption.Quantity;
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("LGT"))
                                        intLgtStarch += slipItemOption.Quantity;
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("MED"))
                                        intMedStarch += slipItemOption.Quantity;
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("HVY") && !convertStarchTerms(slipItemOption.Description).ToUpper().Contains("EXT"))
                                        intHvyStarch += slipItemOption.Quantity;
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("EXT"))
                                        intExtHvyStarch += slipItemOption.Quantity;
                                }
                            }
                        }
                        // Drops the leading comma; the leading space is removed by TrimStart
                        // below.
                        if (strStarch.Length > 2 && strStarch.Substring(0, 1) == ",")
                            strStarch = strStarch.Substring(1);

                        // A row with starch or box text is rebuilt. The text is joined after " /
                        // ", padded to 39 characters, and the price column is put back on the
                        // right.
                        if (strStarch.Length > 3)
                        {
                            // Splitting on '$' puts the price last. For "D 3  SHIRT   $12.50\n"
                            // the loop leaves strRow as the text before '$' and c at 1, so
                            // strAr[c] is "12.50\n". With no price (parKinds 1) there is a single
                            // piece, the loop does not run, and strRow keeps the whole row.
                            string[] strAr = strRow.Split('$');
                            int c = 0;
                            for (c = 0; c < strAr.Count() - 1; c++)
                            {
                                strRow = strAr[c];
                            }

                            // The price piece still carries the row's newline, so the rebuilt
                            // priced row keeps its line break.
                            if (parKinds != 1)
                                strRow = (strRow.TrimEnd() + " / " + strStarch.TrimStart().ToUpper()).PadRight(39) + ("$" + strAr[c]).PadLeft(10);
                            else
                                strRow = (strRow.TrimEnd() + " / " + strStarch.TrimStart().ToUpper()).PadRight(39) + "\n";
                        }
                        else
                            strRow = strRow.TrimEnd() + "\n";

                        //'for altered Items
                        string strAlteration = "";
                        // Only options marked IsAlteration produce lines here. Each description,
                        // with its comment appended, is padded to 33 characters.
                        foreach (var slipItemOption in si.listSlipItemOptions)
                        {
                            if (slipItemOption.IsAlteration == true)
                            {
                                if (boFuture == false)
                                {
                                    // Only when the first option of the item is an alteration does
                                    // a line carry the alteration price column. Later alteration
                                    // lines never show a price.
                                    if (si.listSlipItemOptions.First() == slipItemOption)
                                    {
                                        // The price column is "A: $" followed by SubtotalAL with
                                        // two decimals, right-aligned in 10 characters.
                                        if (parKinds != 1)
                                            strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + ("A: $" + si.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        else
                                            strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33);
                                    }
                                    else
                                        strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + "\n";
                                }
                                else
                                {
                                    if (si.listSlipItemOptions.First() == slipItemOption)
                                    {
                                        // For future-priced alterations the price column shows
                                        // "LATER" instead of an amount.
                                        if (parKinds != 1)
                                            strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + ("A: " + "LATER").PadLeft(10);
                                        else
                                            strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33);
                                    }
                                    else
                                        strAlteration = strAlteration + "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + "\n";

                                    // Each alteration line written in the future-priced form sets
                                    // the slip's invoice status code to 2.
                                    slip.InvoiceStatusCode = 2;
                                }
                            }
                        }

                        // The collected alteration text is trimmed of its leading and trailing
                        // newline, split into lines, indented by five spaces, and rejoined with a
                        // final newline.
                        if (strAlteration.Length > 2)
                        {
                            if (strAlteration.Substring(0, 1) == "\n")
                                strAlteration = strAlteration.Substring(1);

                            if (strAlteration.Substring(strAlteration.Length - 1, 1) == "\n")
                                strAlteration = strAlteration.Substring(0, strAlteration.Length - 1);

                            string[] strAr = strAlteration.Split('\n');

                            for (int i2 = 0; i2 < strAr.Count(); i2++)
                            {
                                strAr[i2] = "     " + strAr[i2].TrimStart();
                            }

                            strAlteration = "";
                            for (int i2 = 0; i2 < strAr.Count(); i2++)
                            {
                                if (i2 == 0)
                                    strAlteration = strAr[i2];
                                else
                                    strAlteration = strAlteration + "\n" + strAr[i2];
                            }

                            strAlteration = strAlteration + "\n";
                        }

                        //'for Others
                        string strOthers = "";

                        // Options that are neither starch, box nor alteration are joined with ", "
                        // and wrapped near 33 characters. For example, with a 30-character last
                        // line, adding "1 PLASTIC" pushes the length past 33, so it starts a new
                        // line.
                        foreach (var slipItemOption in si.listSlipItemOptions)
                        {
                            if (slipItemOption.Description.ToUpper().Contains("STARCH") == false && slipItemOption.Description.ToUpper().Contains("BOX") == false && slipItemOption.IsAlteration == false)
                            {
                                // Only the last line of the text built so far is measured. div is
                                // how many full 33-character blocks that line already fills.
                                string tem = strOthers.Split('\n').LastOrDefault();
                                int div = tem.Length / 33;

                                if ((tem + ", " + slipItemOption.Quantity + slipItemOption.Description).Length / 33 > div)
                                    strOthers = strOthers + "\n" + slipItemOption.Quantity + " " + slipItemOption.Description;
                                else
                                    strOthers = strOthers + ", " + slipItemOption.Quantity + " " + slipItemOption.Description;
                            }
                        }

                        if (strOthers.Length > 2)
                        {
                            // Removes the comma left in front of the first option when it did not
                            // start a new line.
                            if (strOthers.Substring(0, 1) == ",")
                                strOthers = strOthers.Substring(1);

                            string[] strAr = strOthers.Split('\n');

                            for (int i2 = 0; i2 < strAr.Count(); i2++)
                            {
                                strAr[i2] = "     " + strAr[i2].TrimStart();
                            }

                            strOthers = "";
                            for (int i2 = 0; i2 < strAr.Count(); i2++)
                            {
                                if (i2 == 0)
                                    strOthers = strAr[i2];
                                else
                                    strOthers = strOthers + "\n" + strAr[i2];
                            }

                            strOthers = strOthers + "\n";
                        }

                        // The item's output is the main row followed by its alteration lines and
                        // then its other-option lines.
                        strRow = strRow + strAlteration + strOthers;
                    }

                    strWhole = strWhole + strRow;
                }

                // The totals are stored on the slip only after every item has been read, so an
                // exception in the loop leaves the slip totals unchanged.
                slip.DCPcs = noDC;
                slip.LDPcs = noLD;
                slip.ALPcs = noAL;
                slip.POPcs = noPO;
                slip.OTPcs = noOT;
                slip.ShirtPcs = noShirtPcs;
                slip.DCAmt = dcAmt;
                slip.LDAmt = ldAmt;
                slip.POAmt = poAmt;
                slip.ALAmt = alAmt;
                slip.OTAmt = otAmt;
                slip.ShirtAmt = shirtAmt;

                Page_DryCleaningPcs = noDC;
                Page_LaundryPcs = noLD;
                Page_ShirtPcs = noShirtPcs;
                Page_PressPcs = noPO;
                Page_AlterationPcs = noAL;
                Page_HHPcs = noOT;
                // Both household piece fields receive the "other" group count, and Page_OthersPcs
                // is always set to 0.
                Page_HouseHoldPcs = noOT;
                Page_OthersPcs = 0;

            }
            catch (Exception ex)
            {
                // Errors are written to the log file and shown in a message box rather than passed
                // to the caller.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            // Returns the text built so far, or an empty string when slipItems has no items.
            return strWhole;
        }
    }
}
