/*
 * Builds a drop-off receipt as plain strings of RawPrinterHelper escape sequences and text, then
 * saves the invoice and sends the copies to PrinterName. Print_T88Series first assembles one
 * header and item body shared by every copy. It then builds a store footer and a customer footer
 * that starts as a copy of it, with the placeholder %$%$%$ wherever the invoice number belongs.
 * The number is fetched only after the edit-mode copies dialog and is then substituted into both
 * copies. The edit, hold, quick or normal mode decides which save calls run and how many copies
 * print. Extra box, shirt and household tags reuse the same header with their own body and footer.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        #region Print

        /// <summary>
        /// Reads page state (mode flags, piece counts, customer, slip, label text) and the global
        /// Options and SettingInfo values. It changes EditCopies, PrintAlterPriceMessage, the
        /// Edited tag counts, Page_invoiceNo and slip.DropDate, saves invoices and prints. No save
        /// or print call happens until both copy strings are complete, so an exception while
        /// building them leaves nothing saved.
        /// </summary>
        private void Print_T88Series()
        {
            // Any exception lands in the single catch at the end, including a non-numeric
            // total-pieces label, a short pickup date string and a printer failure. Saves and
            // prints that already ran before the failure are not undone, and the remaining copies
            // are skipped.
            try
            {
                string header = "";
                var isEditMode = Page_boEditMode;
                // The header opens with escClear, so no formatting mode left on from the printer's
                // previous output carries into the business name line. The name is upper-cased
                // before printing.
                header = RawPrinterHelper.escClear +
                      RawPrinterHelper.escCenter +
                      RawPrinterHelper.escDoubleHeight +
                      BusinessInfo.BusinessName.ToUpper() + "\n";
                header = header + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                // The address is followed by a second line made of City, State and Zipcode joined
                // by single spaces.
                header = header + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" +
                      BusinessInfo.City + " " +
                      BusinessInfo.State + " " +
                      BusinessInfo.Zipcode + "\n";
                // Both branches append the same text: the current day-of-week abbreviation in
                // capitals, then the short date and the long time, all formatted with the current
                // culture.
                if (Options.EditedDateOption == 1 && isEditMode != false)
                {
                    header = header + String.Format("{0:ddd}", DateTime.Now).ToUpper() +
                          " " + String.Format("{0:d}", DateTime.Now) +
                          " " + String.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    header = header + String.Format("{0:ddd}", DateTime.Now).ToUpper() +
                          " " + String.Format("{0:d}", DateTime.Now) +
                          " " + String.Format("{0:T}", DateTime.Now);
                }

                header = header + "\n\n";
                // InvoiceType picks one of three header layouts, 0, 1 or 2. Any other value adds
                // nothing between the date and the separator line.
                if (SettingInfo.InvoiceType == 0)
                {
                    // Layout 0 puts the pickup date first, left-aligned in big characters,
                    // followed by the words "(Pick Up)" in normal size.
                    string pickupDateElite = getPickupDateElite();
                    header = header + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + pickupDateElite +
                          RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    header = header + "\n\n";
                    header = header + RawPrinterHelper.escCenter;
                    // The readable barcode number gets a mode suffix after the placeholder: E in
                    // edit mode, Q in quick mode, none otherwise. Edit mode wins when both flags
                    // are set.
                    if (isEditMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    header = header + "\n";
                    // The barcode data holds the bare placeholder, without the suffix. Once the
                    // placeholder is replaced, the scanned value is just the invoice number.
                    header = header + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" +
                          RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    header = header + "\n";
                    // Content.ToString() throws if the label has no content. That exception is
                    // caught at the end of the method.
                    header = header + RawPrinterHelper.escBigCharOn +
                          lblCustomerInfo.Content.ToString().ToUpper();
                    header = header + "\n";
                    // Layout 0 always prints the full phone number. The PhoneNoShow setting is
                    // only consulted by layouts 1 and 2.
                    header = header + RawPrinterHelper.escClear +
                          RawPrinterHelper.escDoubleHeight + "Phone No. : (" +
                          customer.PhoneArea + ") " +
                          customer.PhoneMid + "-" +
                          customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    // Layout 1 starts with the customer line instead of the pickup date; the
                    // pickup date goes to the top-right marker and the footer instead.
                    header = header + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    header = header + "\n";
                    var employeeName = this.getEmployeeName();
                    // The comparison is case-insensitive through ToUpper, so "owner" or "Owner"
                    // also prints as Manager. Afterwards a PrintEmployeeID of 0 blanks the name
                    // entirely.
                    if (employeeName.ToUpper() == "OWNER")
                    {
                        employeeName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        employeeName = "";
                    }

                    // A PhoneNoShow of 0 masks the area and middle parts and keeps only PhoneLast,
                    // and 1 prints the full number. Any other value leaves out the whole line,
                    // employee name included.
                    if (Options.PhoneNoShow == 0)
                    {
                        // PadLeft(14) right-aligns the employee name in 14 columns after the
                        // phone. For example, "Manager" (7 characters) gets 7 leading spaces, a
                        // blank name becomes 14 spaces, and longer names are not cut.
                        header = header + RawPrinterHelper.escClear +
                              RawPrinterHelper.escDoubleHeight +
                              "Phone No. : (***) *** -" + customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(14) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        header = header + RawPrinterHelper.escClear +
                              RawPrinterHelper.escDoubleHeight + "Phone No. : (" +
                              customer.PhoneArea + ") " +
                              customer.PhoneMid + "-" +
                              customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(14) + "\n";
                    }

                    string pickupDateElite = getPickupDateElite();
                    // When PrintTopReady is 1, a right-aligned line shows the first three
                    // characters of the pickup date, upper-cased. Substring(0, 3) throws if
                    // getPickupDateElite returns fewer than three characters.
                    if (Options.PrintTopReady == 1)
                    {
                        header = header + RawPrinterHelper.escClear +
                              RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight +
                              pickupDateElite.Substring(0, 3).ToUpper();
                        header = header + "\n";
                    }

                    // The barcode block that follows matches layout 0's: a suffixed readable
                    // number, then barcode data holding the bare placeholder.
                    header = header + RawPrinterHelper.escClear + "\n";
                    header = header + RawPrinterHelper.escCenter;
                    if (isEditMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    header = header + "\n";
                    header = header + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    // Layout 2 leads with the due date from Page_DueDateTime, in the same
                    // day/short-date/long-time format as the header timestamp.
                    header = header + RawPrinterHelper.escClear +
                          RawPrinterHelper.escDoubleHeight +
                          RawPrinterHelper.escCenter + "READY BY : " +
                          String.Format("{0:ddd}", Page_DueDateTime).ToUpper() +
                          " " + String.Format("{0:d}", Page_DueDateTime) +
                          " " + String.Format("{0:T}", Page_DueDateTime);
                    header = header + "\n";
                    header = header + RawPrinterHelper.escClear + "\n";
                    header = header + RawPrinterHelper.escCenter;
                    if (isEditMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        header = header + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    header = header + "\n";
                    header = header + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    header = header + RawPrinterHelper.escClear + "\n";
                    // Layout 2 title-cases the customer line with UppercaseWords instead of
                    // upper-casing it all, and prefixes it with one space.
                    string customerName = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    header = header + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + " " + customerName;
                    header = header + "\n";
                    string employeeName = this.getEmployeeName();
                    if (employeeName.ToUpper() == "OWNER")
                    {
                        employeeName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        employeeName = "";
                    }

                    // Layout 2's phone line has no "Phone No. :" label and pads the employee name
                    // to 25 columns, e.g. "Manager" gets 18 leading spaces. The same PhoneNoShow
                    // rules apply: any value other than 0 or 1 prints no line.
                    if (Options.PhoneNoShow == 0)
                    {
                        header = header + RawPrinterHelper.escClear +
                              " (***) *** -" + customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(25) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        header = header + RawPrinterHelper.escClear +
                              " (" + customer.PhoneArea + ") " +
                              customer.PhoneMid + "-" +
                              customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(25) + "\n";
                    }
                }

                // The 42-character rule marks the end of the header and matches the 42-column
                // width that getBodyString_42Cols formats the items for.
                header = header + RawPrinterHelper.escClear + "==========================================";
                // itemBody is shared by the store and customer copies.
                var itemBody = RawPrinterHelper.escEmpOn + this.getBodyString_42Cols();

                // The item body ends with a 42-dash rule; totals follow in the footers.
                itemBody = itemBody + "------------------------------------------";
                var storeFooter = "";
                // TotalHowShow picks the piece-count line. Any value other than 0 or 1 leaves it
                // empty, though the following rule is still printed.
                if (Options.TotalHowShow == 0)
                {
                    // Layout 0 prints, for example, "10 ... Total Pcs (S4)" for 10 pieces of which
                    // 4 are shirts. The shirt part is added only when there is at least one shirt.
                    storeFooter = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff +
                            RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        storeFooter = storeFooter + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    // The label text is parsed with Convert.ToInt16, so a non-numeric label
                    // throws. For example, 10 pieces with 4 shirts gives "10(D:6, S:4)Pcs", where
                    // D is total minus shirts.
                    storeFooter = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    storeFooter = storeFooter + RawPrinterHelper.escBigCharOn + "(D:" +
                            (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" +
                            Page_intShirtPcs + ")" +
                            RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                }

                storeFooter = storeFooter + "\n";
                storeFooter = storeFooter + RawPrinterHelper.escClear + "------------------------------------------";
                storeFooter = storeFooter + "\n";
                // Money lines format with "0.00" under the invariant culture, so the decimal point
                // stays '.' on any machine. They are then right-aligned in 10 columns. For
                // example, a subtotal of 12.5 becomes "$12.50" with four leading spaces, and wider
                // amounts are not truncated.
                storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" +
                        ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                storeFooter += "\n";
                // Discount, Tax and the ZeroPayName line are printed only when their amount is
                // above zero. The discount is shown with a leading minus sign.
                if (slip.Discount > 0.00m)
                {
                    storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" +
                            ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0.00m)
                {
                    storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" +
                            ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.DepositZeropay > 0.00m)
                {
                    // The label text comes from Options.ZeroPayName, so its width and the column
                    // alignment depend on that setting.
                    storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + " " + Options.ZeroPayName +
                            " :" +
                            ("$" + slip.DepositZeropay.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) +
                            "\n";
                }

                // The Total line appears only when Amount differs from Subtotal. The same-day
                // surcharge line sits inside this check, so it cannot print when the two are
                // equal.
                if (slip.Amount != slip.Subtotal)
                {
                    // Page_SameDayAmount is a string compared with the literal "0.00" and printed
                    // as stored, without reformatting. Values such as "0" or "0.0" therefore still
                    // print a surcharge line.
                    if (Page_SameDayAmount != "0.00")
                    {
                        storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" +
                                ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }

                    storeFooter = storeFooter + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" +
                            ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    storeFooter += "\n";
                }

                // The deposit sums cash, credit and check. The zero-pay amount has its own line
                // above and is not counted here. The deposit line prints even when the total is
                // $0.00.
                var depositTotal = ((slip.DepositCash + slip.DepositCredit) + slip.DepositCheck);

                storeFooter = storeFooter + " Deposit :" + ("$" + depositTotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                storeFooter += "\n";
                // Status codes 1 and 2 print "LATER" right-aligned in 10 columns instead of an
                // amount. Otherwise the amount is printed for layouts 0 to 2, and any other layout
                // gets only the line break.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    storeFooter = storeFooter + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    if (SettingInfo.InvoiceType == 0)
                    {
                        storeFooter = storeFooter + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        // Layouts 1 and 2 put a space after the dollar sign. For example, a
                        // balance of 12.5 gives "$ 12.50", padded to "   $ 12.50".
                        storeFooter = storeFooter + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        storeFooter = storeFooter + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    storeFooter += "\n";
                }

                // PrtAltCondition is compared as the string "1"; the same setting later presets
                // the edit dialog's alteration flag.
                if (SettingInfo.PrtAltCondition == "1")
                {
                    storeFooter = storeFooter + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn +
                            RawPrinterHelper.escRight +
                            SettingInfo.ConditionMsg1 + "\n";
                }

                var labelText = "";
                // Delivery is compared with the exact string "True". Any other text, including
                // "true", skips the delivery label and the extra delivery copies further down.
                if (customer.Delivery == "True")
                {
                    labelText = RawPrinterHelper.escClear +
                           RawPrinterHelper.escCenter +
                           RawPrinterHelper.escBigCharOn +
                           "\n*** DELIVERY ***\n" +
                           RawPrinterHelper.escLeft +
                           customer.Address + "\n";
                    storeFooter += labelText;
                }

                // Layouts 1 and 2 split the pickup date. The first three characters print in the
                // escCharHeightQ style and the rest in big characters. Both Substring calls need
                // at least three characters.
                if (SettingInfo.InvoiceType == 1)
                {
                    string pickupDate = getPickupDateElite();
                    storeFooter = storeFooter + RawPrinterHelper.escClear +
                            RawPrinterHelper.escLeft +
                            "Ready:\n";
                    storeFooter = storeFooter +
                            RawPrinterHelper.escCharHeightQ + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn +
                            pickupDate.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string pickupDate = getPickupDateElite();
                    storeFooter = storeFooter + RawPrinterHelper.escClear +
                            RawPrinterHelper.escLeft +
                            "Ready:\n";
                    storeFooter = storeFooter +
                            RawPrinterHelper.escCharHeightQ + pickupDate.Substring(0, 3) + RawPrinterHelper.escBigCharOn +
                            pickupDate.Substring(3) + "\n";
                }

                // In edit mode the store footer also shows the original drop time, taken from
                // Page_OriginalDropDateTime, not the current time.
                if (isEditMode)
                {
                    storeFooter = storeFooter + RawPrinterHelper.escClear +
                            "Drop Date: " +
                            String.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() +
                            " " + String.Format("{0:d}", Page_OriginalDropDateTime) +
                            " " + String.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService)
                {
                    storeFooter = storeFooter + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            "\nSAME DAY SERVICE\n";
                }

                // A null memo or note also passes the != "" test and concatenates as empty text,
                // leaving just the formatting codes and a line break.
                if (strInvoiceMemo != "")
                {
                    storeFooter = storeFooter + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    storeFooter = storeFooter + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            customer.InvoiceNote + "\n";
                }

                var customerFooter = "";
                // With PrintBusinessHours at 0 no hours are printed. Any other value appends all
                // four businessHour lines, each on its own line even when empty.
                if (Options.PrintBusinessHours == 0)
                {
                    // From this point the customer footer (customerFooter) starts as a copy of the store
                    // footer so far. Lines added only to storeFooter after this do not reach the
                    // customer copy.
                    customerFooter = storeFooter + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    customerFooter = storeFooter + "\n" +
                           RawPrinterHelper.escClear +
                           RawPrinterHelper.escCenter +
                           SettingInfo.businessHour1 + "\n" +
                           SettingInfo.businessHour2 + "\n" +
                           SettingInfo.businessHour3 + "\n" +
                           SettingInfo.businessHour4 + "\n";
                }

                // Credit is stored as text and parsed with Convert.ToDecimal under the current
                // culture, so unparsable text throws. The credit is printed as stored and goes to
                // both copies; the store copy gets a blank line and escClear before it.
                if (Convert.ToDecimal(customer.Credit) > 0.00m)
                {
                    customerFooter +=
                        RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit +
                        ".\n";
                    storeFooter = storeFooter + "\n" + RawPrinterHelper.escClear +
                            RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn +
                            "You have credit $" +
                            customer.Credit + ".\n";
                }

                // The SHIRT marker goes only on the store copy and only when every piece is a
                // shirt. For example, 5 pieces with 5 shirts gives 5 - 5 == 0. A boxed order adds
                // BOX * BOX under the marker.
                if ((((Options.NoOfShirtCopies > 0) && (Page_intShirtPcs > 0)) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)))
                {
                    storeFooter += "\n";
                    if (Page_boBox)
                    {
                        labelText = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                               RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        storeFooter = storeFooter + labelText;
                        storeFooter = storeFooter + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        storeFooter += "\n\n";
                    }
                    else
                    {
                        storeFooter = storeFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        storeFooter += "\n";
                    }
                }
                else if (((Options.NoOfShirtCopies == 0) && Page_boBox))
                {
                    storeFooter += "\n";

                    storeFooter = storeFooter + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    storeFooter += "\n\n";
                }

                // The HOUSEHOLD marker, like the SHIRT marker, is added only when household pieces
                // make up the whole order and household tags are turned on.
                if ((((Options.NoOfHHCopies > 0) && (Page_intHHPcs > 0)) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)))
                {
                    storeFooter += "\n";

                    storeFooter = storeFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    storeFooter += "\n";
                }

                // The end lines are nested: Endline2 is read only when Endline1 is set, and
                // Endline3 only when both are set. When Endline1 is empty, only the customer copy
                // gets the "Thank you very much." line.
                if (Options.Endline1 != "")
                {
                    customerFooter +=
                        RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";

                    storeFooter = storeFooter + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" +
                            Options.Endline1 + "\n";
                    if (Options.Endline2 != "")
                    {
                        customerFooter +=
                            RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                        storeFooter = storeFooter + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if (Options.Endline3 != "")
                        {
                            customerFooter +=
                                RawPrinterHelper.escCenter + Options.Endline3 + "\n";

                            storeFooter = storeFooter + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    customerFooter +=
                        RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                // The blank-line counts feed paper before the cut. A zero or negative count adds
                // none.
                for (int i = 0; i < Options.EndBlankLinesForCustomer; i++)
                {
                    customerFooter += "\n";
                }

                // The cut sequence comes after the blank lines. The customer copy gets two
                // newlines after it and the store copy gets one.
                customerFooter += RawPrinterHelper.escCutPaperAfterFeed;

                customerFooter += "\n\n";
                for (int j = 0; j < Options.EndBlankLinesForStore; j++)
                {
                    storeFooter += "\n";
                }

                storeFooter += RawPrinterHelper.escCutPaperAfterFeed;
                storeFooter += "\n";
                // Both copies still hold the invoice-number placeholder at this point.
                string storeCopy = ((header + "\n") + itemBody + "\n") + storeFooter + "\n";
                // Both copies share the same header and item body and differ only in their
                // footers.
                string customerCopy = ((header + "\n") + itemBody + "\n") + customerFooter + "\n";
                // These defaults apply outside edit mode. Only an OK result from the edit dialog
                // changes them.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                if (isEditMode)
                {
                    // The dialog is preset with NoDCTag equal to total pieces minus shirts and
                    // with the shirt count. The values it returns are stored in EditedNoDCTag and
                    // EditedNoShirtTag.
                    dlgHowManyCopies copiesDialog = new dlgHowManyCopies {EditMode = true};
                    copiesDialog.NoDCTag = (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs);
                    copiesDialog.NoShirtTag = Page_intShirtPcs;
                    // The alteration flag mirrors PrtAltCondition. The dialog may change it, and
                    // the result is stored in PrintAlterPriceMessage.
                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        copiesDialog.AlterationMessage = 1;
                    }
                    else
                    {
                        copiesDialog.AlterationMessage = 0;
                    }

                    copiesDialog.ShowDialog();
                    // The result is compared with the WinForms DialogResult enum. Any result other
                    // than OK or Cancel continues with EditCopies still 0, so the invoices are
                    // saved but no store copy prints.
                    if (copiesDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = copiesDialog.TotalCopies;
                        PrintAlterPriceMessage = copiesDialog.AlterationMessage;
                        EditedNoDCTag = copiesDialog.NoDCTag;
                        EditedNoShirtTag = copiesDialog.NoShirtTag;
                    }
                    else if (copiesDialog.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel returns before the invoice number is fetched and before any save
                        // or print, so nothing is committed.
                        return;
                    }
                }

                // The number is fetched only after the dialog. Replace swaps every placeholder in
                // both copies, including the suffixed ones; for example "%$%$%$E" with invoice
                // 1234 becomes "1234E".
                Page_invoiceNo = getInvoiceNo();
                storeCopy = storeCopy.Replace("%$%$%$", Page_invoiceNo.ToString());
                customerCopy = customerCopy.Replace("%$%$%$", Page_invoiceNo.ToString());
                if (isEditMode)
                {
                    // EditedDateOption 1 keeps the original drop time on the edited slip;
                    // otherwise the slip is stamped with the current time. updateOLDInvoice runs
                    // before saveNEWInvoice.
                    if (Options.EditedDateOption == 1 && isEditMode != false)
                        slip.DropDate = Page_OriginalDropDateTime;
                    else
                        slip.DropDate = DateTime.Now;
                    this.updateOLDInvoice();
                    this.saveNEWInvoice();
                    // Edit mode prints only store copies, as many as the dialog returned. The
                    // customer copy is never printed in this mode.
                    for (int j = 0; j < EditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, storeCopy);
                    }
                }
                else if (Page_boHoldMode)
                {
                    // Hold mode calls the same pair of save methods as edit mode and prints
                    // NoOfDropCopies store copies.
                    updateOLDInvoice();
                    this.saveNEWInvoice();

                    for (int j = 0; j < Options.NoOfDropCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, storeCopy);
                    }
                }
                else if (Page_boQuickMode)
                {
                    // Quick mode also calls the same pair of save methods and prints
                    // NoOfQuickEditCopies store copies.
                    updateOLDInvoice();
                    this.saveNEWInvoice();
                    for (int j = 0; j < Options.NoOfQuickEditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, storeCopy);
                    }
                }
                else
                {
                    // A new drop-off is saved with saveInvoice. The copy at index 0 is the
                    // customer copy and every later index is a store copy.
                    this.saveInvoice();
                    int copyIndex = 0;
                    int noOfDropCopies = 0;
                    // Starting the index at 1 skips the customer copy. This happens only when
                    // Page_OneCopyFlag is set and PrintOneOption is 1.
                    if (Page_OneCopyFlag && Options.PrintOneOption == 1)
                    {
                        copyIndex = 1;
                    }
                    else
                    {
                        copyIndex = 0;
                    }

                    noOfDropCopies = Options.NoOfDropCopies;
                    // Delivery copies are added to the drop count only for delivery customers, and
                    // only when NoOfDeliveryCopies is positive.
                    if ((Options.NoOfDeliveryCopies > 0) && (customer.Delivery == "True"))
                    {
                        noOfDropCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    // For example, 2 drop copies and 1 delivery copy for a delivery customer give
                    // 3 prints: the customer copy, then two store copies. With the one-copy skip,
                    // only the two store copies print.
                    while (copyIndex < noOfDropCopies)
                    {
                        if (copyIndex == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, customerCopy);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, storeCopy);
                        }

                        copyIndex++;
                    }
                }

                // Shirt tags and the box tag print in every mode, after the receipt copies. They
                // are built from the header, whose placeholder has not been replaced.
                if ((Page_intShirtPcs > 0) && (Options.NoOfShirtCopies > 0))
                {
                    // The box tag prints only when NoOfBoxCopies is exactly 1 and the order is
                    // boxed, so this loop runs once.
                    if ((Options.NoOfBoxCopies == 1) && Page_boBox)
                    {
                        for (int j = 0; j < Options.NoOfBoxCopies; j++)
                        {
                            string boxBody;
                            string boxTag;
                            if (SettingInfo.InvoiceType == 1)
                            {
                                // For layout 1, the 26 characters starting at the "Phone No. :"
                                // label are replaced by 26 spaces, hiding the phone on tags while
                                // keeping the header's length. The change stays in header, so
                                // later IndexOf calls return -1 and the later tags reuse the
                                // blanked header.
                                int length = header.IndexOf("Phone No. :");
                                if (length > 0)
                                {
                                    header = header.Remove(length, 26);
                                    header = header.Insert(length, "                          ");
                                }
                            }

                            // The box tag uses the same shirt item body as the shirt tags, in
                            // double-height text.
                            boxBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                                    this.getShirtBodyString();

                            boxBody = boxBody + "------------------------------------------";
                            // The box tag counts Page_intBoxPcs instead of the shirt or total
                            // counts.
                            string boxFooter = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs +
                                           RawPrinterHelper.escBigCharOff +
                                           " Pcs(Box)";
                            boxFooter += "\n";
                            boxFooter = boxFooter + RawPrinterHelper.escClear + "------------------------------------------";
                            boxFooter += "\n\n";
                            if (Page_boBox)
                            {
                                labelText = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                       RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                boxFooter = boxFooter + labelText;
                                boxFooter = boxFooter + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                boxFooter += "\n\n";
                            }
                            else
                            {
                                boxFooter = boxFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 +
                                        "SHIRT";
                                boxFooter += "\n";
                            }

                            // On tags, layout 1 prints the whole pickup date in big characters
                            // instead of splitting it. Other layouts get a blank line.
                            if (SettingInfo.InvoiceType == 1)
                            {
                                string pickupDate = this.getPickupDateElite();
                                boxFooter = boxFooter + RawPrinterHelper.escClear +
                                        RawPrinterHelper.escLeft + "Ready:\n";

                                boxFooter = boxFooter + RawPrinterHelper.escBigCharOn +
                                        pickupDate + "\n\n";
                            }
                            else
                            {
                                boxFooter += "\n";
                            }

                            // Unlike the store copy, a tag with no Endline1 still ends with the
                            // thank-you line.
                            if (Options.Endline1 != "")
                            {
                                boxFooter = boxFooter + RawPrinterHelper.escClear +
                                        RawPrinterHelper.escCenter + "\n" +
                                        Options.Endline1 + "\n";
                                if (Options.Endline2 != "")
                                {
                                    boxFooter = boxFooter + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if (Options.Endline3 != "")
                                    {
                                        boxFooter = boxFooter + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                boxFooter = boxFooter + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            boxFooter += RawPrinterHelper.escCutPaperAfterFeed;
                            boxFooter += "\n";
                            // Each tag is assembled like a receipt copy (header, body, footer) and
                            // sent as a single print job.
                            boxTag = ((header + "\n") + boxBody + "\n") + boxFooter + "\n";
                            RawPrinterHelper.PrintString(PrinterName, boxTag);
                        }
                    }

                    // One shirt tag prints per NoOfShirtCopies. Layout 1 applies the same phone
                    // blanking, which does nothing once the label is gone.
                    for (int j = 0; j < Options.NoOfShirtCopies; j++)
                    {
                        string shirtBody;
                        string shirtFooter;
                        string shirtTag;
                        if (SettingInfo.InvoiceType == 1)
                        {
                            int length = header.IndexOf("Phone No. :");
                            if (length > 0)
                            {
                                header = header.Remove(length, 26);
                                header = header.Insert(length, "                          ");
                            }
                        }

                        shirtBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                               this.getShirtBodyString();

                        shirtBody = shirtBody + "------------------------------------------------";
                        // For example, 10 pieces with 4 shirts gives "4(D:6, S:4)Pcs". The shirt
                        // count leads, and D is total minus shirts.
                        shirtFooter = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs;

                        shirtFooter = shirtFooter + RawPrinterHelper.escBigCharOn + "(D:" +
                                (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" +
                                Page_intShirtPcs + ")" +
                                RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";

                        shirtFooter += "\n";
                        shirtFooter = shirtFooter + RawPrinterHelper.escClear + "------------------------------------------------";
                        shirtFooter += "\n\n";
                        if (Page_boBox)
                        {
                            labelText = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                   RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                            shirtFooter = shirtFooter + labelText;
                            shirtFooter = shirtFooter + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                            shirtFooter += "\n\n";
                        }
                        else
                        {
                            shirtFooter = shirtFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            shirtFooter += "\n";
                        }

                        if (SettingInfo.InvoiceType == 1)
                        {
                            string pickupDate = this.getPickupDateElite();
                            shirtFooter = shirtFooter + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escLeft + "Ready:\n";

                            shirtFooter = shirtFooter + RawPrinterHelper.escBigCharOn +
                                    pickupDate + "\n\n";
                        }
                        else
                        {
                            shirtFooter += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            shirtFooter = shirtFooter + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escCenter + "\n" +
                                    Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                shirtFooter = shirtFooter + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    shirtFooter = shirtFooter + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            shirtFooter = shirtFooter + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        shirtFooter += RawPrinterHelper.escCutPaperAfterFeed;
                        shirtFooter += "\n";
                        shirtTag = ((header + "\n") + shirtBody + "\n") + shirtFooter + "\n";
                        RawPrinterHelper.PrintString(PrinterName, shirtTag);
                    }
                }

                // Household tags print only for mixed orders: at least one household piece plus
                // other pieces. A NoOfHHCopies of 0 prints none.
                if (((Page_intHHPcs > 0) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)))
                {
                    for (int j = 0; j < Options.NoOfHHCopies; j++)
                    {
                        string householdBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                                       this.getHouseHoldBodyString();

                        householdBody = householdBody + "------------------------------------------------";
                        // The household footer counts only Page_intHHPcs and is followed by a
                        // HOUSEHOLD marker.
                        string householdFooter = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs +
                                       RawPrinterHelper.escBigCharOff + " Pcs";

                        householdFooter += "\n";
                        householdFooter = householdFooter + RawPrinterHelper.escClear + "------------------------------------------------";
                        householdFooter += "\n\n";
                        householdFooter = householdFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        householdFooter += "\n\n";
                        // Household tags follow the same pickup-date and end-line rules as the box
                        // and shirt tags.
                        if (SettingInfo.InvoiceType == 1)
                        {
                            string pickupDate = this.getPickupDateElite();
                            householdFooter = householdFooter + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escLeft + "Ready:\n";

                            householdFooter = householdFooter + RawPrinterHelper.escBigCharOn +
                                    pickupDate + "\n\n";
                        }
                        else
                        {
                            householdFooter += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            householdFooter = householdFooter + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escCenter + "\n" +
                                    Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                householdFooter = householdFooter + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    householdFooter = householdFooter + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            householdFooter = householdFooter + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        householdFooter += RawPrinterHelper.escCutPaperAfterFeed;
                        householdFooter += "\n";
                        string householdTag = ((header + "\n") + householdBody + "\n") + householdFooter + "\n";
                        RawPrinterHelper.PrintString(PrinterName, householdTag);
                    }
                }
            }
            catch (Exception e)
            {
                // e.ToString() shows the exception type, message and stack trace. The method then
                // returns normally, with no further saves or prints.
                MessageBox.Show(e.ToString());
            }
        }

        #endregion

    }
}
