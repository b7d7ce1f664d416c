/*
 * Builds the header block of a printed ticket as one string from BusinessInfo, with
 * RawPrinterHelper control strings placed before the text to reset, center, enlarge and emphasize
 * it. Both overloads share the same name-wrapping step: two exact names get fixed line breaks, and
 * a single-line name over 20 characters is split on spaces and broken into two lines according to
 * its word count. The parameterless version then appends the phone, address and city line, with a
 * separate phone layout when the header contains "GAMMA LAUNDRY". The int overload appends those
 * lines only when parKind is 0 and otherwise returns the name alone.
 */
using Microsoft.Win32;
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using POSLink;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using WebCam_Capture;
using System.Printing;
using MainModule.Common;
using System.Speech.Synthesis;





namespace MainModule.Drop
{
    public partial class DropOffNew : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns the full header: the wrapped business name in big centered characters, then the
        /// phone, the street address and "City State Zipcode", each ending in "\n".
        /// </summary>
        private string getBusinessInfo42()
        {
            string myTicket = "";
            string BusinessName = "";
            // The comparison is case-insensitive through ToUpper, so any casing of these two names
            // gets its fixed two-line form.
            if (BusinessInfo.BusinessName.ToUpper() == "ALPHA GARMENT CARE")
            {
                BusinessName = "ALPHA\nGARMENT CARE";
            }
            else if (BusinessInfo.BusinessName.ToUpper() == "BETA FABRIC SERVICE")
            {
                BusinessName = "BETA FABRIC\nSERVICE";
            }
            else if ((BusinessInfo.BusinessName.Length > 20) && (!BusinessInfo.BusinessName.Contains("\n")))
            {
                // Splitting on single spaces means repeated spaces produce empty words, and those
                // count toward the word total below.
                string[] arrBusinessName = BusinessInfo.BusinessName.Split(' ');
                if (arrBusinessName.Length == 3)
                {
                    // Three words break after the second, for example "Quickclean Dry Cleaners"
                    // becomes "Quickclean Dry\nCleaners".
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + "\n" + arrBusinessName[2].Trim();
                }
                else if (arrBusinessName.Length == 4)
                {
                    // Four words break evenly, for example "Crystal Clean Dry Cleaners" (26
                    // characters) becomes "Crystal Clean\nDry Cleaners".
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + "\n" + arrBusinessName[2].Trim() + " " + arrBusinessName[3].Trim();
                }
                else if (arrBusinessName.Length == 5)
                {
                    // Count() sums the untrimmed character counts of the first four words. For
                    // "Best Quality Dry Clean Shop" that is 4+7+3+5=19, which is over 16, so the
                    // break comes after the third word: "Best Quality Dry\nClean Shop". A shorter
                    // total keeps four words on the first line.
                    if (arrBusinessName[0].Count() + arrBusinessName[1].Count() + arrBusinessName[2].Count() + arrBusinessName[3].Count() > 16)
                    {
                        BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + "\n" + arrBusinessName[3].Trim() + " " + arrBusinessName[4].Trim();
                    }
                    else
                    {
                        BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + " " + arrBusinessName[3].Trim() + "\n" + arrBusinessName[4].Trim();
                    }
                }
                else if (arrBusinessName.Length == 6)
                {
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + "\n" + arrBusinessName[3].Trim() + " " + arrBusinessName[4].Trim() + " " + arrBusinessName[5].Trim();
                }
                else
                {
                    // Two words, or seven or more, are left on one unbroken line.
                    BusinessName = BusinessInfo.BusinessName;
                }
            }
            else if ((BusinessInfo.BusinessName.Length > 24) && (SettingInfo.InvoiceType == 20))
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            else if (BusinessInfo.BusinessName.Contains("\n"))
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            else
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            // myTicket is still empty here, so both branches begin the header with the same clear,
            // center and big-character sequence.
            if (BusinessInfo.BusinessName.ToUpper() == "ALPHA GARMENT CARE")
            {
                myTicket = myTicket + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessName + "\n";
            }
            else
            {
                myTicket = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessName + "\n";
            }
            // The test runs on the built string after wrapping, so a name broken between "GAMMA"
            // and "LAUNDRY" does not match. When it matches, the phone is printed in double width
            // and a fixed centered, emphasized location line follows it.
            if (myTicket.ToUpper().Contains("GAMMA LAUNDRY"))
            {
                myTicket = myTicket + RawPrinterHelper.escDoubleWidth + BusinessInfo.PhoneNo + "\n";
                myTicket = myTicket + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escCenter + "SAMPLE PLAZA MALL\n";

            }
            if (!myTicket.ToUpper().Contains("GAMMA LAUNDRY"))
            {
                // Every other name turns big characters off before the phone, so the phone prints
                // at normal size under the enlarged name.
                myTicket = myTicket + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            }
            // Big characters are turned off again here, which also covers the double-width path.
            // Emphasis is switched on for both the address and the city/state/zip line.
            myTicket = myTicket + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + BusinessInfo.Address + "\n";
            myTicket = myTicket + RawPrinterHelper.escEmpOn + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            return myTicket;
        }
        /// <summary>
        /// Wraps the name with the same rules as the parameterless version, then uses parKind to
        /// choose how much contact detail follows it.
        /// </summary>
        private string getBusinessInfo42(int parKind)
        {
            string myTicket = "";
            string BusinessName = "";
            if (BusinessInfo.BusinessName.ToUpper() == "ALPHA GARMENT CARE")
            {
                BusinessName = "ALPHA\nGARMENT CARE";
            }
            else if (BusinessInfo.BusinessName.ToUpper() == "BETA FABRIC SERVICE")
            {
                BusinessName = "BETA FABRIC\nSERVICE";
            }
            else if ((BusinessInfo.BusinessName.Length > 20) && (!BusinessInfo.BusinessName.Contains("\n")))
            {
                string[] arrBusinessName = BusinessInfo.BusinessName.Split(' ');
                if (arrBusinessName.Length == 3)
                {
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + "\n" + arrBusinessName[2].Trim();
                }
                else if (arrBusinessName.Length == 4)
                {
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + "\n" + arrBusinessName[2].Trim() + " " + arrBusinessName[3].Trim();
                }
                else if (arrBusinessName.Length == 5)
                {
                    if (arrBusinessName[0].Count() + arrBusinessName[1].Count() + arrBusinessName[2].Count() + arrBusinessName[3].Count() > 16)
                    {
                        BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + "\n" + arrBusinessName[3].Trim() + " " + arrBusinessName[4].Trim();
                    }
                    else
                    {
                        BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + " " + arrBusinessName[3].Trim() + "\n" + arrBusinessName[4].Trim();
                    }
                }
                else if (arrBusinessName.Length == 6)
                {
                    BusinessName = arrBusinessName[0].Trim() + " " + arrBusinessName[1].Trim() + " " + arrBusinessName[2].Trim() + "\n" + arrBusinessName[3].Trim() + " " + arrBusinessName[4].Trim() + " " + arrBusinessName[5].Trim();
                }
                else
                {
                    BusinessName = BusinessInfo.BusinessName;
                }
            }
            else if ((BusinessInfo.BusinessName.Length > 24) && (SettingInfo.InvoiceType == 20))
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            else if (BusinessInfo.BusinessName.Contains("\n"))
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            else
            {
                BusinessName = BusinessInfo.BusinessName;
            }
            if (BusinessInfo.BusinessName.ToUpper() == "ALPHA GARMENT CARE")
            {
                myTicket = myTicket + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessName + "\n";
            }
            else
            {
                myTicket = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessName + "\n";
            }
            // Only 0 appends the phone, address and city lines. Any other value returns just the
            // enlarged name, with no big-character-off sequence after it.
            if (parKind == 0)
            {
                myTicket = myTicket + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                myTicket = myTicket + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + BusinessInfo.Address + "\n";
                myTicket = myTicket + RawPrinterHelper.escEmpOn + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            }
            return myTicket;
        }
    }
}
