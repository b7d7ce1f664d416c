// DropOffRoyal.xaml.cs
using System;

namespace MainModule.Royal.Drop
{
public partial class DropOffRoyal : System.Windows.Controls.UserControl
{
/// <summary>
/// Builds three raw printer strings from the page state: a customer copy (bodyCopy), a store copy
/// (shirtCopy) and a shirt ticket (shirtString). Then, depending on the edit, reprint, hold and
/// quick flags, it saves the invoice, prints the chosen copies, writes a tag parameter file for an
/// external tag program, moves to the next window and records the deposit. The invoice number is
/// not settled while the strings are built, so marker text is swapped for it just before printing.
/// </summary>
private void PrintNoSeperate()
{
// Every step below runs inside this try. Any exception skips all remaining steps, including index
// errors from malformed date, name or label text. Work already done, such as a saved invoice or
// printed copies, is left as it is.
try
{
    // Calculate the pickup date (elite version)
    string pickupDateElite = getPickupDateElite();
    
    // Check if the deposit is non-zero
    if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
    {
        // Process deposit (calls external function)
        if (!processDeposit())
            return;
    }
    else
    {
        // If there is no deposit data, clear the deposit info
        if (slip.DepositCash + slip.DepositCredit + slip.DepositCheck > 0)
        {
            // The label reads zero but the slip still carries cash, card or check deposit amounts.
            // They are cleared so the slip matches the screen before any totals are printed from
            // it.
            clearDepositFromSlipNSlipItems();
        }
    }
    
    // Reorder item groups and check total pieces
    reOrderingItemGroup();
    // Item groups are reordered before this check, so the body builders later read them in print
    // order. The check compares the label text with "0"; returning here leaves the slip and
    // invoice unsaved.
    if (lblTotalPcs.Content.ToString() == "0")
    {
        // Display warning if no items selected
        new MainModule.Common.dlgOK() { StrInformation = "You didn't select any items!" }.ShowDialog();
        return;
    }
    
    // Check invoice status
    checkInvoiceStatus();
    
    // Build various header and content strings for printing
    string dashString = "";    // header shared by all copies
    string bodyString = "";    // item list
    string summaryString = ""; // totals
    string logoHeader = "";    // logo escape sequence
    string shirtString = "";   // shirt copy
    
    // If logo printing is enabled, add an escape sequence for the logo
    if (MainModule.Common.Options.LogoPrint == 1 || MainModule.Common.Options.LogoPrint == 2)
    {
        // The logo header is built only when LogoPrint is 1 or 2. It is a printer reset and
        // centering, followed by a fixed run of control characters, the text "G1" and two more
        // control characters, all sent unchanged. The LogoPrint check further down decides where
        // this header goes.
        logoHeader = logoHeader + MainModule.Common.RawPrinterHelper.escClear 
            + MainModule.Common.RawPrinterHelper.escCenter 
            + Microsoft.VisualBasic.Strings.Chr(29).ToString() 
            + "(L" 
            + Microsoft.VisualBasic.Strings.Chr(6).ToString() 
            + Microsoft.VisualBasic.Strings.Chr(0).ToString() 
            + Microsoft.VisualBasic.Strings.Chr(48).ToString() 
            + Microsoft.VisualBasic.Strings.Chr(69).ToString();
        logoHeader = logoHeader + "G1";
        logoHeader = logoHeader + Microsoft.VisualBasic.Strings.Chr(1).ToString() + Microsoft.VisualBasic.Strings.Chr(1).ToString();
    }
    
    // Initialize business name string for header
    string businessNameStr = "";
    
    // Build delivery header if customer delivery flag is set
    if (customer.Delivery == "True" || boDelivery)
    {
        // On a delivery order, only a business name containing this specific text gets a large
        // centered delivery banner ahead of the name. For every other business dashString stays
        // empty here, and delivery shows only in the footer block near the end.
        if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("ALPHA GARMENT STUDIO"))
        {
            dashString = MainModule.Common.RawPrinterHelper.escClear +
                         MainModule.Common.RawPrinterHelper.escCenter +
                         MainModule.Common.RawPrinterHelper.escBigCharOn +
                         "\n***** DELIVERY *****\n\n";
        }
    }
    
    // Process business name to produce formatted header string
    if (MainModule.Common.BusinessInfo.BusinessName == "100 EXAMPLE STORE")
    {
        // For this exact name the line break is set by hand, so the big-character name prints as
        // two centered lines.
        businessNameStr = "100 EXAMPLE\nSTORE";
        dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                    MainModule.Common.RawPrinterHelper.escCenter +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    businessNameStr.ToUpper() + "\n";
    }
    else if (MainModule.Common.BusinessInfo.BusinessName.Length > 24 &&
             !MainModule.Common.BusinessInfo.BusinessName.Contains("\n"))
    {
        // Split business name into parts and format accordingly
        string[] parts = MainModule.Common.BusinessInfo.BusinessName.Split(' ');
        // Names over 24 characters with no embedded line break are wrapped by word count, because
        // big characters fit fewer per line. Split uses single spaces, so a double space yields an
        // empty word that still counts toward parts.Length. With three words the break falls after
        // the second, so "AAA BBB CCC" becomes "AAA BBB\nCCC".
        if (parts.Length == 3)
        {
            businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + "\n" + parts[2].Trim();
        }
        else if (parts.Length == 4)
        {
            businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + "\n" + parts[2].Trim() + " " + parts[3].Trim();
        }
        else if (parts.Length == 5)
        {
            // Enumerable.Count over a string counts its characters. With word lengths 5, 5, 4 and
            // 4 the sum is 18, which exceeds 16, so the break goes after the third word. With 3,
            // 3, 4 and 4 (sum 14) the first four words share a line and the fifth wraps.
            if (System.Linq.Enumerable.Count(parts[0]) + System.Linq.Enumerable.Count(parts[1]) +
                System.Linq.Enumerable.Count(parts[2]) + System.Linq.Enumerable.Count(parts[3]) > 16)
            {
                businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + " " + parts[2].Trim() + "\n" + parts[3].Trim() + " " + parts[4].Trim();
            }
            else
            {
                businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + " " + parts[2].Trim() + " " + parts[3].Trim() + "\n" + parts[4].Trim();
            }
        }
        else if (parts.Length == 6)
        {
            businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + " " + parts[2].Trim() + "\n" + parts[3].Trim() + " " + parts[4].Trim() + " " + parts[5].Trim();
        }
        else
        {
            // Any other word count (one, two, or seven and more) prints the name unsplit and
            // leaves wrapping to the printer.
            businessNameStr = MainModule.Common.BusinessInfo.BusinessName;
        }
        // This override for one specific name runs after the word-count split and replaces its
        // result, putting two words on the first line and three on the second. It reads parts[0]
        // to parts[4], so it needs at least five words.
        if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("JANE SAMPLE"))
        {
            businessNameStr = parts[0].Trim() + " " + parts[1].Trim() + "\n" + parts[2].Trim() + " " + parts[3].Trim() + " " + parts[4].Trim();
        }
        // Type 501 prints the name left-aligned, emphasized and indented by one space; all other
        // types center it.
        if (MainModule.Common.SettingInfo.InvoiceType == 501)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escLeft +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        " " + businessNameStr.ToUpper() + "\n";
        }
        else
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escCenter +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        businessNameStr.ToUpper() + "\n";
        }
    }
    else if (MainModule.Common.BusinessInfo.BusinessName.Length > 24 &&
             MainModule.Common.SettingInfo.InvoiceType == 20)
    {
        // This branch is reached only for type 20 names over 24 characters that contain a line
        // break, because the branch above takes long names without one. The name prints exactly as
        // stored.
        businessNameStr = MainModule.Common.BusinessInfo.BusinessName;
        dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                    MainModule.Common.RawPrinterHelper.escCenter +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    businessNameStr.ToUpper() + "\n";
    }
    else if (MainModule.Common.BusinessInfo.BusinessName.Contains("\n"))
    {
        // A name carrying its own line break prints as stored, so the stored break decides where
        // it wraps.
        businessNameStr = MainModule.Common.BusinessInfo.BusinessName;
        dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                    MainModule.Common.RawPrinterHelper.escCenter +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    businessNameStr.ToUpper() + "\n";
    }
    else if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("XY CITYWIDE SERVICE"))
    {
        // Any name containing this text is replaced with a fixed two-line form, whatever else the
        // stored name holds.
        businessNameStr = "XY CITYWIDE\nSERVICE";
        dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                    MainModule.Common.RawPrinterHelper.escCenter +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    businessNameStr.ToUpper() + "\n";
    }
    else
    {
        businessNameStr = MainModule.Common.BusinessInfo.BusinessName;
        // This exact name gets a fixed line break. Its mixed case is turned back to capitals by
        // the ToUpper calls below.
        if (businessNameStr == "500 ELM ST WASHHOUSE")
        {
            businessNameStr = "500 ELM St\nWASHHOUSE";
        }
        if (MainModule.Common.SettingInfo.InvoiceType == 501)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escLeft +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        " " + businessNameStr.ToUpper() + "\n";
        }
        // Type 502 prints the name centered and emphasized. Other types print it centered.
        else if (MainModule.Common.SettingInfo.InvoiceType == 502)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escCenter +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        " " + businessNameStr.ToUpper() + "\n";
        }
        else
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escCenter +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        businessNameStr.ToUpper() + "\n";
        }
    }
    
    // Append logo header if logo printing is enabled
    if (MainModule.Common.Options.LogoPrint == 1)
    {
        // With LogoPrint 1 the logo prints above the name header. With 2 the logo replaces
        // everything built so far, including any delivery banner, so only the logo identifies the
        // store.
        dashString = logoHeader + dashString;
    }
    else if (MainModule.Common.Options.LogoPrint == 2)
    {
        dashString = logoHeader;
    }
    
    // Append Endline3 (if present) for location 1
    if (MainModule.Common.Options.Endline3 != "" && MainModule.Common.Options.Endline3Location == 1)
    {
        // Location 1 puts Endline3 in the header, emphasized and double width. Every copy starts
        // with dashString, so it appears on all of them; location 0 prints it in the footers
        // instead.
        dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                    MainModule.Common.RawPrinterHelper.escCenter +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    MainModule.Common.RawPrinterHelper.escDoubleWidth +
                                    MainModule.Common.Options.Endline3 + "\n";
    }
    
    // Append business address and phone based on invoice type
    if (MainModule.Common.SettingInfo.InvoiceType == 501)
    {
        // Types 501 and 502 turn big characters off, then print the address, city line and phone,
        // each indented by two spaces and emphasized.
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    "  " + MainModule.Common.BusinessInfo.Address + "\n";
        dashString = dashString + "  " + MainModule.Common.BusinessInfo.City + " " +
                                    MainModule.Common.BusinessInfo.State + " " +
                                    MainModule.Common.BusinessInfo.Zipcode + "\n";
        dashString = dashString + "  " + MainModule.Common.BusinessInfo.PhoneNo + "\n";
        // Endline3 is repeated under the address only when it is longer than 3 characters and
        // contains "LIC" or "DCA" in any case. It therefore prints here even if location 1 already
        // put it in the header above.
        if (MainModule.Common.Options.Endline3.Length > 3)
        {
            if (MainModule.Common.Options.Endline3.ToUpper().Contains("LIC") ||
                MainModule.Common.Options.Endline3.ToUpper().Contains("DCA"))
            {
                dashString = dashString + "  " + MainModule.Common.Options.Endline3 + "\n";
            }
        }
        dashString = dashString + "\n";
    }
    else if (MainModule.Common.SettingInfo.InvoiceType == 502)
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    "  " + MainModule.Common.BusinessInfo.Address + "\n";
        dashString = dashString + "  " + MainModule.Common.BusinessInfo.City + " " +
                                    MainModule.Common.BusinessInfo.State + " " +
                                    MainModule.Common.BusinessInfo.Zipcode + "\n";
        dashString = dashString + "  " + MainModule.Common.BusinessInfo.PhoneNo + "\n";
        if (MainModule.Common.Options.Endline3.Length > 3)
        {
            if (MainModule.Common.Options.Endline3.ToUpper().Contains("LIC") ||
                MainModule.Common.Options.Endline3.ToUpper().Contains("DCA"))
            {
                dashString = dashString + "  " + MainModule.Common.Options.Endline3 + "\n";
            }
        }
        dashString = dashString + "\n";
    }
    else
    {
        // The length test counts address, newline, city, state and zip together. Over 45
        // characters, the address and the city line go on separate lines; otherwise they are
        // joined by a space on one line. A 30-character address plus the newline and a
        // 16-character city line totals 47, so it splits.
        if ((MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City +
            " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode).Length > 45)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                                        MainModule.Common.BusinessInfo.Address + "\n" +
                                        MainModule.Common.BusinessInfo.City + " " +
                                        MainModule.Common.BusinessInfo.State + " " +
                                        MainModule.Common.BusinessInfo.Zipcode + "\n";
        }
        else
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                                        MainModule.Common.BusinessInfo.Address + " " +
                                        MainModule.Common.BusinessInfo.City + " " +
                                        MainModule.Common.BusinessInfo.State + " " +
                                        MainModule.Common.BusinessInfo.Zipcode + "\n";
        }
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                                    MainModule.Common.BusinessInfo.PhoneNo + "\n";
        // Type 20 omits this blank separator line and the others guarded by the same type check,
        // which gives a shorter ticket.
        if (MainModule.Common.SettingInfo.InvoiceType != 20)
        {
            dashString = dashString + "\n";
        }
    }
    
    // Build barcode header with a placeholder for the invoice number
    string barcodeData;
    // "QQQQQQQQ" marks where the barcode text goes, because the invoice number can still change
    // before printing. It is swapped out in all three strings near the end. The text printed after
    // escBarcodeNo later becomes a type letter followed by the invoice number.
    if (MainModule.Common.SettingInfo.InvoiceType == 501 || MainModule.Common.SettingInfo.InvoiceType == 502)
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escCenter;
        barcodeData = "QQQQQQQQ";
    }
    else
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escCenter;
        barcodeData = "QQQQQQQQ";
    }
    
    // The readable barcode line gets "E" appended in edit mode and "Q" in quick mode. Only the
    // eight-letter marker before the suffix is swapped later, so the suffix stays in the output.
    if (Page_boEditMode)
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBarcodeNo + barcodeData + "E";
    }
    else if (Page_boQuickMode)
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBarcodeNo + barcodeData + "Q";
    }
    else
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBarcodeNo + barcodeData;
    }
    dashString = dashString + "\n";
    
    if (MainModule.Common.SettingInfo.InvoiceType == 501 || MainModule.Common.SettingInfo.InvoiceType == 502)
    {
        // For types 501 and 502, the barcode itself is left out when the formatted business name
        // contains "34". The "B" before the marker forms "BQQQQQQQQ", which the final swap turns
        // into the bare invoice number rather than the lettered code.
        if (!businessNameStr.ToUpper().Contains("34"))
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escBarcodeHeight +
                                        MainModule.Common.RawPrinterHelper.escBarcodeBegin +
                                        "B" + barcodeData +
                                        MainModule.Common.RawPrinterHelper.escBarcodeEnd +
                                        MainModule.Common.RawPrinterHelper.escClear;
        }
    }
    else
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBarcodeHeight +
                                    MainModule.Common.RawPrinterHelper.escBarcodeBegin +
                                    "B" + barcodeData +
                                    MainModule.Common.RawPrinterHelper.escBarcodeEnd +
                                    MainModule.Common.RawPrinterHelper.escClear;
    }
    if (MainModule.Common.SettingInfo.InvoiceType != 20)
    {
        dashString = dashString + "\n";
    }
    
    // Append customer info in header (varies on invoice type)
    if (MainModule.Common.SettingInfo.InvoiceType == 501 || MainModule.Common.SettingInfo.InvoiceType == 502)
    {
        // Types 501 and 502 print the customer name, then the optional address, then the phone,
        // each indented one space. The other types print the phone before the address.
        dashString = dashString + MainModule.Common.RawPrinterHelper.escLeft +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    " " + customer.LastName + ", " + customer.FirstName + "\n";
        // printAddress 1 always prints the customer address. 2 prints it only when the trimmed
        // address is longer than one character. Any other value prints no address.
        if (MainModule.Common.SettingInfo.printAddress == 1 ||
            (MainModule.Common.SettingInfo.printAddress == 2 && customer.Address.Trim().Length > 1))
        {
            string addressCopy = customer.Address;
            if (customer.Address2.Length > 0)
            {
                // When Address2 is set, Regex.Replace removes its text from Address, treating
                // Address2 as a regular expression pattern. Address2 then prints on its own line,
                // and city, state and zip are not printed on this path.
                dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                            MainModule.Common.RawPrinterHelper.escBigCharOn +
                                            MainModule.Common.RawPrinterHelper.escEmpOn +
                                            " " + System.Text.RegularExpressions.Regex.Replace(addressCopy, customer.Address2, "") + "\n";
                dashString = dashString + " " + customer.Address2 + "\n";
                dashString = dashString + MainModule.Common.RawPrinterHelper.escClear;
            }
            else
            {
                dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                            MainModule.Common.RawPrinterHelper.escBigCharOn +
                                            MainModule.Common.RawPrinterHelper.escEmpOn +
                                            " " + customer.Address + "\n";
                dashString = dashString + " " + customer.City + " " +
                                            customer.State + " " +
                                            customer.Zipcode + "\n";
                dashString = dashString + MainModule.Common.RawPrinterHelper.escClear;
            }
        }
        // PhoneNoShow 0 masks the area code and middle digits, showing only PhoneLast. 1 shows the
        // full number. Any other value prints no phone line.
        if (MainModule.Common.Options.PhoneNoShow == 0)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        " (***) *** -" + customer.PhoneLast + "\n\n";
        }
        else if (MainModule.Common.Options.PhoneNoShow == 1)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        " (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n\n";
        }
    }
    else
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escLeft +
                                    MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    customer.LastName + ", " + customer.FirstName + "\n";
        if (MainModule.Common.Options.PhoneNoShow == 0)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        "(***) *** -" + customer.PhoneLast + "\n";
        }
        else if (MainModule.Common.Options.PhoneNoShow == 1)
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        "(" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + "\n";
        }
        if (MainModule.Common.SettingInfo.printAddress == 1 ||
            (MainModule.Common.SettingInfo.printAddress == 2 && customer.Address.Trim().Length > 1))
        {
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                        MainModule.Common.RawPrinterHelper.escBigCharOn +
                                        MainModule.Common.RawPrinterHelper.escEmpOn +
                                        customer.Address + " " + customer.City + " " +
                                        customer.State + " " + customer.Zipcode + "\n";
            dashString = dashString + MainModule.Common.RawPrinterHelper.escClear;
        }
    }
    dashString = dashString + MainModule.Common.RawPrinterHelper.escClear +
                                MainModule.Common.RawPrinterHelper.escLeft;
    
    // Append clerk/dates info
    if (MainModule.Common.Options.EditedDateOption == 1 && Page_boEditMode)
    {
        // In edit mode with EditedDateOption 1, the header shows the original drop date and time
        // instead of now. The clerk text is cut to 16 characters once it exceeds 18, then padded
        // on the left to 16. So "Clerk:" plus a 14-letter name (20 characters) prints as its first
        // 16.
        string clerk = "Clerk:" + getEmployeeName();
        if (clerk.Length > 18)
        {
            clerk = clerk.Substring(0, 16);
        }
        dashString = dashString + " " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() +
                                    " " + string.Format("{0:d}", Page_OriginalDropDateTime) +
                                    " " + string.Format("{0:T}", Page_OriginalDropDateTime) + clerk.PadLeft(16);
    }
    else
    {
        // In every other case the current day and time print, with the clerk text padded on the
        // left to 24 columns. A clerk string over 23 characters is first cut to 21.
        string clerk = "Clerk:" + getEmployeeName();
        if (clerk.Length > 23)
        {
            clerk = clerk.Substring(0, 21);
        }
        string dateStr = " " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + 
                         " " + string.Format("{0:M/d/yyyy hh:mm tt}", DateTime.Now);
        dateStr = dateStr + clerk.PadLeft(24);
        dashString = dashString + dateStr;
    }
    dashString = dashString + "\n";
    if (MainModule.Common.SettingInfo.InvoiceType != 20)
    {
        dashString = dashString + "\n";
    }
    
    // Split and format the pickup date info
    string[] pickupDateParts = pickupDateElite.Split(' ');
    // The pickup text is split on spaces, its third token is split on "/", and the first two date
    // pieces are rejoined. A token of the form month/day/year therefore prints as month/day. Fewer
    // than three tokens, or a third token without "/", throws and ends in the catch. The first
    // three characters of the pickup text serve as the day name.
    string[] dateSplit = pickupDateParts[2].Split('/');
    string formattedPickupDate = dateSplit[0] + "/" + dateSplit[1];
    
    // Type 21 prints the pickup day, date and due time using its own character-size commands.
    // Other types print only the three-letter day in big characters.
    if (MainModule.Common.SettingInfo.InvoiceType == 21)
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escChar2By3 +
                                    MainModule.Common.RawPrinterHelper.escEmpOn +
                                    " " + pickupDateElite.Substring(0, 3);
        dashString = dashString + MainModule.Common.RawPrinterHelper.escChar2By2 +
                                    " " + formattedPickupDate +
                                    MainModule.Common.RawPrinterHelper.escChar2By1 +
                                    "--> Pickup After " + lblDueTime.Content.ToString() + "\n";
    }
    else
    {
        dashString = dashString + MainModule.Common.RawPrinterHelper.escBigCharOn +
                                    "(" + pickupDateElite.Substring(0, 3) + ")\n";
    }
    dashString = dashString + MainModule.Common.RawPrinterHelper.escClear + 
                                "------------------------------------------------\n";
    
    // Build body strings based on invoice type
    if (MainModule.Common.SettingInfo.InvoiceType == 21)
    {
        // Type 21 takes its item list from getBodyString_GBS. Both paths use the same prebuilt
        // Page_ShirtBodyString for the shirt ticket.
        bodyString = MainModule.Common.RawPrinterHelper.escEmpOn + getBodyString_GBS();
        shirtString = MainModule.Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
    }
    else
    {
        bodyString = MainModule.Common.RawPrinterHelper.escEmpOn + getBodyString();
        shirtString = MainModule.Common.RawPrinterHelper.escEmpOn + Page_ShirtBodyString;
    }
    
    bodyString = bodyString + "------------------------------------------------\n";
    shirtString = shirtString + "------------------------------------------------\n";
    
    // Initialize additional body strings
    string bodyCopy = "";  // customer copy
    string shirtCopy = ""; // store copy
    
    // Concatenate header and body
    bodyCopy = dashString + bodyString;
    // The customer and store copies start out identical, as header plus item list; from here each
    // receives its own additions. The shirt ticket gets the same header but the shirt-only list.
    shirtCopy = dashString + bodyString;
    shirtString = dashString + shirtString;
    
    // Set barcode/tag based on piece counts
    if (Page_WashFoldPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
    {
        barcodeData = "W " + Page_invoiceNo.ToString();
    }
    else if (Page_DryCleaningPcs > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
    {
        barcodeData = "D " + Page_invoiceNo.ToString();
    }
    else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs) == Page_HouseHoldPcs)
    {
        barcodeData = "L " + Page_invoiceNo.ToString();
    }
    else if (Page_AlterationPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0)
    {
        barcodeData = "A " + Page_invoiceNo.ToString();
    }
    else if (Page_PressPcs > 0 && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0)
    {
        barcodeData = "P " + Page_invoiceNo.ToString();
    }
    else
    {
        barcodeData = "M " + Page_invoiceNo.ToString();
    }
    
    // Append detailed piece counts to copies
    shirtCopy = shirtCopy + "  D : " + Page_DryCleaningPcs.ToString() + " Pcs, L: " + Page_LaundryPcs.ToString() +
                              " Pcs, A: " + Page_AlterationPcs.ToString() + " Pcs, P: " + Page_PressPcs.ToString() + " Pcs\n";
    
    string totalPiecesCopy = "";
    if (MainModule.Common.SettingInfo.InvoiceType == 21)
    {
        // Type 21 writes its totals straight into the copies, so summaryString starts empty.
        // PadLeft with the string's own length adds no padding. totalPiecesCopy, used on the shirt
        // ticket, counts only shirt pieces, while the copies show slip.Pieces.
        shirtCopy = shirtCopy + " TOTAL  " + MainModule.Common.RawPrinterHelper.escBarcodeNo01 +
                                  slip.Pieces.ToString().PadLeft(slip.Pieces.ToString().Length) +
                                  MainModule.Common.RawPrinterHelper.escBigCharOn + "PCS\n";
        bodyCopy = bodyCopy + " TOTAL " + MainModule.Common.RawPrinterHelper.escBigCharOn +
                                  slip.Pieces.ToString().PadLeft(4) + " " + MainModule.Common.RawPrinterHelper.escBigCharOff + "PCS\n";
        totalPiecesCopy = " TOTAL" + MainModule.Common.RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " +
                          MainModule.Common.RawPrinterHelper.escBigCharOn + "PCS\n";
    }
    else
    {
        totalPiecesCopy = " TOTAL" + MainModule.Common.RawPrinterHelper.escBigCharOn + Page_ShirtPcs.ToString().PadLeft(4) + " " +
                          MainModule.Common.RawPrinterHelper.escBigCharOn + "PCS\n";
        // Start the totals with the piece count
        summaryString = " TOTAL " + MainModule.Common.RawPrinterHelper.escBigCharOn + slip.Pieces.ToString().PadLeft(4) + " " +
             MainModule.Common.RawPrinterHelper.escBigCharOff + "PCS\n";
    }
    
    shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear;
    bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear;
    totalPiecesCopy = totalPiecesCopy + MainModule.Common.RawPrinterHelper.escClear;
    
    // Build summary
    if (slip.DepositZeropay > 0)
    {
        // Slip amounts are formatted with the invariant culture, so "." is always the decimal
        // separator. Label amounts are used as the screen shows them, padded to 8 columns.
        summaryString = summaryString + "          " + MainModule.Common.Options.ZeroPayName.PadRight(20) +
              "$ " + slip.DepositZeropay.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
    }
    summaryString = summaryString + "                        " + "SUBTOTAL".PadRight(12) +
          "$ " + lblSubtotal.Content.ToString().PadLeft(8) + "\n";
    // The tax, environmental and discount lines are omitted when the trimmed label text is exactly
    // "0.00".
    if (lblTax.Content.ToString().Trim() != "0.00")
    {
        summaryString = summaryString + "                        " + "TAX".PadRight(12) +
              "$ " + lblTax.Content.ToString().PadLeft(8) + "\n";
    }
    if (lblEnv.Content.ToString().Trim() != "0.00")
    {
        summaryString = summaryString + "                        " + "ENV".PadRight(12) +
              "$ " + lblEnv.Content.ToString().PadLeft(8) + "\n";
    }
    if (lblDiscount.Content.ToString().Trim() != "0.00")
    {
        summaryString = summaryString + "                        " + "DISCOUNT".PadRight(12) +
              "$ " + lblDiscount.Content.ToString().PadLeft(8) + "\n";
    }
    
    // The deposit line shows the sum of cash, card and check deposits. It is tagged CASH when any
    // cash is present, otherwise CARD when there is any card amount, otherwise it is untagged.
    // Cash 10.00 plus card 5.00 prints "(CASH) DEPOSIT $ 15.00".
    decimal totalDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
    if (totalDeposit > 0)
    {
        if (slip.DepositCash > 0)
        {
            summaryString = summaryString + "                 (CASH) " + "DEPOSIT".PadRight(12) +
                  "$ " + totalDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
        }
        else if (slip.DepositCredit > 0)
        {
            summaryString = summaryString + "                 (CARD) " + "DEPOSIT".PadRight(12) +
                  "$ " + totalDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
        }
        else
        {
            summaryString = summaryString + "                        " + "DEPOSIT".PadRight(12) +
                  "$ " + totalDeposit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
        }
    }
    
    if (slip.Credit > 0)
    {
        summaryString = summaryString + "                        " + "CREDIT".PadRight(12) +
              "$ " + slip.Credit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
    }
    summaryString = summaryString + "                      =========================\n";
    summaryString = summaryString + MainModule.Common.RawPrinterHelper.escDoubleHeight +
          "                        " + "DUE AMOUNT".PadRight(12) +
          "$ " + slip.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(8) + "\n";
    
    // Unpaid balance line for one store
    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("ZETA STORE"))
    {
        if (lblBalance1.Content.ToString() != "$0.00")
        {
            summaryString = summaryString + " => Unpaid Balance : " + lblBalance1.Content.ToString() + "\n";
        }
        else
        {
            summaryString = summaryString + MainModule.Common.RawPrinterHelper.escBigCharOff +
                  " => Unpaid Balance : " + lblBalance1.Content.ToString() + "\n";
        }
    }
    
    // A zero balance adds a centered, double-size prepaid banner after the due amount.
    if (slip.Balance == 0)
    {
        summaryString = summaryString + MainModule.Common.RawPrinterHelper.escBigCharOff + "\n";
        summaryString = summaryString + MainModule.Common.RawPrinterHelper.escDoubleHeight +
              MainModule.Common.RawPrinterHelper.escDoubleWidth +
              MainModule.Common.RawPrinterHelper.escCenter + "** PREPAID **";
    }
    
    // Append summary to copies
    shirtCopy = shirtCopy + summaryString;
    bodyCopy = bodyCopy + summaryString;
    shirtString = shirtString + totalPiecesCopy;
    
    if (MainModule.Common.SettingInfo.InvoiceType != 20)
    {
        shirtCopy = shirtCopy + "\n";
        bodyCopy = bodyCopy + "\n";
        shirtString = shirtString + "\n";
    }
    
    // Split pickup date info for later use
    string[] pickupDateFinal = pickupDateElite.Split(' ');
    // Store hours fill the left column. businessHour1 and businessHour2 are padded to 29 columns
    // so the ready time and the pickup day and date sit beside them on the right. businessHour4
    // prints only when it is longer than 5 characters.
    bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear + " Store Hours\n";
    bodyCopy = bodyCopy + " " + MainModule.Common.SettingInfo.businessHour1.PadRight(29) +
                "Ready By " + lblDueTime.Content.ToString() + "\n";
    bodyCopy = bodyCopy + " " + MainModule.Common.SettingInfo.businessHour2.PadRight(29) +
                pickupDateFinal[0].ToUpper() + " " + pickupDateFinal[2] + "\n";
    bodyCopy = bodyCopy + " " + MainModule.Common.SettingInfo.businessHour3 + "\n";
    if (MainModule.Common.SettingInfo.businessHour4.Length > 5)
    {
        bodyCopy = bodyCopy + " " + MainModule.Common.SettingInfo.businessHour4 + "\n";
    }
    
    // A business name containing this text gets the ready time right-aligned at double width on
    // the store copy and shirt ticket. All other names get it indented 30 spaces in emphasized
    // text.
    if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("XY CITY"))
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                     MainModule.Common.RawPrinterHelper.escDoubleWidth +
                     MainModule.Common.RawPrinterHelper.escRight + "Ready By " + lblDueTime.Content.ToString() + "\n" +
                     pickupDateFinal[0].ToUpper() + " " + pickupDateFinal[2] + "\n";
        shirtString = shirtString + MainModule.Common.RawPrinterHelper.escClear +
             MainModule.Common.RawPrinterHelper.escDoubleWidth +
             MainModule.Common.RawPrinterHelper.escRight +
             "                              Ready By " + lblDueTime.Content.ToString() + "\n" +
             pickupDateFinal[0].ToUpper() + " " + pickupDateFinal[2] + "\n";
    }
    else
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                     MainModule.Common.RawPrinterHelper.escEmpOn +
                     "                              Ready By " + lblDueTime.Content.ToString() + "\n" +
                     "                              " + pickupDateFinal[0].ToUpper() + " " + pickupDateFinal[2] + "\n";
        shirtString = shirtString + MainModule.Common.RawPrinterHelper.escClear +
             MainModule.Common.RawPrinterHelper.escEmpOn +
             "                              Ready By " + lblDueTime.Content.ToString() + "\n" +
             "                              " + pickupDateFinal[0].ToUpper() + " " + pickupDateFinal[2] + "\n";
    }
    
    // The alteration, press-only and box banners go on the store copy here. The customer copy gets
    // them only after the visit count, so the two copies place them differently.
    if (Page_AlterationPcs > 0)
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCenter +
                     MainModule.Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
    }
    if (Page_PressPcs > 0)
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCenter +
                     MainModule.Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
    }
    if (Page_boBox)
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCenter +
                     MainModule.Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
    }
    // The invoice comment prints double height on both copies, but only when it is longer than 2
    // characters.
    if (txtInvoiceComment.Text != "" && txtInvoiceComment.Text.Length > 2)
    {
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escDoubleHeight + "   " +
                                  txtInvoiceComment.Text + "\n\n";
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escDoubleHeight + "   " +
                                  txtInvoiceComment.Text + "\n\n";
    }
    
    // Coupon/visit count handling
    if (MainModule.Common.Options.CouponCountMethod != "0")
    {
        // Any coupon method other than "0" logs the visit and prints a reward visit count on both
        // copies. The count is page_ThisVisitTimes when a deposit was taken or when that value is
        // non-zero; otherwise it is a fixed 1.
        MainModule.Common.GlobalModules.writeHistoryToFile(101, 
            "VistCount  - Name : " + customer.LastName + ", Invoice Nos : " + Page_invoiceNo.ToString() +
            ", Visit # : " + page_FamilyWashVisitTimes.ToString());
        
        if (lblDeposit.Content.ToString() != "$0.00" && lblDeposit.Content.ToString() != "0.00")
        {
            shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
            bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
        }
        else if (page_ThisVisitTimes != 0)
        {
            shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
            bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + page_ThisVisitTimes.ToString() + "\n";
        }
        else
        {
            shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + "1\n";
            bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                                 MainModule.Common.RawPrinterHelper.escCenter +
                                 MainModule.Common.RawPrinterHelper.escDoubleHeight +
                                 "# of Visits for Reward : " + "1\n";
        }
    }
    
    // Append alteration/press/box messages to body copy
    if (Page_AlterationPcs > 0)
    {
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escCenter +
                              MainModule.Common.RawPrinterHelper.escBigCharOn + "*** Alteration ***\n";
    }
    if (Page_PressPcs > 0)
    {
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escCenter +
                              MainModule.Common.RawPrinterHelper.escBigCharOn + "*** Press Only ***\n";
    }
    if (Page_boBox)
    {
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escCenter +
                              MainModule.Common.RawPrinterHelper.escBigCharOn + "***   BOX   ***\n";
    }
    
    // Append footer messages for body copy
    bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                              MainModule.Common.RawPrinterHelper.escCenter + " Thank you for your business \n";
    // Endline1 and Endline2 print only when longer than 3 characters. Endline3 prints in this
    // footer only for location 0.
    if (MainModule.Common.Options.Endline1.Length > 3)
    {
        bodyCopy = bodyCopy + MainModule.Common.Options.Endline1 + "\n";
    }
    if (MainModule.Common.Options.Endline2.Length > 3)
    {
        bodyCopy = bodyCopy + MainModule.Common.Options.Endline2 + "\n";
    }
    if (MainModule.Common.Options.Endline3.Length > 3 && MainModule.Common.Options.Endline3Location == 0)
    {
        bodyCopy = bodyCopy + MainModule.Common.Options.Endline3 + "\n";
    }
    bodyCopy = bodyCopy + "Customer Copy\n";
    
    if (Page_Storage)
    {
        // A storage order gets a reverse-printed STORAGE banner on both copies, followed by a
        // reset so later text prints normally.
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                              MainModule.Common.RawPrinterHelper.escCenter +
                              MainModule.Common.RawPrinterHelper.escBarcodeNo01 +
                              MainModule.Common.RawPrinterHelper.escReversePrint + " STORAGE \n";
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear;
        
        // Also append storage to the store copy
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                                  MainModule.Common.RawPrinterHelper.escCenter +
                                  MainModule.Common.RawPrinterHelper.escBarcodeNo01 +
                                  MainModule.Common.RawPrinterHelper.escReversePrint + " STORAGE \n";
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear;
    }
    
    // Append the coupon footer
    string footerCopy = "";
    // Only coupon option "10" appends the footer read from file, and only to the customer copy.
    if (MainModule.Common.Options.CouponOption == "10")
    {
        footerCopy = getFooterFromFile();
        bodyCopy = bodyCopy + "\n------------------------------------------\n" + footerCopy + "\n";
    }
    
    // Build final messages for shirtCopy
    if (MainModule.Common.SettingInfo.InvoiceType != 20 && MainModule.Common.SettingInfo.InvoiceType != 21)
    {
        // Types other than 20 and 21 add a line to the store copy with the piece count and pickup
        // day, such as "5PC TUE".
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escBarcodeNo +
                     MainModule.Common.RawPrinterHelper.escCenter +
                     slip.Pieces.ToString() + "PC " + pickupDateFinal[0].ToUpper() +
                     " \n";
    }
    
    // The note block opens when the customer has an invoice note or the comment is longer than 2
    // characters. Inside the block the comment prints at any non-zero length, so a one- or
    // two-character comment appears whenever a customer note is present.
    if (customer.InvoiceNote != "" || txtInvoiceComment.Text.Length > 2)
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear +
                     MainModule.Common.RawPrinterHelper.escCenter +
                     "============================================\n";
        if (customer.InvoiceNote != "")
        {
            shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escBigCharOn +
                         MainModule.Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
        }
        if (txtInvoiceComment.Text.Length > 0)
        {
            shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escBigCharOn +
                         MainModule.Common.RawPrinterHelper.escCenter + txtInvoiceComment.Text + "\n";
        }
    }
    
    // Append same-day service notice
    if (boSameDayService && !MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("OMEGA CARE"))
    {
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear + "\n" +
                     MainModule.Common.RawPrinterHelper.escBigCharOn +
                     MainModule.Common.RawPrinterHelper.escEmpOn +
                     MainModule.Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear + "\n" +
                     MainModule.Common.RawPrinterHelper.escBigCharOn +
                     MainModule.Common.RawPrinterHelper.escEmpOn +
                     MainModule.Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
        shirtString = shirtString + MainModule.Common.RawPrinterHelper.escClear + "\n" +
                     MainModule.Common.RawPrinterHelper.escBigCharOn +
                     MainModule.Common.RawPrinterHelper.escEmpOn +
                     MainModule.Common.RawPrinterHelper.escCenter + "* Rush(Same Day) *\n";
    }
    
    // Append delivery info
    string deliveryInfo = "";
    if (customer.Delivery == "True" || boDelivery)
    {
        deliveryInfo = MainModule.Common.RawPrinterHelper.escClear +
                       MainModule.Common.RawPrinterHelper.escCenter +
                       MainModule.Common.RawPrinterHelper.escBigCharOn +
                       "\n*** DELIVERY ***\n";
        // The delivery footer goes on both copies. The customer address is added only when it is
        // longer than 2 characters and does not start with " ,".
        if (customer.Address.Length > 2 && customer.Address.Substring(0, 2) != " ,")
        {
            deliveryInfo = deliveryInfo + MainModule.Common.RawPrinterHelper.escLeft +
                                  customer.Address + "\n";
        }
        bodyCopy = bodyCopy + deliveryInfo;
        shirtCopy = shirtCopy + deliveryInfo;
        bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escClear +
                              MainModule.Common.RawPrinterHelper.escCenter;
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear;
    }
    
    // Append final messages to shirtCopy
    shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escClear;
    if (MainModule.Common.Options.Endline3.Length > 3 && MainModule.Common.Options.Endline3Location == 0)
    {
        shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCenter +
                      MainModule.Common.Options.Endline3 + "\n";
    }
    shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCenter + "Store Copy\n";
    
    // Append shirt box message to the shirt copy
    if (Page_boBox)
    {
        // The shirt ticket always ends with a banner: SHIRT BOX when the box flag is set, SHIRT
        // otherwise.
        shirtString = shirtString + MainModule.Common.RawPrinterHelper.escClear +
             MainModule.Common.RawPrinterHelper.escCenter +
             MainModule.Common.RawPrinterHelper.escBigCharOn +
             "\n *** SHIRT BOX ***\n\n";
    }
    else
    {
        shirtString = shirtString + MainModule.Common.RawPrinterHelper.escClear +
             MainModule.Common.RawPrinterHelper.escCenter +
             MainModule.Common.RawPrinterHelper.escBigCharOn +
             "\n **** SHIRT ****\n\n";
    }
    
    // Add extra spacing for tag space if option set
    if (MainModule.Common.Options.TagSpaceInInvoice == 1)
    {
        // TagSpaceInInvoice 1 adds blank lines before the cut: four on the customer copy and shirt
        // ticket, five on the store copy.
        bodyCopy = bodyCopy + "\n\n\n\n";
        shirtCopy = shirtCopy + "\n\n\n\n\n";
        shirtString = shirtString + "\n\n\n\n";
    }
    // Each string ends with a cut command, so every PrintString call produces one separate ticket.
    bodyCopy = bodyCopy + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
    shirtCopy = shirtCopy + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
    shirtString = shirtString + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed + "\n";
    
    // Append the item list to the header
    dashString = dashString + MainModule.Common.RawPrinterHelper.escEmpOn +
                 bodyString + MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;
    dashString = dashString + "\n";
    
    // Reset edit copies and other flags
    EditCopies = 0;
    PrintAlterPriceMessage = 1;
    int NoDCTag = 0;
    int NoShirtTag = 0;
    int WhatCopies = 2;
    
    // If in edit mode, get number of copies from a dialog
    if (Page_boEditMode)
    {
        MainModule.Drop.dlgHowManyCopies dlgCopies = new MainModule.Drop.dlgHowManyCopies();
        dlgCopies.EditMode = true;
        // The dialog is pre-filled with tag counts. Dry-cleaning tags are the label's total pieces
        // minus slip.ShirtPcs, so 10 pieces with 4 shirts gives 6 and 4. Convert.ToInt16 throws if
        // the label text is not a number.
        dlgCopies.NoDCTag = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - slip.ShirtPcs;
        dlgCopies.NoShirtTag = slip.ShirtPcs;
        if (MainModule.Common.SettingInfo.PrtAltCondition == "1")
        {
            dlgCopies.AlterationMessage = 1;
        }
        else
        {
            dlgCopies.AlterationMessage = 0;
        }
        dlgCopies.ShowDialog();
        // OK copies the user's choices into the counts used by both printing paths. Cancel stops
        // the print without saving, returning to the history screen first when this is a reprint.
        // Any other result carries on with the defaults.
        if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
            EditCopies = dlgCopies.TotalCopies;
            PrintAlterPriceMessage = dlgCopies.AlterationMessage;
            NoDCTag = dlgCopies.NoDCTag;
            NoShirtTag = dlgCopies.NoShirtTag;
            WhatCopies = dlgCopies.WhatCopies;
        }
        else if (dlgCopies.DialogResult == System.Windows.Forms.DialogResult.Cancel)
        {
            if (Page_boReprint)
            {
                returnToHistory();
            }
            return;
        }
    }
    
    // If invoice number is low, get the correct invoice number
    if (Page_invoiceNo < 100)
    {
        // An invoice number below 100 is treated as not yet assigned and replaced from
        // getInvoiceNo before the marker text is swapped.
        Page_invoiceNo = getInvoiceNo();
    }
    
    // Update barcode placeholders in the copies
    if (Page_WashFoldPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
    {
        // Recomputed with the same rule as before, because Page_invoiceNo may have just changed.
        // This keeps the printed code in step with the final number.
        barcodeData = "W " + Page_invoiceNo.ToString();
    }
    else if (Page_DryCleaningPcs > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_AlterationPcs) == 0)
    {
        barcodeData = "D " + Page_invoiceNo.ToString();
    }
    else if ((Page_LaundryPcs + Page_ShirtPcs) > 0 && (Page_PressPcs + Page_WashFoldPcs + Page_DryCleaningPcs + Page_AlterationPcs) == Page_HouseHoldPcs)
    {
        barcodeData = "L " + Page_invoiceNo.ToString();
    }
    else if (Page_AlterationPcs > 0 && (Page_PressPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0)
    {
        barcodeData = "A " + Page_invoiceNo.ToString();
    }
    else if (Page_PressPcs > 0 && (Page_AlterationPcs + Page_DryCleaningPcs + Page_LaundryPcs + Page_HouseHoldPcs + Page_ShirtPcs + Page_WashFoldPcs) == 0)
    {
        barcodeData = "P " + Page_invoiceNo.ToString();
    }
    else
    {
        barcodeData = "M " + Page_invoiceNo.ToString();
    }
    
    if (MainModule.Common.SettingInfo.InvoiceType == 501)
    {
        // "BQQQQQQQQ" must be replaced before "QQQQQQQQ". Otherwise the shorter swap would consume
        // the barcode's marker and leave a stray "B". The barcode body gets the bare number and
        // the readable line gets the lettered code. On the shirt ticket every "M" becomes "S", so
        // a mixed order's "M 1234" reads "S 1234" there. All three invoice-type branches take the
        // same steps.
        bodyCopy = bodyCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtCopy = shirtCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtString = shirtString.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        bodyCopy = bodyCopy.Replace("QQQQQQQQ", barcodeData);
        shirtCopy = shirtCopy.Replace("QQQQQQQQ", barcodeData);
        string secondaryCodeData = barcodeData.Replace("M", "S");
        shirtString = shirtString.Replace("QQQQQQQQ", secondaryCodeData);
    }
    else if (MainModule.Common.SettingInfo.InvoiceType == 502)
    {
        bodyCopy = bodyCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtCopy = shirtCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtString = shirtString.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        bodyCopy = bodyCopy.Replace("QQQQQQQQ", barcodeData);
        shirtCopy = shirtCopy.Replace("QQQQQQQQ", barcodeData);
        string secondaryCodeData = barcodeData.Replace("M", "S");
        shirtString = shirtString.Replace("QQQQQQQQ", secondaryCodeData);
    }
    else
    {
        bodyCopy = bodyCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtCopy = shirtCopy.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        shirtString = shirtString.Replace("BQQQQQQQQ", Page_invoiceNo.ToString());
        bodyCopy = bodyCopy.Replace("QQQQQQQQ", barcodeData);
        shirtCopy = shirtCopy.Replace("QQQQQQQQ", barcodeData);
        string secondaryCodeData = barcodeData.Replace("M", "S");
        shirtString = shirtString.Replace("QQQQQQQQ", secondaryCodeData);
    }
    
    if (!Page_boReprint)
    {
        // Wash-fold history is saved before any printing, but never on a reprint. A business name
        // containing this specific text saves it for every order.
        if (Page_boWashFold || MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("DELTA SUDS"))
        {
            saveWashFoldHistory();
        }
    }
    
    if (Page_boReprint)
    {
        // A reprint prints only the copy kind chosen in the dialog, EditCopies times: 1 is the
        // customer copy, 2 the store copy, 3 the shirt ticket, and other values print nothing. It
        // may then write tags, and returns to history without saving the invoice. With zero copies
        // it goes straight back.
        if (EditCopies == 0)
        {
            returnToHistory();
            return;
        }
        for (int j = 0; j < EditCopies; j++)
        {
            if (WhatCopies == 1)
            {
                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, bodyCopy);
            }
            else if (WhatCopies == 2)
            {
                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, shirtCopy);
            }
            else if (WhatCopies == 3)
            {
                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, shirtString);
            }
        }
        // Tags are written only when all of these hold: a tag printer option other than "0" is
        // set, the dialog asked for at least one tag, the tag printer name contains the required
        // model text, and the option contains "S". printerOption drops the option's first
        // character, and its own first character becomes the first field of each tag line.
        if (MainModule.Common.SettingInfo.TagPrinterOption != "0" && NoDCTag + NoShirtTag > 0 &&
            MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700") &&
            MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))
        {
            string printerOption = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);
            // Shirt tags come from slip.LDPcs and dry-cleaning tags from the remaining pieces.
            // TagShirtPrint "0" turns shirt tags off. 12 pieces with 5 LD gives 7 dry-cleaning and
            // 5 shirt tags.
            int shirtTag = slip.LDPcs, dryCleanTag = slip.Pieces - slip.LDPcs;
            if (MainModule.Common.SettingInfo.TagShirtPrint == "0")
            {
                shirtTag = 0;
            }
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();
            string fileName = "parameter.txt";
            currentDirectory = "C:\\Global\\";
            // The parameter file and the tag program are both taken from the fixed folder set on
            // the line above.
            string parameterFile = System.IO.Path.Combine(currentDirectory, fileName);
            string filler = "";
            filler = printerOption.Substring(0, 1) + ",";
            // The invoice number is zero-padded to six digits, so 4321 becomes "004321".
            filler = filler + string.Format("{0:D6}", Page_invoiceNo) + ",";
            int nameLength = customer.LastName.Length + customer.FirstName.Length;
            string[] tagDateParts;
            string tagPickupDate;
            // Names are fitted to a fixed width. Under 14 letters combined, "LAST,FIRST" is padded
            // so letters plus spaces make 13; last 5 and first 4 add 4 spaces. Otherwise a last
            // name over 14 letters is cut to 14 and followed by a comma, leaving the first-name
            // field empty. Else the first name is cut so the two total 14; last 8 and first 10
            // keep 6 letters of the first name.
            if (nameLength < 14)
            {
                filler = filler + customer.LastName.ToUpper() + ",";
                filler = filler + customer.FirstName.ToUpper();
                filler = filler.PadRight(filler.Length + (13 - nameLength));
            }
            else
            {
                string namePart = "";
                if (customer.LastName.Length > 14)
                {
                    namePart = customer.LastName.Substring(0, 14) + ",";
                }
                else
                {
                    namePart = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                }
                filler = filler + namePart;
            }
            filler = filler + "," + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + ",";
            // The tag's pickup field is the upper-cased day plus month/day, taken from the same
            // third token of the pickup text that the header uses.
            tagDateParts = pickupDateFinal[2].Split('/');
            tagPickupDate = pickupDateFinal[0].ToUpper() + " " + tagDateParts[0] + "/" + tagDateParts[1];
            filler = filler + tagPickupDate + ",";
            filler = filler + System.DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
            filler = filler + " " + System.DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture) + ",";
            // The file is deleted first because every line below is appended to it. File.Delete
            // does not throw when the file is absent.
            System.IO.File.Delete(parameterFile);
            if (Page_boEditMode)
            {
                // In edit mode, the counts entered in the dialog replace those taken from the
                // slip.
                dryCleanTag = NoDCTag;
                shirtTag = NoShirtTag;
            }
            for (int k = 0; k < dryCleanTag; k++)
            {
                // One line is written per dry-cleaning tag. The file is reopened in append mode
                // and closed again for each line.
                string tagData = filler + "DC,,1,01/01/2000,";
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(parameterFile, true))
                {
                    writer.WriteLine(tagData);
                }
            }
            // Each shirt tag takes the next starch level in the order NO, LGT, MED, HVY, EXT,
            // decrementing that field, and uses "???" once all are zero. With 2 NO, 1 MED and 4
            // shirt tags, the lines read NO, NO, MED, ???. The fields stay decremented after this
            // loop.
            for (int m = 0; m < shirtTag; m++)
            {
                string tagData = filler + "LD,";
                if (intNoStarch != 0)
                {
                    tagData = tagData + "NO,1,01/01/2000,";
                    intNoStarch--;
                }
                else if (intLgtStarch != 0)
                {
                    tagData = tagData + "LGT,1,01/01/2000,";
                    intLgtStarch--;
                }
                else if (intMedStarch != 0)
                {
                    tagData = tagData + "MED,1,01/01/2000,";
                    intMedStarch--;
                }
                else if (intHvyStarch != 0)
                {
                    tagData = tagData + "HVY,1,01/01/2000,";
                    intHvyStarch--;
                }
                else if (intExtHvyStarch != 0)
                {
                    tagData = tagData + "EXT,1,01/01/2000,";
                    intExtHvyStarch--;
                }
                else
                {
                    tagData = tagData + "???,1,01/01/2000,";
                }
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(parameterFile, true))
                {
                    writer.WriteLine(tagData);
                }
            }
            // Outside edit mode the tag program runs even when no tags were written. In edit mode
            // it runs only when at least one tag was written. The 1500 ms sleep and WaitForExit
            // both block the calling thread.
            if (!Page_boEditMode)
            {
                System.Threading.Thread.Sleep(1500);
                System.Diagnostics.Process.Start(System.IO.Path.Combine(currentDirectory, "ts.exe"), printerOption).WaitForExit();
            }
            else if (shirtTag + dryCleanTag > 0)
            {
                System.Threading.Thread.Sleep(1500);
                System.Diagnostics.Process.Start(System.IO.Path.Combine(currentDirectory, "ts.exe"), printerOption).WaitForExit();
            }
        }
        returnToHistory();
        return;
    }
    
    if (Page_boEditMode && !Page_boReprint)
    {
        // An edit keeps the original drop date only when EditedDateOption is 1; otherwise the drop
        // date becomes now. The old invoice is updated before the new one is saved. Only the store
        // copy prints, EditCopies times.
        if (MainModule.Common.Options.EditedDateOption == 1 && Page_boEditMode)
        {
            slip.DropDate = Page_OriginalDropDateTime;
        }
        else
        {
            slip.DropDate = DateTime.Now;
        }
        updateOLDInvoice();
        saveNEWInvoice();
        for (int j = 0; j < EditCopies; j++)
        {
            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, shirtCopy);
        }
    }
    else if (!Page_boHoldMode && !Page_boQuickMode && !Page_boReprint)
    {
        // Hold and quick modes skip saving and invoice printing here, but still go on to the shirt
        // ticket and tag steps below.
        saveInvoice();
        int copyIndex = 0;
        // With the one-copy flag set and PrintOneOption 1, counting starts at 1, which skips the
        // customer copy slot.
        if (Page_OneCopyFlag && MainModule.Common.Options.PrintOneOption == 1)
        {
            copyIndex = 1;
        }
        else
        {
            copyIndex = 0;
        }
        // The copy count starts from NoOfDropCopies, or from the asked number when
        // AskHowManyInvoices is 1. A delivery customer with delivery copies configured resets it
        // to drop plus delivery copies, discarding the asked number. NoOfShirtCopies 2 with shirts
        // adds one copy. A business name containing a specific text, with wash-fold pieces, forces
        // 2.
        int invoiceCopies = MainModule.Common.Options.NoOfDropCopies;
        if (MainModule.Common.Options.AskHowManyInvoices == 1)
        {
            invoiceCopies = iNoOfInvoices_Ask;
        }
        if (MainModule.Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
        {
            invoiceCopies = MainModule.Common.Options.NoOfDropCopies + MainModule.Common.Options.NoOfDeliveryCopies;
        }
        if (MainModule.Common.Options.NoOfShirtCopies == 2 && Page_ShirtPcs > 0)
        {
            invoiceCopies++;
        }
        if (MainModule.Common.BusinessInfo.BusinessName.ToUpper().Contains("STORE 77") && Page_WashFoldPcs > 0)
        {
            invoiceCopies = 2;
        }
        
        // Slot 0 prints the customer copy unless the total is 1; when the one-copy button is pink
        // it prints nothing. Every other slot, including slot 0 when the total is 1, prints the
        // store copy. With 3 copies the output is customer, store, store.
        while (copyIndex < invoiceCopies)
        {
            if (copyIndex == 0 && invoiceCopies != 1)
            {
                if (btnOneCopy.Background != System.Windows.Media.Brushes.LightPink)
                {
                    MainModule.Common.RawPrinterHelper.PrintString(PrinterName, bodyCopy);
                }
            }
            else
            {
                MainModule.Common.RawPrinterHelper.PrintString(PrinterName, shirtCopy);
            }
            copyIndex++;
        }
    }
    
    if (Page_ShirtPcs > 0)
    {
        int shirtCopies = 0;
        // NoOfShirtCopies 1 prints one shirt ticket. 2 prints none, because an extra store copy
        // was counted instead. 9 prints one only when there are dry-cleaning pieces. Any other
        // value prints none.
        if (MainModule.Common.Options.NoOfShirtCopies == 1)
        {
            shirtCopies = 1;
        }
        if (MainModule.Common.Options.NoOfShirtCopies == 2)
        {
            shirtCopies = 0;
        }
        if (MainModule.Common.Options.NoOfShirtCopies == 9 && Page_DryCleaningPcs > 0)
        {
            shirtCopies = 1;
        }
        for (int j = 0; j < shirtCopies; j++)
        {
            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, shirtString);
        }
    }
    
    // This tag block follows the same steps as the reprint one, with two differences. It is
    // skipped when the no-tag button is pink, and it takes the pickup field from the due-day and
    // due-date labels instead of the pickup text.
    if (MainModule.Common.SettingInfo.TagPrinterOption != "0" && btnNoTag.Background != System.Windows.Media.Brushes.LightPink)
    {
        bool printTag = true;
        if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700"))
        {
            if (printTag && MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))
            {
                string printerOption = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);
                int shirtTag = slip.LDPcs;
                int dryCleanTag = slip.Pieces - slip.LDPcs;
                if (MainModule.Common.SettingInfo.TagShirtPrint == "0")
                {
                    shirtTag = 0;
                }
                string currentDirectory = System.IO.Directory.GetCurrentDirectory();
                string fileName = "parameter.txt";
                currentDirectory = "C:\\Global\\";
                string parameterFile = System.IO.Path.Combine(currentDirectory, fileName);
                string filler = "";
                filler = printerOption.Substring(0, 1) + ",";
                filler = filler + string.Format("{0:D6}", Page_invoiceNo) + ",";
                int nameLength = customer.LastName.Length + customer.FirstName.Length;
                string[] dueDateParts;
                string dueDateStr;
                if (nameLength < 14)
                {
                    filler = filler + customer.LastName.ToUpper() + ",";
                    filler = filler + customer.FirstName.ToUpper();
                    filler = filler.PadRight(filler.Length + (13 - nameLength));
                }
                else
                {
                    string namePart = "";
                    if (customer.LastName.Length > 14)
                    {
                        namePart = customer.LastName.Substring(0, 14) + ",";
                    }
                    else
                    {
                        namePart = customer.LastName + "," + customer.FirstName.Substring(0, 14 - customer.LastName.Length);
                    }
                    filler = filler + namePart;
                }
                filler = filler + "," + customer.PhoneArea + "-" + customer.PhoneMid + "-" + customer.PhoneLast + ",";
                filler = filler + lblDueDay.Content.ToString() + " ";
                dueDateParts = lblDueDate.Content.ToString().Split('/');
                // Month and day are zero-padded, so "3/7" becomes "03/07". Non-numeric label text
                // throws in Convert.ToInt16.
                dueDateParts[0] = string.Format("{0:D2}", System.Convert.ToInt16(dueDateParts[0]));
                dueDateParts[1] = string.Format("{0:D2}", System.Convert.ToInt16(dueDateParts[1]));
                dueDateStr = dueDateParts[0] + "/" + dueDateParts[1];
                filler = filler + dueDateStr + ",";
                filler = filler + System.DateTime.Now.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture);
                filler = filler + " " + System.DateTime.Now.ToString("MM/dd", System.Globalization.CultureInfo.InvariantCulture) + ",";
                System.IO.File.Delete(parameterFile);
                if (Page_boEditMode)
                {
                    dryCleanTag = NoDCTag;
                    shirtTag = NoShirtTag;
                }
                for (int m = 0; m < dryCleanTag; m++)
                {
                    string tagData = filler + "DC,,1,01/01/2000,";
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(parameterFile, true))
                    {
                        writer.WriteLine(tagData);
                    }
                }
                for (int n = 0; n < shirtTag; n++)
                {
                    string tagData = filler + "LD,";
                    if (intNoStarch != 0)
                    {
                        tagData = tagData + "NO,1,01/01/2000,";
                        intNoStarch--;
                    }
                    else if (intLgtStarch != 0)
                    {
                        tagData = tagData + "LGT,1,01/01/2000,";
                        intLgtStarch--;
                    }
                    else if (intMedStarch != 0)
                    {
                        tagData = tagData + "MED,1,01/01/2000,";
                        intMedStarch--;
                    }
                    else if (intHvyStarch != 0)
                    {
                        tagData = tagData + "HVY,1,01/01/2000,";
                        intHvyStarch--;
                    }
                    else if (intExtHvyStarch != 0)
                    {
                        tagData = tagData + "EXT,1,01/01/2000,";
                        intExtHvyStarch--;
                    }
                    else
                    {
                        tagData = tagData + "???,1,01/01/2000,";
                    }
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(parameterFile, true))
                    {
                        writer.WriteLine(tagData);
                    }
                }
                if (!Page_boEditMode)
                {
                    System.Threading.Thread.Sleep(1500);
                    System.Diagnostics.Process.Start(System.IO.Path.Combine(currentDirectory, "ts.exe"), printerOption).WaitForExit();
                }
                else if (shirtTag + dryCleanTag > 0)
                {
                    System.Threading.Thread.Sleep(1500);
                    System.Diagnostics.Process.Start(System.IO.Path.Combine(currentDirectory, "ts.exe"), printerOption).WaitForExit();
                }
            }
        }
    }
    
    // The next screen depends on the mode. A normal drop goes to the main window. An edit goes to
    // a login screen with code 21 or 26, chosen by FromScreen, when passwords are checked, and
    // otherwise to the customer search with FromScreen 99.
    if (!Page_boEditMode)
    {
        MainR nextWindow = new MainR();
        MainModule.Common.GlobalModules.JumpToWindow(this, nextWindow);
    }
    else if (Page_boEditMode && !Page_boReprint)
    {
        if (MainModule.Common.SettingInfo.checkPassword)
        {
            if (FromScreen == 1)
            {
                MainModule.Drop.Login loginWindow = new MainModule.Drop.Login(21);
                loginWindow.FromScreen = 21;
                MainModule.Common.GlobalModules.JumpToWindow(this, loginWindow);
            }
            else
            {
                MainModule.Drop.Login loginWindow = new MainModule.Drop.Login(26);
                loginWindow.FromScreen = 26;
                MainModule.Common.GlobalModules.JumpToWindow(this, loginWindow);
            }
        }
        else
        {
            MainModule.Royal.More.SearchCustomer searchWindow = new MainModule.Royal.More.SearchCustomer();
            searchWindow.FromScreen = 99;
            MainModule.Common.GlobalModules.JumpToWindow(this, searchWindow);
        }
    }
    else if (Page_boReprint)
    {
        MainModule.Royal.More.HistoryR historyWindow = new MainModule.Royal.More.HistoryR(System.Convert.ToInt32(customer.ID));
        historyWindow.CustomerName = customer.LastName + "," + customer.FirstName;
        historyWindow.CustomerPhoneNo = customer.PhoneArea + customer.PhoneMid + customer.PhoneLast;
        historyWindow.CustomerAddress = customer.Address + " " + customer.City + ", " + customer.State + " " + customer.Zipcode;
        historyWindow.InvoiceNo = Page_EditInvoiceNo.ToString();
        historyWindow.FromScreen = 2;
        MainModule.Common.GlobalModules.JumpToWindow(this, historyWindow);
    }
    
    // The deposit is recorded after the window switch call, using page fields. Card deposits are
    // skipped when card integration is "1". Non-negative change is subtracted from cash, so 20.00
    // cash on 15.00 due with 5.00 change records 15.00. Negative change records the cash
    // unchanged.
    if (!(slip.DepositCredit > 0 && MainModule.Common.SettingInfo.CCIntegration == "1"))
    {
        if (Page_Cash + Page_Check + Page_Card > 0)
        {
            if (Page_Change < 0)
            {
                saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash, Page_Card, Page_Check, 1);
            }
            else
            {
                saveDepositToIncomTB(Page_AmountDue, Page_invoiceNo, slip.DepositType, Page_Cash - Page_Change, Page_Card, Page_Check, 1);
            }
        }
    }
}
catch (Exception ex)
{
    // The same message, prefixed with a fixed context text, is written to the log file and shown
    // in a message box.
    MainModule.Common.GlobalModules.writeMessageToFile(
        "r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
    System.Windows.MessageBox.Show("r - Drop Off-btnPrint_Click() : " + ex.Message.ToString());
}
}
}
}
