/*
 * Builds the tag-printer parameter file and the per-item body text of a drop-off ticket.
 * getBodyString walks slipItems, formats one text block per item (item line, optional starch/box
 * suffix, alteration lines, other option lines) and tallies piece counts and amounts by item code
 * into slip and the Page_ fields. It also resets and refills the starch and box counter fields.
 * Print_Star700Tag reads those counters, together with slip.Pieces and slip.LDPcs, writes one line
 * per tag to a parameter file, then runs an external program and waits for it. The tag print
 * therefore needs getBodyString to have run first, and it uses up the starch counters as it
 * writes. GlobalPrepayValueReset clears the prepay hold values kept in GlobalValue.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using System.Threading;
using System.Printing;
using System.Drawing.Printing;
using System.Speech.Synthesis;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNewVer2.xaml
    /// </summary>
    public partial class DropOffNewVer2 : UserControl
    {
        #region Bizerba Print
        /// <summary>
        /// Writes one comma-separated line per physical tag: dry-cleaning tags first, then shirt
        /// tags. Every line shares one customer and invoice prefix. After writing, it starts the
        /// tag program with the printer location. Starch and box levels come from the counter
        /// fields that getBodyString fills, and they are decremented here, one per shirt tag.
        /// </summary>
        private void Print_Star700Tag()
        {
            bool Page_boPrintDCTag = true;

            if (!customer.wholeSaleCustomer) // existing customer
            {
                if (Page_boEditMode)
                {
                    if (SettingInfo.editTagPrinting == 1)
                    {

                    }
                }
            }

            // printer is not 'Star700' or 'Star700R'
            if (!SettingInfo.TagPrinterName.Contains("Star700"))
            {
                // The printer name must contain the model text by an ordinal, case-sensitive
                // match. Otherwise nothing is deleted, written or launched.
                return;
            }

            // TagPrinterOption must contain "S". Everything after its first character is the
            // printer location, and the first character of that location starts every line. For
            // example, option "S1A" gives location "1A" and lines that begin "1,". The option
            // therefore needs at least two characters, or the Substring(0, 1) below throws.
            if (Page_boPrintDCTag == true && SettingInfo.TagPrinterOption.Contains("S"))
            {
                string strPrinterLocation = SettingInfo.TagPrinterOption.Substring(1);

                // These default counts split the slip into non-laundry and laundry pieces. For
                // example, Pieces 7 and LDPcs 3 give 4 dry-cleaning tags and 3 shirt tags. Edit
                // mode replaces both counts further down.
                int tagDC = slip.Pieces - slip.LDPcs;
                int tagShirt = slip.LDPcs;

                String currentDirectory = System.IO.Directory.GetCurrentDirectory();
                string parameterFileName = "parameter.txt";
                // Both the parameter file and the program launched at the end are resolved against
                // this fixed folder, whatever the process's working directory is.
                currentDirectory = @"C:\Global\";
                string path = System.IO.Path.Combine(currentDirectory, parameterFileName);

                // mainStr becomes the prefix shared by every tag line: station, invoice, name,
                // phone, due day and date, and drop-off day and date. Each field ends with a
                // comma.
                string mainStr = "";
                mainStr = strPrinterLocation.Substring(0, 1);//Clicked comp station
                mainStr += ",";
                // D6 zero-pads to at least six digits, so invoice 1234 becomes "001234". Longer
                // numbers are not cut. D formatting needs an integral type.
                mainStr += string.Format("{0:D6}", Page_invoiceNo); // Invoice No.
                mainStr += ",";
                // The name field is built to a fixed width. When last plus first name letters
                // total under 14, it writes LAST,FIRST in upper case and pads with spaces to 14
                // characters including the comma. Example: LEE and ANN total 6, so "LEE,ANN" (7
                // chars) gets 13 - 6 = 7 spaces, for 14 in all.
                int nameLength = customer.LastName.Length + customer.FirstName.Length;
                if (nameLength < 14)
                {
                    mainStr += customer.LastName.ToUpper();
                    mainStr += ",";
                    mainStr += customer.FirstName.ToUpper();
                    mainStr = mainStr.PadRight(mainStr.Length + (13 - nameLength));
                }
                else
                {
                    // Longer names are cut to 14 letters plus a comma, keeping their original
                    // case. A last name over 14 letters is cut to 14 and the first name is
                    // dropped. Otherwise the first name is trimmed so that the letters total 14.
                    // Example: ANDERSON (8) and CHRISTOPHER (11) give "ANDERSON,CHRIST".
                    string LastCustomerName = "";
                    if (customer.LastName.Length > 14)
                    {
                        LastCustomerName = customer.LastName.Substring(0, 14) + ",";
                    }
                    else
                    {
                        LastCustomerName = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                    }
                    mainStr += LastCustomerName;
                }
                mainStr += ",";
                // Recall : ghost character -> try to use the value from 'customer' variable 
                mainStr = mainStr + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast;
                mainStr += ",";
                // The due field is the day label text, a space, then month/day taken from
                // lblDueDate. The label must split on '/' into at least two numeric parts, or the
                // indexing or Convert.ToInt16 throws. Any year part is ignored.
                mainStr += lblDueDay.Content.ToString();
                mainStr += " ";
                string[] asData = lblDueDate.Content.ToString().Split('/');
                // Month and day are zero-padded to two digits, so a month of 3 becomes 03.
                // Together with the D2 on the day, this keeps the field width constant.
                asData[0] = string.Format("{0:D2}", Convert.ToInt16(asData[0])); // Month
                asData[1] = string.Format("{0:D2}", Convert.ToInt16(asData[1])); // Day
                mainStr = mainStr + asData[0] + "/" + asData[1];
                mainStr += ",";
                // The drop-off day name and date come from the local clock. InvariantCulture keeps
                // the day abbreviation in English on any machine locale.
                mainStr += DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture);
                mainStr += " ";
                mainStr += DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
                mainStr += ",";

                // Every tag line below is appended with StreamWriter(path, true). Without this
                // delete, lines from the previous ticket would be sent again. File.Delete does
                // nothing when the file is absent.
                System.IO.File.Delete(path);

                // In edit mode the tag counts come from EditedNoDCTag and EditedNoShirtTag rather
                // than the slip totals, so only the edited number of tags is printed.
                if (Page_boEditMode)
                {
                    tagDC = EditedNoDCTag;
                    tagShirt = EditedNoShirtTag;
                }

                //  DC tag printing
                if (Common.Options.TagOptions != 2) // 2 : print only shirt tag
                {
                    // TagOptions 2 skips this loop and TagOptions 1 skips the shirt loop. Any
                    // other value writes both kinds. Each dry-cleaning line has the type "DC", an
                    // empty starch field, a count of 1 and a fixed date field.
                    for (int i = 0; i < tagDC; i++)
                    {
                        string dateParam = mainStr + "DC,,1,01/01/2000,";
                        // The file is opened, appended to and closed once per line. The using
                        // block makes sure each line is flushed before the next open.
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(path, true))
                        {
                            file.WriteLine(dateParam);
                        }
                    }
                }

                //  LD(Shirt) tag printing
                if (Common.Options.TagOptions != 1) // 1 : print only dry cleaning tag
                {
                    // Each shirt tag takes one starch level from the counters, in the fixed order
                    // NO, LGT, MED, HVY, EXT, and decrements that counter, so tags come out
                    // grouped by level. Example: NO=1 and MED=2 with three tags give NO, MED, MED.
                    // Tags beyond the counted starch get a placeholder level. Because the counters
                    // are fields, they stay reduced until getBodyString refills them.
                    for (int i = 0; i < tagShirt; i++)
                    {
                        string dateParam = mainStr + "LD,";
                        // When no boxed shirts were counted, the box counters are not consulted
                        // and the placeholder for uncounted tags is "---".
                        if (Page_intBoxPcs == 0)
                        {
                            if (intNoStarch != 0)
                            {
                                dateParam += "NO,1,01/01/2000,";
                                intNoStarch--;
                            }
                            else if (intLgtStarch != 0)
                            {
                                dateParam += "LGT,1,01/01/2000,";
                                intLgtStarch--;
                            }
                            else if (intMedStarch != 0)
                            {
                                dateParam += "MED,1,01/01/2000,";
                                intMedStarch--;
                            }
                            else if (intHvyStarch != 0)
                            {
                                dateParam += "HVY,1,01/01/2000,";
                                intHvyStarch--;
                            }
                            else if (intExtHvyStarch != 0)
                            {
                                dateParam += "EXT,1,01/01/2000,";
                                intExtHvyStarch--;
                            }
                            else
                            {
                                dateParam += "---,1,01/01/2000,";
                            }
                        }
                        else
                        {
                            // With boxed shirts present, a level's box counter decides whether its
                            // tag gets the "-BX" suffix. Boxed tags of a level come before its
                            // plain ones. Example: LGT=3 with LgtBox=1 gives LGT-BX, LGT, LGT. The
                            // placeholder for uncounted tags here is "???".
                            if (intNoStarch != 0)
                            {
                                if (intNoBox != 0)
                                {
                                    dateParam += "NO-BX,1,01/01/2000,";
                                    intNoStarch--;
                                    intNoBox--;
                                }
                                else
                                {
                                    dateParam += "NO,1,01/01/2000,";
                                    intNoStarch--;
                                }
                            }
                            else if (intLgtStarch != 0)
                            {
                                if (intLgtBox != 0)
                                {
                                    dateParam += "LGT-BX,1,01/01/2000,";
                                    intLgtStarch--;
                                    intLgtBox--;
                                }
                                else
                                {
                                    dateParam += "LGT,1,01/01/2000,";
                                    intLgtStarch--;
                                }
                            }
                            else if (intMedStarch != 0)
                            {
                                if (intMedBox != 0)
                                {
                                    dateParam += "MED-BX,1,01/01/2000,";
                                    intMedStarch--;
                                    intMedBox--;
                                }
                                else
                                {
                                    dateParam += "MED,1,01/01/2000,";
                                    intMedStarch--;
                                }
                            }
                            else if (intHvyStarch != 0)
                            {
                                if (intHvyBox != 0)
                                {
                                    dateParam += "HVY-BX,1,01/01/2000,";
                                    intHvyStarch--;
                                    intHvyBox--;
                                }
                                else
                                {
                                    dateParam += "HVY,1,01/01/2000,";
                                    intHvyStarch--;
                                }
                            }
                            else if (intExtHvyStarch != 0)
                            {
                                if (intExtHvyBox != 0)
                                {
                                    dateParam += "EXT-BX,1,01/01/2000,";
                                    intExtHvyStarch--;
                                    intExtHvyBox--;
                                }
                                else
                                {
                                    dateParam += "EXT,1,01/01/2000,";
                                    intExtHvyStarch--;
                                }
                            }
                            else
                            {
                                dateParam += "???,1,01/01/2000,";
                            }
                        }
                        using (System.IO.StreamWriter file = new System.IO.StreamWriter(path, true))
                        {
                            file.WriteLine(dateParam);
                        }
                    }
                }

                // Blocks the calling thread for 1.5 seconds after the file is written and before
                // the program is started.
                Thread.Sleep(1500);
                // With zero tags the program is not started, and the parameter file stays deleted.
                if (tagDC + tagShirt > 0)
                {
                    // The printer location is passed as the only argument. WaitForExit blocks this
                    // method until the tag program ends.
                    System.Diagnostics.Process.Start(System.IO.Path.Combine(currentDirectory, "ts.exe"), strPrinterLocation).WaitForExit();
                }
            }
        }
        #endregion

        #region Method - etc
        /// <summary>
        /// Resets the shared prepay hold state in GlobalValue: amount and pay type to 0, invoice
        /// list to empty, and the hold flag to false.
        /// </summary>
        private void GlobalPrepayValueReset()
        {
            GlobalValue.PrepayHoldAmount = 0;
            GlobalValue.PrepayHoldInvoices = "";
            GlobalValue.PrepayHoldPayType = 0;
            GlobalValue.boPrepayHold = false;
        }

        /// <summary>
        /// Returns the ticket body as text, one block per slip item. As side effects it recomputes
        /// the slip and Page_ piece and amount totals and the starch and box counters that the tag
        /// print reads. parKinds 1 (slip screen) leaves out prices and the alteration amount; any
        /// other value includes them. On an exception it returns whatever text was built before the
        /// failure.
        /// </summary>
        private string getBodyString(int parKinds)
        {
            string strResult = "";

            // Logical layer : slip, receipt, report.
            #region Variable - readonly
            int intDCPcs = 0;
            // These local tallies are written back to slip and the Page_ fields only after every
            // item has been processed without an exception.
            int intLDPcs = 0;
            int intALPcs = 0;
            int intPOPcs = 0;
            int intOTPcs = 0;

            int intShirtPcs = 0;

            decimal decDCAmt = 0.0M;
            decimal decLDAmt = 0.0M;
            decimal decPOAmt = 0.0M;
            decimal decALAmt = 0.0M;
            decimal decOTAmt = 0.0M;

            decimal decShirtAmt = 0.0M;

            // The starch and box counters are fields, reset on every call and rebuilt from the
            // options below. Calling this again after a tag print restores the levels that the
            // print consumed.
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

            // The Page_ box flag and box, shirt, laundry and household counts are reset here and
            // accumulated inside the loop as items are read.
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
            #endregion
            // An exception at any item stops the loop and is logged and shown. The slip totals
            // then keep their previous values, while the Page_ counters reset above keep only the
            // partial sums.
            try
            {
                for (int i = 0; i < slipItems.Count; i++)
                {
                    string strSlipItem = "";
                    // Item line layout: group code, quantity right-aligned in two columns, two
                    // spaces, then the description padded to 34 minus strBlankSpace.Length. A
                    // quantity over 99 pushes later columns right.
                    strSlipItem += getCurrentGroupCode(slipItems[i].GroupID);
                    strSlipItem += slipItems[i].Quantity.ToString().PadLeft(2);
                    strSlipItem += "  ";
                    strSlipItem += (slipItems[i].ItemDescription).PadRight(34 - strBlankSpace.Length);
                    if (parKinds != 1)
                    {
                        // The price is SubtotalButAL with two decimals and a "$" prefix,
                        // right-aligned in 10 columns, so 12.5 becomes "    $12.50". The "$" marks
                        // where the price starts so the suffix code below can split on it. Every
                        // "$" is turned into a space before returning.
                        strSlipItem += ("$" + slipItems[i].SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else
                    {
                        strSlipItem = strSlipItem + "";
                    }
                    strSlipItem += "\n";
                    // Each case adds UnitPieces × Quantity to its category counter and the item's
                    // amount to that category's total. The codes starting with "A" also add
                    // alteration pieces and SubtotalAL to the AL totals. An unmatched code still
                    // prints but adds to no total.
                    switch (slipItems[i].ItemCode)
                    {
                        case "D":
                            intDCPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            decDCAmt += slipItems[i].DCAmount;
                            break;
                        case "L":
                            // A laundry item whose description contains "LBS" counts as one piece
                            // in intLDPcs whatever its quantity. For example, quantity 12 adds 1.
                            // Page_intLaundryPcs still receives the full UnitPieces × Quantity.
                            if (slipItems[i].ItemDescription.ToUpper().Contains("LBS"))
                            {
                                intLDPcs += 1;
                            }
                            else
                            {
                                intLDPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            }
                            decLDAmt += slipItems[i].LDAmount;

                            Page_intLaundryPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;

                            // Shirts are laundry items whose description contains "SHIRT" but not
                            // "GOLF". Their pieces go to both shirt counters, and ShirtAmount goes
                            // to the shirt total.
                            if (slipItems[i].ItemDescription.ToUpper().Contains("SHIRT") && !slipItems[i].ItemDescription.ToUpper().Contains("GOLF"))
                            {
                                intShirtPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                decShirtAmt += slipItems[i].ShirtAmount;

                                Page_intShirtPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                // For a description containing "BOX", all of the item's pieces
                                // count as boxed. Only the first option is read for the starch
                                // level, and its quantity is added to that level's box counter. If
                                // the first option names no starch level, nothing is added.
                                if (slipItems[i].ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                    if (slipItems[i].listSlipItemOptions != null && slipItems[i].listSlipItemOptions.Count > 0)
                                    {
                                        if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                    };
                                }
                                else // case Shert plais
                                {
                                    // For a plain shirt, the quantity of the first option whose
                                    // description contains "BOX" is the boxed count, and the level
                                    // still comes from the first option. Example: options [MEDIUM
                                    // STARCH ×2, BOX ×2] add 2 to Page_intBoxPcs and 2 to
                                    // intMedBox. With no box option, nothing is counted as boxed.
                                    if (slipItems[i].listSlipItemOptions != null)
                                    {
                                        int intTemp = 0; // Box count
                                        for (int j = 0; j < slipItems[i].listSlipItemOptions.Count; j++)
                                        {
                                            if (slipItems[i].listSlipItemOptions[j].Description.ToUpper().Contains("BOX"))
                                            {
                                                intTemp = slipItems[i].listSlipItemOptions[j].Quantity;
                                                break;
                                            }
                                        }
                                        if (intTemp > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intTemp;
                                            if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            {
                                                intNoBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            {
                                                intLgtBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            {
                                                intMedBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intExtHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "A":
                            intALPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            decALAmt += slipItems[i].ALAmount;
                            break;
                        case "P":
                            intPOPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            decPOAmt += slipItems[i].POAmount;
                            break;
                        case "O":
                            intOTPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            decOTAmt += slipItems[i].OTAmount;

                            Page_intHHPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            break;

                            // Alteration case
                        case "AD":
                            intDCPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            // For the alteration codes, the base pieces go to the base category
                            // and the alteration pieces come from getAlterationPieceCount over
                            // listAlterationItemOptions. The amount is split: SubtotalButAL goes
                            // to the base category and SubtotalAL to the alteration total.
                            intALPcs += getAlterationPieceCount(slipItems[i].listAlterationItemOptions);
                            decDCAmt += slipItems[i].SubtotalButAL;
                            decALAmt += slipItems[i].SubtotalAL;
                            break;
                        case "AL":
                            intLDPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            intALPcs += getAlterationPieceCount(slipItems[i].listAlterationItemOptions);

                            Page_intLaundryPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;

                            // Unlike the "L" case, any description containing "SHIRT" counts here,
                            // golf included. The shirt amount is SubtotalButAL, not ShirtAmount.
                            if (slipItems[i].ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                decShirtAmt += slipItems[i].SubtotalButAL;

                                Page_intShirtPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                if (slipItems[i].ItemDescription.ToUpper().Contains("BOX"))
                                {
                                    Page_boBox = true;
                                    Page_intBoxPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                                    if (slipItems[i].listSlipItemOptions != null && slipItems[i].listSlipItemOptions.Count > 0)
                                    {
                                        if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                        {
                                            intNoBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                        {
                                            intLgtBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                        {
                                            intMedBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                        else if (System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                        {
                                            intExtHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                        }
                                    };
                                }
                                else // Shert plais
                                {
                                    if (slipItems[i].listSlipItemOptions != null)
                                    {
                                        int intTemp = 0; // Box count
                                        for (int j = 0; j < slipItems[i].listSlipItemOptions.Count; j++)
                                        {
                                            if (slipItems[i].listSlipItemOptions[j].Description.ToUpper().Contains("BOX"))
                                            {
                                                intTemp = slipItems[i].listSlipItemOptions[j].Quantity;
                                                break;
                                            }
                                        }
                                        if (intTemp > 0)
                                        {
                                            Page_boBox = true;
                                            Page_intBoxPcs += intTemp;
                                            if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                            {
                                                intNoBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                            {
                                                intLgtBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                            {
                                                intMedBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (slipItems[i].listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                            else if (System.Text.RegularExpressions.Regex.IsMatch(slipItems[i].listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                            {
                                                intExtHvyBox += slipItems[i].listSlipItemOptions[0].Quantity;
                                            }
                                        }
                                    }
                                }
                            }

                            // These base and alteration amounts are added for every "AL" item,
                            // whether or not it is a shirt.
                            decLDAmt += slipItems[i].SubtotalButAL;
                            decALAmt += slipItems[i].SubtotalAL;
                            break;
                        case "AP":
                            intPOPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            intALPcs += getAlterationPieceCount(slipItems[i].listAlterationItemOptions);
                            decPOAmt += slipItems[i].SubtotalButAL;
                            decALAmt += slipItems[i].SubtotalAL;
                            break;
                        case "AO":
                            intOTPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            intALPcs += getAlterationPieceCount(slipItems[i].listAlterationItemOptions);
                            decOTAmt += slipItems[i].SubtotalButAL;
                            decALAmt += slipItems[i].SubtotalAL;

                            // Like "O", the "AO" pieces also count toward Page_intHHPcs, so that
                            // value ends equal to intOTPcs.
                            Page_intHHPcs += slipItems[i].UnitPieces * slipItems[i].Quantity;
                            break;
                            // Alteration case
                    }
                    // Options are read in three passes: starch/box text for the item line plus
                    // starch counting, the alteration block, then the remaining options block.
                    // Items with a null option list keep just the item line.
                    if (slipItems[i].listSlipItemOptions != null)
                    {
                        // This flag is set when any alteration option has a future price. In that
                        // case every alteration line shows "LATER" in place of the alteration
                        // amount.
                        bool isEmbeferFuture = false;
                        string strTemp0 = "";
                        foreach (SlipItemOption slipItemOption in slipItems[i].listSlipItemOptions)
                        {
                            if (slipItemOption.IsAlteration && slipItemOption.isFuturePrice == true)
                            {
                                isEmbeferFuture = true;
                            }

                            // Starch and box options are joined onto the item line only when the
                            // description is shorter than 21 characters. Longer descriptions list
                            // them in the option block below. Starch options are counted whatever
                            // the description length.
                            if (slipItemOption.Description.ToUpper().Contains("STARCH") || slipItemOption.Description.ToUpper().Contains("BOX"))
                            {
                                if (slipItems[i].ItemDescription.Length < 21) strTemp0 = strTemp0 + ", " + convertStarchTerms(slipItemOption.Description);
                                if (slipItemOption.Description.ToUpper().Contains("STARCH"))
                                {
                                    // The starch level is found in this option alone. The
                                    // branches are tested in order, and the first match wins.
                                    if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("NO"))
                                    {
                                        intNoStarch += slipItemOption.Quantity;
                                    }
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("LGT"))
                                    {
                                        intLgtStarch += slipItemOption.Quantity;
                                    }
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("MED"))
                                    {
                                        intMedStarch += slipItemOption.Quantity;
                                    }
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("HVY") && !convertStarchTerms(slipItemOption.Description).ToUpper().Contains("EXT"))
                                    {
                                        intHvyStarch += slipItemOption.Quantity;
                                    }
                                    else if (convertStarchTerms(slipItemOption.Description).ToUpper().Contains("EXT"))
                                    {
                                        intExtHvyStarch += slipItemOption.Quantity;
                                    }
                                }
                            }
                        }
                        // Each suffix was added as ", text", so the leading comma is removed here.
                        // The leftover leading space is removed by TrimStart when the line is
                        // rebuilt.
                        if (strTemp0.Length > 2 && strTemp0.Substring(0, 1) == ",")
                        {
                            strTemp0 = strTemp0.Substring(1);
                        }
                        // A suffix exists, so the item line is rebuilt as "line / SUFFIX" padded
                        // to 39, followed by the price. The loop leaves strSlipItem as the text
                        // before the last '$' and j as the last index, so strTmp[j] is the price
                        // plus newline. Example: "D 1  SUIT...   $12.50\n" with suffix " LGT"
                        // becomes "D 1  SUIT / LGT" padded to 39, then "$12.50\n" padded to 10.
                        // Without a '$' (slip screen), the whole line is kept.
                        if (strTemp0.Length > 3)
                        {
                            string[] strTmp = strSlipItem.Split('$');
                            int j = 0;
                            for (j = 0; j < strTmp.Count() - 1; j++)
                            {
                                strSlipItem = strTmp[j];
                            }
                            if (parKinds != 1) //  not from : Print screen
                            {
                                strSlipItem = (strSlipItem.TrimEnd() + " / " + strTemp0.TrimStart().ToUpper()).PadRight(39) + ("$" + strTmp[j]).PadLeft(10);
                            }
                            else //  from : Slip screen
                            {
                                strSlipItem = (strSlipItem.TrimEnd() + " / " + strTemp0.TrimStart().ToUpper()).PadRight(39) + "\n";
                            }
                        }
                        else
                        {
                            // Without a suffix, only trailing padding and the newline are trimmed
                            // before one newline is added back, so a priced line keeps its price.
                            strSlipItem = strSlipItem.TrimEnd() + "\n";
                        }

                        // Alteration lines: the first option, if it is an alteration, also shows
                        // "A: $amount" or "A: LATER" right-aligned after 33 columns. Later
                        // alteration lines end with an extra newline, and that newline becomes an
                        // indented blank line after formatting.
                        string strAlteration = "";
                        foreach (SlipItemOption slipItemOption in slipItems[i].listSlipItemOptions)
                        {
                            if (slipItemOption.IsAlteration == true)
                            {
                                if (isEmbeferFuture == false) // no alteration option has a future price
                                {
                                    // First() is compared by reference, so the amount label
                                    // appears only when the list's first option is this alteration
                                    // option.
                                    if (slipItems[i].listSlipItemOptions.First() == slipItemOption) // Print Amount
                                    {
                                        if (parKinds != 1) //  not from : Print screen
                                        {
                                            strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + ("A: $" + slipItems[i].SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                                        }
                                        else //  from : Slip screen
                                        {
                                            strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33);
                                        }
                                    }
                                    else // Don't print Amount
                                    {
                                        strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + "\n";
                                    }
                                }
                                else // an alteration option has a future price
                                {
                                    if (slipItems[i].listSlipItemOptions.First() == slipItemOption) // Print LATER
                                    {
                                        if (parKinds != 1) //  not from : Print screen
                                        {
                                            strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + "A: LATER".PadLeft(10);
                                        }
                                        else //  from : Slip screen
                                        {
                                            strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33);
                                        }
                                    }
                                    else // Don't print LATER
                                    {
                                        strAlteration += "\n" + (slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + slipItemOption.Comment).PadRight(33) + "\n";
                                    }
                                    // A future-priced alteration sets the invoice status code to 2
                                    // on the shared slip, for every alteration option on such an
                                    // item.
                                    slip.InvoiceStatusCode = 2;
                                }
                            }
                        }

                        #region Alteration format
                        // Formatting: removes one leading and one trailing newline, indents each
                        // line with five spaces after trimming its start, rejoins the lines and
                        // ends the block with exactly one newline. Blocks of two characters or
                        // fewer are left as they are.
                        if (strAlteration.Length > 2)
                        {
                            if (strAlteration.Substring(0, 1) == "\n")
                            {
                                strAlteration = strAlteration.Substring(1);
                            }
                            if (strAlteration.Substring(strAlteration.Length - 1, 1) == "\n")
                            {
                                strAlteration = strAlteration.Substring(0, strAlteration.Length - 1);
                            }
                            string[] strTemp2 = strAlteration.Split('\n');
                            for (int l = 0; l < strTemp2.Count(); l++)
                            {
                                strTemp2[l] = "     " + strTemp2[l].TrimStart();
                            }

                            strAlteration = "";
                            for (int l = 0; l < strTemp2.Count(); l++)
                            {
                                if (l == 0)
                                {
                                    strAlteration = strTemp2[l];
                                }
                                else
                                {
                                    strAlteration = strAlteration + "\n" + strTemp2[l];
                                }
                            }

                            strAlteration += "\n";
                        }
                        #endregion

                        // Remaining options are listed under the item, with several per line when
                        // they fit.
                        string strOption = "";
                        // Whether add text 'No Starch, HVY Starch, Wrkr Prss, SP HANDLING, ALTERTION...' or not, and its format
                        foreach (SlipItemOption slipItemOption in slipItems[i].listSlipItemOptions)
                        {
                            // For descriptions under 21 characters, starch, box and alteration
                            // options are skipped because they were shown inline or in the
                            // alteration block. With 21 or more characters, every option is listed
                            // here, alterations included.
                            if (!(slipItems[i].ItemDescription.Length < 21 // item description has short length
                                && ((slipItemOption.Description.ToUpper().Contains("STARCH") || slipItemOption.Description.ToUpper().Contains("BOX")) || slipItemOption.IsAlteration)))
                            {
                                // str2 is Text block only for char length
                                int count2 = strOption.Split('\n').LastOrDefault().Length / 34;
                                if ((strOption.Split('\n').LastOrDefault() + ", " + slipItemOption.Quantity.ToString() + slipItemOption.Description).Length / 33 > count2)
                                {
                                    #region multi-line of one option
                                    // A description over 35 characters with no newline is
                                    // word-wrapped to about 35 columns. The wrapped text is
                                    // written back into the option object, so on later calls the
                                    // newline check skips wrapping it again.
                                    if (slipItemOption.Description.Length > 35)
                                    {
                                        if (!slipItemOption.Description.Contains('\n'))
                                        {
                                            string[] option_description = slipItemOption.Description.Split(' ');
                                            string new_description = "";

                                            slipItemOption.Description = "";
                                            for (int i_option = 0; i_option < option_description.Length; i_option++)
                                            {
                                                // When the next word would push the pending text
                                                // past 35, the text up to the last space before its
                                                // final character is emitted as a line. The previous
                                                // word then starts the new pending text together
                                                // with the current word.
                                                if ((new_description + option_description[i_option]).Length > 35)
                                                {
                                                    slipItemOption.Description = slipItemOption.Description + new_description.Substring(0, new_description.Substring(0, new_description.Length - 1).LastIndexOf(' ')) + "\n";
                                                    new_description = option_description[i_option - 1] + " " + option_description[i_option];
                                                }
                                                else
                                                {
                                                    new_description = new_description + " " + option_description[i_option];

                                                    if (new_description.Length > 1 && new_description.Substring(0, 1) == " ")
                                                    {
                                                        new_description = new_description.Substring(1);
                                                    }
                                                }
                                            }

                                            // Leftover words become the final wrapped line, with
                                            // no trailing newline.
                                            if (new_description.Length > 0)
                                            {
                                                slipItemOption.Description = slipItemOption.Description + new_description;
                                                new_description = "";
                                            }
                                        }
                                    }
                                    #endregion
                                    // The first entry of the block has no separator. Later entries
                                    // with quantity 0 leave out the number and show only the
                                    // description.
                                    if (strOption == "")
                                    {
                                        strOption = slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                    }
                                    else
                                    {
                                        if (slipItemOption.Quantity != 0)
                                        {
                                            strOption = strOption + "\n" + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                        }
                                        else
                                        {
                                            strOption = strOption + "\n" + slipItemOption.Description;
                                        }
                                    }
                                }
                                else
                                {
                                    // A same-line entry is joined with ", ". On an empty block
                                    // this leaves a leading comma, which is removed below.
                                    if (slipItemOption.Quantity != 0)
                                    {
                                        strOption = strOption + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description;
                                    }
                                    else
                                    {
                                        strOption = strOption + ", " + slipItemOption.Description;
                                    }
                                }
                            }
                        }
                        // Same layout as the alteration block: a leading comma is dropped, and
                        // each line is trimmed at the start, indented five spaces and ended with a
                        // single newline.
                        if (strOption.Length > 2)
                        {
                            if (strOption.Substring(0, 1) == ",")
                            {
                                strOption = strOption.Substring(1);
                            }
                            string[] strTemp1 = strOption.Split('\n');
                            for (int l = 0; l < strTemp1.Count(); l++)
                            {
                                strTemp1[l] = "     " + strTemp1[l].TrimStart();
                            }

                            strOption = "";
                            for (int l = 0; l < strTemp1.Count(); l++)
                            {
                                if (l == 0)
                                {
                                    strOption = strTemp1[l];
                                }
                                else
                                {
                                    strOption = strOption + "\n" + strTemp1[l];
                                }
                            }

                            strOption += "\n";
                        }

                        // Each item's block is the item line, then its alteration lines, then its
                        // option lines.
                        strSlipItem = strSlipItem + strAlteration + strOption;
                    }
                    // For one configured business name and priced output only, the item's Pieces
                    // value is written into the columns that end at index 39, right-aligned.
                    // Example: Pieces 12 gives Substring(0, 37) + " 12" + Substring(40). A line
                    // shorter than 40 characters throws, which the catch below handles. A value of
                    // four or more digits leaves the line as it is.
                    if (parKinds != 1 && BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
                    {
                        // does not use at the screen 'Slip'
                        if (slipItems[i].Pieces.ToString().Length == 3)
                        {
                            strSlipItem = strSlipItem.Substring(0, 36) + " " + slipItems[i].Pieces.ToString() + strSlipItem.Substring(40);
                        }
                        else if (slipItems[i].Pieces.ToString().Length == 2)
                        {
                            strSlipItem = strSlipItem.Substring(0, 37) + " " + slipItems[i].Pieces.ToString() + strSlipItem.Substring(40);
                        }
                        else if (slipItems[i].Pieces.ToString().Length == 1)
                        {
                            strSlipItem = strSlipItem.Substring(0, 38) + " " + slipItems[i].Pieces.ToString() + strSlipItem.Substring(40);
                        }
                    }

                    strResult = strResult + strSlipItem;
                }

                // The category totals are published to slip and the Page_ fields only after the
                // whole loop completes. Page_HHPcs and Page_HouseHoldPcs both receive the "O"
                // count, and Page_OthersPcs is always set to 0.
                slip.DCPcs = intDCPcs;
                slip.LDPcs = intLDPcs;
                slip.ALPcs = intALPcs;
                slip.POPcs = intPOPcs;
                slip.OTPcs = intOTPcs;

                slip.ShirtPcs = intShirtPcs;

                slip.DCAmt = decDCAmt;
                slip.LDAmt = decLDAmt;
                slip.POAmt = decPOAmt;
                slip.ALAmt = decALAmt;
                slip.OTAmt = decOTAmt;

                slip.ShirtAmt = decShirtAmt;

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
                // The error is logged and shown in a message box. Execution then continues, so the
                // caller receives the partial text.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }

            // The '$' markers become spaces, so prices print without a currency sign but keep
            // their columns. "    $12.50" becomes "     12.50".
            strResult = strResult.Replace('$', ' ');

            // For the same business name, and for every parKinds value, a leading count from 1 to
            // 5 is removed before "Stain" or "STAIN" anywhere in the text. "2 Stain" becomes
            // "Stain". Other casings and counts are left as they are.
            if (BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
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
            }
            return strResult;
        }
        #endregion
    }

}
