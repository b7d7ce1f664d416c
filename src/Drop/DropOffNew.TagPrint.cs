/*
 * Builds a comma-separated tag file from the current drop-off slip and then runs an external
 * helper program that sends the file to a Star700 tag printer. Piece counts come from the slip
 * items, the slip and, in edit mode, the edited tag totals. Customer and due-date text comes from
 * class members and on-screen labels. The starch and box counters are class members shared with
 * the rest of the control, and they are decremented as shirt tags are written. The tag file is
 * deleted first and then appended one line per tag, so it must be fully written before the helper
 * runs. A second method clears the global prepay hold values.
 */
using System;
using System.IO;
using System.Linq;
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
        /// Prints nothing unless the tag printer name contains "Star700" and the tag printer option
        /// contains "S". Otherwise it writes one DC line per dry-clean piece and one LD line per
        /// shirt piece. Which lines are written is limited by the tag option setting. It then runs
        /// the helper program and waits for it to finish.
        /// </summary>
        private void Print_Star700Tag()
        {
            try
            {
                bool boPrintDCTag = true;

                // Alteration and press-only counts come from the slip items, not from the DC
                // count. Any excess beyond the number of DC tags is simply left unused.
                int intAlterationCount = 0;
                int intPressOnlyCount = 0;
                string strDC = "";

                // Counts pieces per service: "P" is press only and "A" is alteration. "AD" also
                // counts as alteration only for GALNORO.
                for (int i = 0; i < slipItems.Count; i++)
                {
                    if (slipItems[i].ItemCode == "P")
                    {
                        intPressOnlyCount = intPressOnlyCount + slipItems[i].Pieces;
                    }
                    else if (slipItems[i].ItemCode == "A")
                    {
                        intAlterationCount= intAlterationCount + slipItems[i].Pieces;
                    }
                    else if (slipItems[i].ItemCode == "AD" && Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                    {
                        intAlterationCount = intAlterationCount + slipItems[i].Pieces;
                    }
                }

                // Nothing is printed or logged when the printer name does not match, so calling
                // this method for other printers is harmless.
                if (Common.SettingInfo.TagPrinterName.Contains("Star700"))
                {
                    if (boPrintDCTag == true && Common.SettingInfo.TagPrinterOption.Contains("S"))
                    {
                        // Drops the option's first character. The remainder supplies the first
                        // field of every line and is also the helper program's argument.
                        string StarDevice = Common.SettingInfo.TagPrinterOption.Substring(1);

                        int intLDCount = 0;
                        int intDCCount = 0;

                        if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                        {
                            // The DC count is whatever is left after the LD pieces. For example, 8
                            // pieces with 3 LD pieces give 5 DC tags.
                            intLDCount = slip.LDPcs;
                            intDCCount = (slip.Pieces - slip.LDPcs);
                        }
                        else
                        {
                            intLDCount = slip.LDPcs;
                            intDCCount = (slip.Pieces - slip.LDPcs);
                        }


                        #region standard printing

                        string currDir = Directory.GetCurrentDirectory();
                        string path = "parameter.txt";
                        currDir = @"C:\Global\";
                        // The tag file lives at a fixed folder and name that the helper program
                        // reads. The folder assigned here is also where the helper program is
                        // looked up.
                        string strFile = Path.Combine(currDir, path);


                        string strLine = "";
                        strLine = StarDevice.Substring(0, 1);
                        strLine = strLine + ",";

                        // Zero-pads the invoice number to six digits, so 1234 becomes "001234".
                        strLine = strLine + string.Format("{0:D6}", Page_invoiceNo);
                        strLine = strLine + ",";


                        // The name adds two comma-separated fields, last name and first name. This
                        // is why the phone number later lands at index 4 when the line is split on
                        // commas.
                        int intLen = customer.LastName.Length + customer.FirstName.Length;
                        string[] tag_dueDate;

                        // For short names the padding makes the name part exactly 14 characters
                        // including the comma. For example, "DOE" and "JOHN" give intLen 7:
                        // "DOE,JOHN" is 8 characters, and 6 spaces are added.
                        if (intLen < 14)
                        {
                            strLine = strLine + customer.LastName.ToUpper();
                            strLine = strLine + ",";
                            strLine = strLine + customer.FirstName.ToUpper();
                            strLine = strLine.PadRight(strLine.Length + (13 - intLen));
                        }
                        else
                        {
                            string str = "";
                            // Long names are cut to 14 letters plus the comma, giving 15
                            // characters. A last name over 14 letters leaves the first-name field
                            // empty, but the field still exists, so field positions stay the same.
                            if (customer.LastName.Length > 14)
                            {
                                str = customer.LastName.Substring(0, 14) + ",";
                            }
                            else
                            {
                                str = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                            }
                            strLine = strLine + str;
                        }

                        strLine = strLine + ",";
                        // Only the stored last part of the phone number is printed, behind a fixed
                        // mask.
                        strLine = strLine + "xxx-xxx-" + customer.PhoneLast;
                        strLine = strLine + ",";

                        strLine = strLine + lblDueDay.Content.ToString();
                        strLine = strLine + " ";
                        // The due date label is split on '/' and only the first two parts are
                        // kept, each padded to two digits. For example, "3/7/…" becomes "03/07". A
                        // non-numeric part makes Convert.ToInt16 throw, which is handled by the
                        // catch below.
                        tag_dueDate = lblDueDate.Content.ToString().Split('/');
                        tag_dueDate[0] = string.Format("{0:D2}", Convert.ToInt16(tag_dueDate[0]));
                        tag_dueDate[1] = string.Format("{0:D2}", Convert.ToInt16(tag_dueDate[1]));
                        strLine = strLine + tag_dueDate[0] + "/" + tag_dueDate[1];

                        strLine = strLine + ",";

                        // Invariant culture keeps the weekday abbreviation and date separator the
                        // same on every machine. The line ends with a comma, which leaves an empty
                        // last field when it is split.
                        strLine = strLine + DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                        strLine = strLine + " ";
                        strLine = strLine + DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture);
                        strLine = strLine + ",";

                        // The writers below open the file in append mode. Deleting it first keeps
                        // tags from an earlier slip out of this print run.
                        File.Delete(strFile);

                        // In edit mode, the tag counts come from the edited totals instead of the
                        // slip's pieces. GALNORO prints all of them as LD tags, so the DC loop is
                        // skipped there.
                        if (Page_boEditMode == true)
                        {
                            if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                            {
                                intLDCount = EditedNoDCTag + EditedNoShirtTag;
                                intDCCount = 0;
                            }
                            else
                            {
                                // Outside the special-cased business, edited DC tags and edited
                                // shirt tags map directly to the DC and LD counts.
                                intDCCount = EditedNoDCTag;
                                intLDCount = EditedNoShirtTag;
                            }
                        }

                        // A TagOptions value of 2 skips the DC tags and a value of 1 skips the LD
                        // tags. Any other value prints both.
                        if (Common.Options.TagOptions != 2)
                        {
                            // Keeps the unmodified line, so plain DC tags and the later LD tags
                            // can start again from it after a field has been replaced.
                            string strA = strLine;
                            for (int j = 0; j < intDCCount; j++)
                            {
                                // Tags are assigned in priority order: alterations, then
                                // press-only, then plain DC. For example, 5 DC tags with 1
                                // alteration and 2 press-only pieces produce AL, PO, PO, DC, DC.
                                if (intAlterationCount > 0)
                                {
                                    if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                                    {
                                        // Index 4 is the phone field, counted after device,
                                        // invoice, last name and first name. Replacing it prints
                                        // the service text in place of the masked phone.
                                        string[] arrLine = strLine.Split(',');
                                        strLine = "";
                                        for (int i1 = 0; i1 < arrLine.Count(); i1++)
                                        {
                                            if (i1 == 4)
                                            {
                                                strLine = strLine + "AL ONLY,";
                                            }
                                            else
                                            {
                                                strLine = strLine + arrLine[i1] + ",";
                                            }
                                        }

                                        intAlterationCount--;
                                        // Prefixing "AL ONLY" adds a trailing comma after the last
                                        // field, so "strLine" ends in ",,". Dropping that last
                                        // comma keeps the field count the same as the unmodified
                                        // line.
                                        strLine = strLine.Substring(0, strLine.Length - 1);
                                    }
                                    else
                                    {
                                        intAlterationCount--;
                                    }

                                    strDC = "AL";
                                }
                                else if (intPressOnlyCount > 0)
                                {
                                    if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                                    {
                                        // Works the same way as the alteration case. The line may
                                        // already hold "AL ONLY" from an earlier tag, but index 4
                                        // is replaced again, so only the current service text
                                        // appears.
                                        string[] arrLine = strLine.Split(',');
                                        strLine = "";
                                        for (int i1 = 0; i1 < arrLine.Count(); i1++)
                                        {
                                            if (i1 == 4)
                                            {
                                                strLine = strLine + "Press ONLY,";
                                            }
                                            else
                                            {
                                                strLine = strLine + arrLine[i1] + ",";
                                            }
                                        }

                                        intPressOnlyCount--;
                                        // Removes the doubled trailing comma created by the
                                        // rebuild, the same way as in the alteration branch.
                                        strLine = strLine.Substring(0, strLine.Length - 1);
                                    }
                                    else
                                    {
                                        intPressOnlyCount--;
                                    }

                                    strDC = "PO";
                                }
                                else
                                {
                                    // Restoring the saved line puts the phone number back after
                                    // any earlier alteration or press-only tags.
                                    strLine = strA;
                                    strDC = "DC";
                                }
                                string strTmp = "";
                                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                                {
                                    // GALNORO writes the service code ("AL", "PO" or "DC") in its
                                    // own field. Others write a fixed "DC" and rely on the
                                    // replaced fifth field instead.
                                    strTmp = strLine + "LD," + strDC + ",1,01/01/2000,";
                                }
                                else
                                {
                                    strTmp = strLine + "DC,,1,01/01/2000,";
                                }
                                // The file is opened and closed for each tag, so every line is
                                // written to disk before the next one is appended.
                                using (StreamWriter sw = new StreamWriter(strFile, true))
                                {
                                    sw.WriteLine(strTmp);
                                }
                            }
                            // If the last DC tag was an alteration or press-only tag, strLine
                            // still carries the replaced field. Restoring it keeps that text off
                            // the LD tags.
                            strLine = strA;
                        }

                        if (Common.Options.TagOptions != 1)
                        {
                            for (int i = 0; i < intLDCount; i++)
                            {
                                // Shirt tags build on "strLine", restored to the plain line after
                                // the DC loop.
                                string strTmp1 = strLine + "LD,";
                                // Without box pieces, each shirt tag uses the next starch level
                                // that still has a count, in the order NO, LGT, MED, HVY, EXT. A
                                // fixed placeholder is used once all levels are used up.
                                if (Page_intBoxPcs == 0)
                                {
                                    // The special-cased business always marks shirt tags as LD and
                                    // ignores the starch counters, so they are not decremented
                                    // here.
                                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                                    {
                                        strTmp1 = strTmp1 + "LD,1,01/01/2000,";
                                    }
                                    else
                                    {
                                        if (intNoStarch != 0)
                                        {
                                            strTmp1 = strTmp1 + "NO,1,01/01/2000,";
                                            intNoStarch--;
                                        }
                                        else if (intLgtStarch != 0)
                                        {
                                            strTmp1 = strTmp1 + "LGT,1,01/01/2000,";
                                            intLgtStarch--;
                                        }
                                        else if (intMedStarch != 0)
                                        {
                                            strTmp1 = strTmp1 + "MED,1,01/01/2000,";
                                            intMedStarch--;
                                        }
                                        else if (intHvyStarch != 0)
                                        {
                                            strTmp1 = strTmp1 + "HVY,1,01/01/2000,";
                                            intHvyStarch--;
                                        }
                                        else if (intExtHvyStarch != 0)
                                        {
                                            strTmp1 = strTmp1 + "EXT,1,01/01/2000,";
                                            intExtHvyStarch--;
                                        }
                                        else
                                            strTmp1 = strTmp1 + "---,1,01/01/2000,";
                                    }
                                }
                                else
                                {
                                    if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                                    {
                                        strTmp1 = strTmp1 + "LD,1,01/01/2000,";
                                    }
                                    else
                                    {
                                        // With box pieces, each starch level first uses up its box
                                        // count and prints a "-BX" code, then falls back to the
                                        // plain code. For example, intMedStarch 3 with intMedBox 1
                                        // gives MD-BX, MED, MED.
                                        if (intNoStarch != 0)
                                        {
                                            // NO
                                            if (intNoBox != 0)
                                            {
                                                // A box count is only reduced together with its
                                                // starch count. A box count left over after its
                                                // starch level reaches zero is never printed.
                                                strTmp1 = strTmp1 + "NO-BX,1,01/01/2000,";
                                                intNoStarch--;
                                                intNoBox--;
                                            }
                                            else
                                            {
                                                strTmp1 = strTmp1 + "NO,1,01/01/2000,";
                                                intNoStarch--;
                                            }
                                        }
                                        else if (intLgtStarch != 0)
                                        {
                                            // LGT
                                            if (intLgtBox != 0)
                                            {
                                                strTmp1 = strTmp1 + "LT-BX,1,01/01/2000,";
                                                intLgtStarch--;
                                                intLgtBox--;
                                            }
                                            else
                                            {
                                                strTmp1 = strTmp1 + "LGT,1,01/01/2000,";
                                                intLgtStarch--;
                                            }
                                        }
                                        else if (intMedStarch != 0)
                                        {
                                            // Med
                                            if (intMedBox != 0)
                                            {
                                                strTmp1 = strTmp1 + "MD-BX,1,01/01/2000,";
                                                intMedStarch--;
                                                intMedBox--;
                                            }
                                            else
                                            {
                                                strTmp1 = strTmp1 + "MED,1,01/01/2000,";
                                                intMedStarch--;
                                            }
                                        }
                                        else if (intHvyStarch != 0)
                                        {
                                            // Heavy
                                            if (intHvyBox != 0)
                                            {
                                                strTmp1 = strTmp1 + "HV-BX,1,01/01/2000,";
                                                intHvyStarch--;
                                                intHvyBox--;
                                            }
                                            else
                                            {
                                                strTmp1 = strTmp1 + "HVY,1,01/01/2000,";
                                                intHvyStarch--;
                                            }
                                        }
                                        else if (intExtHvyStarch != 0)
                                        {
                                            // Extra Heavy
                                            if (intExtHvyBox != 0)
                                            {
                                                strTmp1 = strTmp1 + "EX-BX,1,01/01/2000,";
                                                intExtHvyStarch--;
                                                intExtHvyBox--;
                                            }
                                            else
                                            {
                                                strTmp1 = strTmp1 + "EXT,1,01/01/2000,";
                                                intExtHvyStarch--;
                                            }
                                        }
                                        else
                                            strTmp1 = strTmp1 + "  ,1,01/01/2000,";
                                    }
                                }

                                // Each shirt tag is appended after all DC tags, so the file lists
                                // DC lines first and LD lines second.
                                using (StreamWriter sw = new StreamWriter(strFile, true))
                                {
                                    sw.WriteLine(strTmp1);
                                }
                            }
                        }

                        // The helper only runs when at least one tag line was written. Otherwise
                        // the file stays deleted or empty.
                        if (intDCCount + intLDCount > 0)
                        {
                            // GALNORO uses a different helper program. Both are run with the
                            // device letter string taken from the tag printer option.
                            string exeFile = Path.Combine(currDir, "ts.exe");
                            if (Common.BusinessInfo.BusinessName.ToUpper().Contains("GALNORO"))
                            {
                                exeFile = Path.Combine(currDir, "tsl.exe");
                            }

                            System.Diagnostics.ProcessStartInfo StartInfo = new System.Diagnostics.ProcessStartInfo();
                            StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                            StartInfo.FileName = exeFile;
                            StartInfo.Arguments = StarDevice;
                            StartInfo.UseShellExecute = false;
                            System.Diagnostics.Process Proc = new System.Diagnostics.Process();
                            Proc.StartInfo = StartInfo;
                            // WaitForExit blocks the calling thread until the helper ends, so the
                            // method returns only after the helper program has finished.
                            Proc.Start();
                            Proc.WaitForExit();
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a bad due date part or a missing helper program, is
                // logged with a "Star700" prefix. The method then stops, and any lines already
                // written stay in the tag file.
                Common.GlobalModules.writeMessageToFile("Star700 - " + ex.ToString());
            }
        }


        /// <summary>
        /// Clears the global prepay hold amount, invoice list, payment type and flag together, so
        /// no held prepayment carries over.
        /// </summary>
        private void GlobalPrepayValueReset()
        {
            Common.GlobalValue.PrepayHoldAmount = 0;
            Common.GlobalValue.PrepayHoldInvoices = "";
            Common.GlobalValue.PrepayHoldPayType = 0;
            Common.GlobalValue.boPrepayHold = false;
        }
    }
}
