/*
 * Builds a drop-off receipt as one long string of printer escape sequences and text, saves the
 * invoice, and sends copies to a raw printer. Print_T88Series assembles one header and item body
 * that every copy shares, then a store footer and a customer footer, drawing on page fields, the
 * customer and slip objects and the global Options and SettingInfo values. The ticket number stays
 * as the token %$%$%$ until the edit-copies dialog has been answered, and is then replaced with
 * the number from getInvoiceNo. The edit, hold and quick modes decide which copies print and how
 * many; shirt and household tickets print after the main copies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
//
// Add
using System.Net.Mail;
using MainModule.Model;
using System.Windows.Markup;
using System.Windows.Threading;
//
using MainModule.Common;



namespace MainModule.Drop
{
    public partial class DropOffNewVer2 : System.Windows.Controls.UserControl
    {
        #region "Print Routines"
        /// <summary>
        /// Builds and prints every copy for the current ticket in three stages: text assembly, the
        /// optional edit dialog and invoice numbering, then saving and printing. Each stage relies
        /// on the one before it, so the steps must keep this order. Any exception in any stage ends
        /// the method in the catch block.
        /// </summary>
        void Print_T88Series()
        {
            // Default
            string myHeader = "";

            // Strings are built by concatenation, so a null value in a setting or customer field
            // prints as empty text. A failing conversion throws into the catch at the bottom
            // instead.
            try
            {
                // 
                // Header
                //
                myHeader = MainModule.Common.RawPrinterHelper.escClear 
                    + MainModule.Common.RawPrinterHelper.escCenter 
                    + MainModule.Common.RawPrinterHelper.escDoubleHeight 
                    + MainModule.Common.BusinessInfo.BusinessName.ToUpper() + "\n";
                // The escBigCharOff prefix resets the size set by escDoubleHeight on the
                // business-name line, so the phone and address lines print at normal size.
                myHeader += MainModule.Common.RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.PhoneNo + "\n";
                myHeader += MainModule.Common.RawPrinterHelper.escBigCharOff 
                    + MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City 
                    + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode + "\n";

                // Edit mode is copied into a local once, and the header, the dialog and the save
                // branch below all read this copy.
                bool boParamEditMode = Page_boEditMode;
               // All three branches append the same text: the current weekday in upper case, then
               // the short date, then the long time, each formatted with the current culture. The
               // header therefore shows the print time even when an edited invoice is reprinted.
               if ( MainModule.Common.Options.EditedDateOption == 1)
	            {
                    if (boParamEditMode != false)
	                {
                        myHeader += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
	                }
                    else
                    {
                        myHeader += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
	                }
	            }
               else
	            {
                   
                    myHeader += string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now);
	            }
               
                // The two newlines end the date line and leave one blank line before the section
                // that depends on the invoice type.
                myHeader += "\n\n";

                // 
                //Page Top
                //
                if (MainModule.Common.SettingInfo.InvoiceType == 0)
                {                

                    // In layout type 0, the pickup date comes first, in large characters. The
                    // customer name and phone follow under the barcode.
                    string strReadyDate = getPickupDateElite();
                    myHeader += MainModule.Common.RawPrinterHelper.escLeft + MainModule.Common.RawPrinterHelper.escBigCharOn + strReadyDate + MainModule.Common.RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    myHeader += "\n\n";
                    myHeader += MainModule.Common.RawPrinterHelper.escCenter;

                    // The line after escBarcodeNo carries the ticket token, with an E suffix in
                    // edit mode or a Q suffix in quick mode. For example, with invoice 1234 in
                    // edit mode it later reads 1234E, while the barcode data stays 1234.
                    if (boParamEditMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    myHeader += "\n";


                    // The barcode data between escBarcodeBegin and escBarcodeEnd is always the
                    // bare token, without a mode suffix. escClear after it resets formatting for
                    // the lines that follow.
                    myHeader += MainModule.Common.RawPrinterHelper.escBarcodeHeight
                    + MainModule.Common.RawPrinterHelper.escBarcodeBegin 
                    + "%$%$%$"
                    + MainModule.Common.RawPrinterHelper.escBarcodeEnd + MainModule.Common.RawPrinterHelper.escClear;
                    myHeader += "\n";
                    //     
                    myHeader += MainModule.Common.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper() + "";
                    myHeader += "\n";
                    // Type 0 always prints the full phone number and ignores the PhoneNoShow
                    // option.
                    myHeader += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escDoubleHeight 
                        + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;

                }
                else if (MainModule.Common.SettingInfo.InvoiceType == 1)
                {
                    // Layout type 1 starts with the customer name in large characters. The phone
                    // line, the optional ready day and the barcode come next.
                    myHeader += MainModule.Common.RawPrinterHelper.escLeft + MainModule.Common.RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    myHeader += "\n";
                    // Customer Name
                    string employeeNAme = getEmployeeName();     // Employee Name
                    // The comparison ignores case, so an employee name of owner or Owner is
                    // printed as Manager. PrintEmployeeID set to 0 then blanks the name whatever
                    // it was.
                    if (employeeNAme.ToUpper() == "OWNER") employeeNAme = "Manager";
                    if (MainModule.Common.Options.PrintEmployeeID == 0) employeeNAme = "";

                    // PhoneNoShow 0 masks everything except the last part of the number, and 1
                    // prints it in full. Any other value leaves the phone and employee line out.
                    // The shirt-ticket code further down searches for this Phone No. label.
                    if (MainModule.Common.Options.PhoneNoShow == 0)
                    {
                        // PadLeft(14) right-aligns the employee name in a 14-column field after
                        // the phone number. For example, Manager (7 characters) gets 7 leading
                        // spaces, and an empty name becomes 14 spaces.
                        myHeader += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escDoubleHeight 
                            + "Phone No. : (***) *** -" + customer.PhoneLast 
                            + MainModule.Common.RawPrinterHelper.escBigCharOff + employeeNAme.PadLeft(14)
                            + "\n";
                    }
                    else if (MainModule.Common.Options.PhoneNoShow == 1)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escDoubleHeight 
                            + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast
                            + MainModule.Common.RawPrinterHelper.escBigCharOff + employeeNAme.PadLeft(14)
                            + "\n";
                    }
                    // Ready 
                    string strReadyDate = getPickupDateElite();
                    // With PrintTopReady set to 1, only the first three characters of the pickup
                    // date string are printed, in upper case. If the string is shorter than three
                    // characters, Substring throws and printing stops in the catch.
                    if (MainModule.Common.Options.PrintTopReady == 1)
                    {
                        // escClear comes first so the earlier double-height setting does not carry
                        // over into the escBarcodeNo01 and escRight formatting of this line.
                        myHeader += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escBarcodeNo01 + MainModule.Common.RawPrinterHelper.escRight + strReadyDate.Substring(0,3).ToUpper();
                        myHeader += "\n";
                    }
                    // The blank line separates the customer block from the centred barcode, which
                    // is built the same way as in type 0.
                    myHeader += MainModule.Common.RawPrinterHelper.escClear + "\n";
                    // Ticket No. Barcode
                    myHeader += MainModule.Common.RawPrinterHelper.escCenter;
                    if (boParamEditMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    myHeader += "\n";
                    myHeader += MainModule.Common.RawPrinterHelper.escBarcodeHeight
                    + MainModule.Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$"
                    + MainModule.Common.RawPrinterHelper.escBarcodeEnd + MainModule.Common.RawPrinterHelper.escClear;

                }
                else if (MainModule.Common.SettingInfo.InvoiceType == 2)
                {
                    // Unlike the other two layouts, type 2 takes the ready time from
                    // Page_DueDateTime instead of getPickupDateElite. It prints weekday, short
                    // date and long time on one centred, double-height line.
                    myHeader += MainModule.Common.RawPrinterHelper.escClear
                        + MainModule.Common.RawPrinterHelper.escDoubleHeight 
                        + MainModule.Common.RawPrinterHelper.escCenter + "READY BY : " + string.Format("{0:ddd}", Page_DueDateTime).ToUpper() 
                        + " " + string.Format("{0:d}", Page_DueDateTime) + " " + string.Format("{0:T}", Page_DueDateTime);
                    myHeader += "\n";
                    myHeader += MainModule.Common.RawPrinterHelper.escClear + "\n";
                    myHeader += MainModule.Common.RawPrinterHelper.escCenter;

                    // As in the other layouts, the text line gets the E or Q suffix while the
                    // barcode data keeps the bare token.
                    if (boParamEditMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }
                    myHeader += "\n";
                    myHeader += MainModule.Common.RawPrinterHelper.escBarcodeHeight
                    + MainModule.Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$"
                    + MainModule.Common.RawPrinterHelper.escBarcodeEnd + MainModule.Common.RawPrinterHelper.escClear;
                    myHeader += MainModule.Common.RawPrinterHelper.escClear + "\n";

                    // Customer Name & Phone Number
                    string strCustName = MainModule.Common.GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());     // Add
                    // UppercaseWords is used here instead of ToUpper, and a leading space indents
                    // the name by one column.
                    myHeader += MainModule.Common.RawPrinterHelper.escLeft
                        + MainModule.Common.RawPrinterHelper.escBigCharOn + " " + strCustName;
                    myHeader += "\n";
                    // Employee ID
                    string employeeNAme = getEmployeeName();     // Employee Name
                    // Same employee-name rules as layout type 1, but the name is right-aligned in
                    // 25 columns because the phone text here has no Phone No. label.
                    if (employeeNAme.ToUpper() == "OWNER") employeeNAme = "Manager";
                    if (MainModule.Common.Options.PrintEmployeeID == 0) employeeNAme = "";

                    // The masking rule matches layout type 1. Because the Phone No. label is
                    // missing, the search in the shirt-ticket code finds nothing in this layout.
                    if (MainModule.Common.Options.PhoneNoShow == 0)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escClear + " (***) *** -" + customer.PhoneLast
                            + MainModule.Common.RawPrinterHelper.escBigCharOff + employeeNAme.PadLeft(25)
                            + "\n";
                    }
                    else if (MainModule.Common.Options.PhoneNoShow == 1)
                    {
                        myHeader += MainModule.Common.RawPrinterHelper.escClear + " (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast
                            + MainModule.Common.RawPrinterHelper.escBigCharOff + employeeNAme.PadLeft(25)
                            + "\n";
                    }

                }

                // The 42 equals signs match the 42-column width of the body from
                // getBodyString_42Cols. The header ends here for every layout, and the body starts
                // on the next line.
                myHeader += MainModule.Common.RawPrinterHelper.escClear + "==========================================";  //  42 Lines

                //
                // Body
                //
                string myBody = MainModule.Common.RawPrinterHelper.escEmpOn + getBodyString_42Cols();
                // The dashed rule has 42 characters to close the 42-column body. The shirt and
                // household tickets use 48-character rules instead.
                myBody += "------------------------------------------";       // 42 Lines

                //
                // Footer
                //
                string  myFooter2 = "";

                // TotalHowShow 0 prints the total piece count, then Total Pcs, then an (S n) shirt
                // count when shirts are present. Other values than 0 or 1 leave only the newline
                // and rule below.
                if (MainModule.Common.Options.TotalHowShow == 0)
                {
                    myFooter2 = " " + MainModule.Common.RawPrinterHelper.escBarcodeNo01
                                                                + lblTotalPcs.Content.ToString()
                                                                + MainModule.Common.RawPrinterHelper.escBigCharOff + MainModule.Common.RawPrinterHelper.escEmpOn + "Total Pcs";

                    if (Page_intShirtPcs > 0)
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
                    }
                }
                else if (MainModule.Common.Options.TotalHowShow == 1)
                {
                    // TotalHowShow 1 splits the total into non-shirt (D) and shirt (S) counts. For
                    // example, a total of 7 with 3 shirts prints 7(D:4, S:3)Pcs. Convert.ToInt16
                    // throws if the label is not a number.
                    myFooter2 = " " + MainModule.Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();

                    myFooter2 += MainModule.Common.RawPrinterHelper.escBigCharOn
                        + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString())-Page_intShirtPcs).ToString() 
                        + ", S:" + Page_intShirtPcs.ToString() + ")" 
                        + MainModule.Common.RawPrinterHelper.escBigCharOff + MainModule.Common.RawPrinterHelper.escEmpOn + "Pcs";
                }

                // Every money line below is right-aligned with escRight. The amount is padded to
                // 10 columns, so $12.50 becomes four spaces followed by $12.50.
                myFooter2 += "\n";

                myFooter2 += MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------";

                myFooter2 += "\n";

                // The invariant culture keeps a period as the decimal separator whatever the
                // machine's regional settings are. A subtotal of 12.5 prints as $12.50.
                myFooter2 += MainModule.Common.RawPrinterHelper.escEmpOn
                                          + MainModule.Common.RawPrinterHelper.escRight
                                          + "Subtotal :" + ("$" + System.Convert.ToDecimal(slip.Subtotal).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                myFooter2 += "\n";

                // Discount and tax lines appear only when the amounts are above zero. The discount
                // is shown with a leading minus sign.
                if (slip.Discount > 0)
                {
                    myFooter2 += MainModule.Common.RawPrinterHelper.escEmpOn
                                              + MainModule.Common.RawPrinterHelper.escRight
                                              + "Discount :" + ("-$" + System.Convert.ToDecimal(slip.Discount).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0)
                {
                    myFooter2 += MainModule.Common.RawPrinterHelper.escEmpOn
                                              + MainModule.Common.RawPrinterHelper.escRight
                                              + "     Tax :" + ("$" + System.Convert.ToDecimal(slip.Tax).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                // The Total line appears only when the amount differs from the subtotal, because
                // of discount, tax or surcharge. The same-day surcharge is compared as text, so
                // only the exact string 0.00 suppresses it.
                if (slip.Amount != slip.Subtotal)
                {
                    if (Page_SameDayAmount != "0.00")
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escEmpOn
                            + MainModule.Common.RawPrinterHelper.escRight
                            + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }
                    myFooter2 += MainModule.Common.RawPrinterHelper.escEmpOn
                                              + MainModule.Common.RawPrinterHelper.escRight
                                              + "   Total :" + ("$" + System.Convert.ToDecimal(slip.Amount).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    myFooter2 += "\n";

                }

                // The deposit line always prints, and it adds the cash, credit and check deposits.
                // For example, 10 cash plus 5 credit prints $15.00.
                Decimal totalDeposit = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
                myFooter2 += " Deposit :" + ("$" + System.Convert.ToDecimal(totalDeposit).ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                myFooter2 += "\n";
                
                // Status codes 1 and 2 print LATER in place of an amount. Every other code prints
                // the balance, with its format chosen by the invoice type.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    myFooter2 += MainModule.Common.RawPrinterHelper.escDoubleHeight
                        + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    // Type 0 formats the balance as $ directly followed by the amount, while types
                    // 1 and 2 put a space after the $. With any other invoice type, only the
                    // newline is added.
                    if (MainModule.Common.SettingInfo.InvoiceType == 0)
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escDoubleHeight
                            + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (MainModule.Common.SettingInfo.InvoiceType == 1)
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escDoubleHeight
                            + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (MainModule.Common.SettingInfo.InvoiceType == 2)
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escDoubleHeight
                            + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    myFooter2 += "\n";
                }
                // When PrtAltCondition is the string 1, ConditionMsg1 goes into the footer. This
                // same setting also sets the default alteration-message choice in the edit dialog.
                if (MainModule.Common.SettingInfo.PrtAltCondition == "1")    // Add
                {
                    myFooter2 += "\n" 
                        + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escEmpOn
                        + MainModule.Common.RawPrinterHelper.escRight
                        + MainModule.Common.SettingInfo.ConditionMsg1 + "\n";
                }


//==============================================================================================
// Customer
//==============================================================================================
                string strDelivery = "";
                // Delivery is compared as the string True, so any other spelling or case prints no
                // delivery block.
                if (customer.Delivery == "True")
                {
                    strDelivery = MainModule.Common.RawPrinterHelper.escClear+ MainModule.Common.RawPrinterHelper.escCenter 
                        + MainModule.Common.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" 
                        + MainModule.Common.RawPrinterHelper.escLeft + customer.Address + "\n";
                    myFooter2 += strDelivery;
                }

                String strPickupDate = "";

                // Types 1 and 2 print the pickup date on its own line. The first three characters
                // use escCharHeightQ and the rest uses escBigCharOn, and a string shorter than
                // three characters throws.
                if (MainModule.Common.SettingInfo.InvoiceType == 1)
                {
                    strPickupDate = getPickupDateElite();
                    myFooter2 += MainModule.Common.RawPrinterHelper.escClear
                        + MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n";
                    myFooter2 += MainModule.Common.RawPrinterHelper.escCharHeightQ
                        + strPickupDate.Substring(0, 3) + MainModule.Common.RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                }
                else if (MainModule.Common.SettingInfo.InvoiceType == 2)
                {
                    strPickupDate = getPickupDateElite();
                    myFooter2 += MainModule.Common.RawPrinterHelper.escClear
                        + MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n";
                    myFooter2 += MainModule.Common.RawPrinterHelper.escCharHeightQ
                        + strPickupDate.Substring(0, 3) + MainModule.Common.RawPrinterHelper.escBigCharOn + strPickupDate.Substring(3) + "\n";
                }

                //
                if (boParamEditMode)
                {
                    // Edit-mode receipts also show when the items were first dropped, taken from
                    // Page_OriginalDropDateTime rather than the current time.
                    myFooter2 += MainModule.Common.RawPrinterHelper.escClear
                        + "Drop Date: "
                        + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper()
                        + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime);
                    myFooter2 += "\n";
                }

                if (boSameDayService)
                    myFooter2 += MainModule.Common.RawPrinterHelper.escBigCharOn
                        + MainModule.Common.RawPrinterHelper.escCenter 
                        + "\nSAME DAY SERVICE\n";
                // An empty memo or invoice note prints nothing. A null value is not equal to the
                // empty string, so it would add an empty centred line.
                if (strInvoiceMemo != "")
                {
                    myFooter2 += MainModule.Common.RawPrinterHelper.escBigCharOn
                        + MainModule.Common.RawPrinterHelper.escCenter
                        + strInvoiceMemo + "\n";
                }
                if (customer.InvoiceNote != "")
                {
                    myFooter2 += MainModule.Common.RawPrinterHelper.escBigCharOn
                        + MainModule.Common.RawPrinterHelper.escCenter
                        + customer.InvoiceNote + "\n";
                }
//   ==============================================================================================


                //
                // Customer copy
                //
                string myCustFooter = "";

                if (MainModule.Common.Options.PrintBusinessHours == 0)
                {
                    // myCustFooter is a copy of the store footer as it stands at this point.
                    // Anything added to myFooter2 after this step, such as the shirt or household
                    // markers, appears only on store copies. Anything meant for both copies must
                    // be added to both strings.
                    myCustFooter = myFooter2 + "\n" + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter;
                }
                else
                {
                    // With business hours enabled, all four hour lines are printed centred,
                    // including empty ones, each followed by a newline.
                    myCustFooter += myFooter2
                        + "\n" + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                        + MainModule.Common.SettingInfo.businessHour1 + "\n"
                        + MainModule.Common.SettingInfo.businessHour2 + "\n" + MainModule.Common.SettingInfo.businessHour3
                        + "\n" + MainModule.Common.SettingInfo.businessHour4 + "\n";
                }

                // Convert.ToDecimal throws if Credit is not numeric. A positive credit is noted on
                // both footers, and the store copy gets an extra blank line and formatting reset
                // first.
                if (Convert.ToDecimal(customer.Credit) > 0)
                {
                    myCustFooter += MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                    myFooter2 += "\n" + MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
                }

                // The SHIRT marker goes on store copies only when every piece is a shirt. For
                // example, a total of 5 with 5 shirts gives 5 - 5 = 0. Boxed orders also get a BOX
                // * BOX line.
                if (MainModule.Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs == 0)
                {
                    myFooter2 += "\n";
                    if (Page_boBox)
                    {
                        strDelivery = MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        myFooter2 += strDelivery;
                        myFooter2 += MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        myFooter2 += "\n\n";
                    }
                    else
                    {
                        myFooter2 += MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        myFooter2 += "\n";
                    }
                }
                else if ( MainModule.Common.Options.NoOfShirtCopies == 0 && Page_boBox)
                {
                    // With no shirt copies configured, a boxed order still gets the BOX * BOX line
                    // on the store footer.
                    myFooter2 += "\n";
                    myFooter2 += MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    myFooter2 += "\n\n";
                }

                // The HOUSEHOLD marker is added to store copies only when every piece is a
                // household item. Mixed orders get separate household tickets at the end instead.
                if (MainModule.Common.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs == 0)
                {
                    myFooter2 += "\n";
                    myFooter2 += MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    myFooter2 += "\n";
                }

                // Add 
                if (MainModule.Common.Options.Endline1 != "")
                {
                    // The end lines are chained: Endline2 is printed only if Endline1 is set, and
                    // Endline3 only if Endline2 is set. Each one is added to both footers.
                    myCustFooter += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter
                    + MainModule.Common.Options.Endline1 + "\n";

                    myFooter2 += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + "\n"
                       + MainModule.Common.Options.Endline1 + "\n";

                    if (MainModule.Common.Options.Endline2 != "")
                    {
                        myCustFooter += MainModule.Common.RawPrinterHelper.escCenter
                            + MainModule.Common.Options.Endline2 + "\n";

                        myFooter2 += MainModule.Common.RawPrinterHelper.escCenter
                            + MainModule.Common.Options.Endline2 + "\n";

                        if (MainModule.Common.Options.Endline3 != "")
                        {
                            myCustFooter += MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.Options.Endline3 + "\n";

                            myFooter2 += MainModule.Common.RawPrinterHelper.escCenter
                                + MainModule.Common.Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    // Without a first end line, only the customer copy gets the thank-you line.
                    // The store footer ends without one.
                    myCustFooter += MainModule.Common.RawPrinterHelper.escCenter
                        + "Thank you very much.\n";
                }

                // Extra blank lines before the paper cut are counted separately for customer and
                // store copies.
                for (int i = 0; i < Options.EndBlankLinesForCustomer; i++)
                {
                    myCustFooter += "\n";
                }

                // Cut paper
                myCustFooter += MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;      //Cut paper
                // The cut sequence ends each footer, so each copy sent later is cut off on its
                // own.
                myCustFooter += "\n";

                for (int i = 0; i < Options.EndBlankLinesForStore; i++)
                {
                    myFooter2 += "\n";
                }
                // Cut paper
                myFooter2 += MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;     //Cut paper
                myFooter2 += "\n";

                // Both texts still contain the %$%$%$ token at this point. It is replaced only
                // after the dialog below has been answered.
                string storePRintText = myHeader + "\n" + myBody + "\n" + myFooter2 + "\n";
                string custPRintText = myHeader + "\n" + myBody + "\n" + myCustFooter + "\n";

                #region Edited Invoice
                // These defaults apply when no edit dialog is shown. In edit mode they are
                // overwritten only when the dialog returns OK.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;     // Add : Add Alteration Message

                dlgHowManyCopies dlgHowCopy;

                //========================================================================================================
                if (boParamEditMode)
                {
                    dlgHowCopy = new dlgHowManyCopies();

                    dlgHowCopy.EditMode = true;

                    // The dialog is given the non-shirt and shirt tag counts, for example 4 and 2
                    // for a total of 6 with 2 shirts. The values it returns on OK are stored as
                    // the edited tag counts.
                    dlgHowCopy.NoDCTag = Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
                    dlgHowCopy.NoShirtTag = Page_intShirtPcs;

                    if (MainModule.Common.SettingInfo.PrtAltCondition == "1")    // Add
                    {
                        dlgHowCopy.AlterationMessage = 1;
                    }
                    else
                    {
                        dlgHowCopy.AlterationMessage = 0;
                    }

                    // ShowDialog blocks until the user answers. Cancel returns before an invoice
                    // number is fetched, so nothing is saved or printed. Any other result
                    // continues with EditCopies at 0, which saves the invoice but prints no store
                    // copies.
                    dlgHowCopy.ShowDialog();

                    if (dlgHowCopy.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = dlgHowCopy.TotalCopies;
                        PrintAlterPriceMessage = dlgHowCopy.AlterationMessage;

                        EditedNoDCTag = dlgHowCopy.NoDCTag;
                        EditedNoShirtTag = dlgHowCopy.NoShirtTag;
                    }
                    else if (dlgHowCopy.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                //========================================================================================================
                #endregion

                Page_invoiceNo = getInvoiceNo();
                // The invoice number is fetched only after the dialog, so a cancelled edit does
                // not request one. myHeader is replaced separately because the shirt and household
                // tickets reuse it rather than the assembled texts.
                storePRintText = storePRintText.Replace("%$%$%$", Page_invoiceNo.ToString());
                custPRintText = custPRintText.Replace("%$%$%$", Page_invoiceNo.ToString());
                myHeader = myHeader.Replace("%$%$%$", Page_invoiceNo.ToString());

                //===================================================================================================
                //  PRINT INVOICE
                //===================================================================================================
                // Post into DB
                if (boParamEditMode)
                {
                    // In edit mode with EditedDateOption set to 1, the saved drop date keeps the
                    // original drop time. Otherwise it is set to now, before both database calls
                    // run.
                    if (MainModule.Common.Options.EditedDateOption == 1)
	                {
                        if (boParamEditMode != false)
	                    {
                            slip.DropDate = Page_OriginalDropDateTime;
	                    }
                        else
                        {
                            slip.DropDate = DateTime.Now;
	                    }
	                }
                   else
	                {
                        slip.DropDate = DateTime.Now;
	                }

                    //Update
                    updateOLDInvoice();
                    //Save
                    saveNEWInvoice();

                    // Print
                    for (int i = 0; i < EditCopies; i++)
                    {
                        // Edit mode prints only store copies, as many as the dialog returned.
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, storePRintText);
                    }
                }
                //
                // HOLD
                //
                else if (Page_boHoldMode)
                {
                    //Save
                    updateOLDInvoice();
                    // Hold mode saves the invoice the same way and prints NoOfDropCopies store
                    // copies, without a customer copy.
                    saveNEWInvoice();

                    // Print
                    for (int i = 0; i < MainModule.Common.Options.NoOfDropCopies; i++)
                    {
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, storePRintText);
                    }
                }
                //
                // QUICK EDIT
                //
                else if (Page_boQuickMode)
                {
                    //Save
                    updateOLDInvoice();
                    // Quick edit uses NoOfQuickEditCopies, and again prints store copies only.
                    saveNEWInvoice();
                    // Print

                    for (int i = 0; i < MainModule.Common.Options.NoOfQuickEditCopies; i++)
                    {
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, storePRintText);
                    }
                }
                //
                // New Invoice
                //
                else
                {
                    // A new invoice prints the customer copy first, then store copies. Starting
                    // the counter at 1, when the one-copy flag and PrintOneOption 1 are both set,
                    // skips the customer copy.
                    int printedCopies = 0;
                    if (Page_OneCopyFlag && MainModule.Common.Options.PrintOneOption == 1)      // add
                    {
                        printedCopies = 1;
                    }
                    else
                    {
                        printedCopies = 0;
                    }

                    int numberinBox = MainModule.Common.Options.NoOfDropCopies;
                    // Delivery orders add the delivery copies to the total. For example, 2 drop
                    // copies plus 1 delivery copy gives 3 copies: customer, store, store. With the
                    // one-copy flag, only 2 store copies print.
                    if ((MainModule.Common.Options.NoOfDeliveryCopies > 0) && (customer.Delivery == "True"))
                        numberinBox = MainModule.Common.Options.NoOfDropCopies + MainModule.Common.Options.NoOfDeliveryCopies;
                        
                    // If numberinBox is 0, or 1 with the customer copy skipped, this loop prints
                    // nothing.
                    while (printedCopies < numberinBox)
                    {
                        if (printedCopies == 0)
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, custPRintText);
                        }
                        else
                        {
                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, storePRintText);
                        }
                        printedCopies++;
                    }
                }

                //===================================================================================
                //== SHIRT Printing
                if (Page_intShirtPcs > 0 && MainModule.Common.Options.NoOfShirtCopies > 0)
                {
                    // Add 
                    if (MainModule.Common.Options.NoOfBoxCopies == 1 && Page_boBox == true)
                    {
                        // This loop runs only when NoOfBoxCopies equals 1, so at most one box
                        // ticket is printed. It shows Page_intBoxPcs, labelled Pcs(Box).
                        for (int i = 0; i < MainModule.Common.Options.NoOfBoxCopies; i++)
                        {
                            string head = "";
                            string body = "";
                            string foot = "";

                            // Add 
                            if (MainModule.Common.SettingInfo.InvoiceType == 1)
                            {
                                // In layout type 1, 26 characters starting at the Phone No. label
                                // are overwritten with 26 spaces, so the header keeps its length.
                                // myHeader itself is changed, so later tickets no longer find the
                                // label. A match at position 0 is skipped.
                                int x = myHeader.IndexOf("Phone No. :");
                                if (x > 0)
                                {
                                    myHeader = myHeader.Remove(x, 26);
                                    myHeader = myHeader.Insert(x, "                          ");
                                }
                            }

                            head = myHeader;
                            // The shirt body comes from getShirtBodyString and is printed with
                            // emphasis and double height on.
                            body = MainModule.Common.RawPrinterHelper.escEmpOn + MainModule.Common.RawPrinterHelper.escDoubleHeight + getShirtBodyString();      // 42 Lines
                            body += "------------------------------------------";       // 42 Lines

                            foot = MainModule.Common.RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString()
                                    + MainModule.Common.RawPrinterHelper.escBigCharOff + " Pcs(Box)";
                            foot += "\n";

                            foot = foot + MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------";

                            foot += "\n\n";

                            if (Page_boBox)
                            {
                                strDelivery = MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                foot += strDelivery;

                                foot = foot + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                foot += "\n\n";
                            }
                            else
                            {
                                foot = foot + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                                foot += "\n";
                            }

                            //===================================================================================
                            if (MainModule.Common.SettingInfo.InvoiceType == 1)
                            {
                                strPickupDate = getPickupDateElite();
                                foot += MainModule.Common.RawPrinterHelper.escClear
                                    + MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n";
                                // Unlike the main footer, the ticket prints the whole pickup date
                                // in large characters without splitting off the first three
                                // characters.
                                foot += MainModule.Common.RawPrinterHelper.escBigCharOn + strPickupDate + "\n\n";
                            }
                            else
                            {
                                foot += "\n";
                            }
                            //===================================================================================

                            if (MainModule.Common.Options.Endline1 != "")
                            {
                                // The same chained end-line rules apply here. Here, however, the
                                // thank-you line is printed when Endline1 is empty.
                                foot += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + "\n"
                                   + MainModule.Common.Options.Endline1 + "\n";

                                if (MainModule.Common.Options.Endline2 != "")
                                {
                                    foot += MainModule.Common.RawPrinterHelper.escCenter
                                        + MainModule.Common.Options.Endline2 + "\n";

                                    if (MainModule.Common.Options.Endline3 != "")
                                    {
                                        foot += MainModule.Common.RawPrinterHelper.escCenter
                                            + MainModule.Common.Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                foot += MainModule.Common.RawPrinterHelper.escCenter
                                    + "Thank you very much.\n";
                            }
                            foot += MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;
                            foot += "\n";

                            // myFooter2 is reused as the buffer for the whole ticket text. The
                            // main copies have already been printed, so its earlier content is no
                            // longer needed.
                            myFooter2 = head + "\n" + body + "\n" + foot + "\n";

                            MainModule.Common.RawPrinterHelper.PrintString(PrinterName, myFooter2);

                        }
                    }

                    // Prints NoOfShirtCopies shirt tickets, each showing the shirt count with the
                    // (D:, S:) breakdown. For example, a total of 7 with 3 shirts prints 3(D:4,
                    // S:3)Pcs.
                    for (int i = 0; i < MainModule.Common.Options.NoOfShirtCopies; i++)
                    {
                        string head = "";
                        string body = "";
                        string foot = "";

                        // Add 
                        if (MainModule.Common.SettingInfo.InvoiceType == 1)
                        {
                            // This masking runs only if the box ticket above has not already
                            // blanked the label in myHeader.
                            int x = myHeader.IndexOf("Phone No. :");
                            if (x > 0)
                            {
                                myHeader = myHeader.Remove(x, 26);
                                myHeader = myHeader.Insert(x, "                          ");
                            }
                        }

                        head = myHeader;
                        body = MainModule.Common.RawPrinterHelper.escEmpOn + MainModule.Common.RawPrinterHelper.escDoubleHeight + getShirtBodyString();      // 42 Lines
                        // Shirt and household tickets use 48-character rules, while the main
                        // receipt uses 42.
                        body += "------------------------------------------------";       // 48 Lines

                        foot = MainModule.Common.RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs.ToString();
                        foot = foot + MainModule.Common.RawPrinterHelper.escBigCharOn
                            + "(D:" + (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")"
                            + MainModule.Common.RawPrinterHelper.escBigCharOff + MainModule.Common.RawPrinterHelper.escEmpOn + "Pcs";
                        foot += "\n";

                        foot = foot + MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------------";

                        foot += "\n\n";

                        // The SHIRT and BOX markers are built as on the store footer. Here they
                        // are added whether or not every piece is a shirt.
                        if (Page_boBox)
                        {
                            strDelivery = MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                            foot += strDelivery;

                            foot = foot + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                            foot += "\n\n";
                        }
                        else
                        {
                            foot = foot + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            foot += "\n";
                        }

                        //===================================================================================
                        if (MainModule.Common.SettingInfo.InvoiceType == 1)
                        {
                            // Layout type 1 adds the full ready date. The other layouts add only a
                            // blank line.
                            strPickupDate = getPickupDateElite();
                            foot += MainModule.Common.RawPrinterHelper.escClear
                                + MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n";
                            foot += MainModule.Common.RawPrinterHelper.escBigCharOn + strPickupDate + "\n\n";
                        }
                        else
                        {
                            foot += "\n";
                        }
                        //===================================================================================

                        if (MainModule.Common.Options.Endline1 != "")
                        {
                            foot += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + "\n"
                               + MainModule.Common.Options.Endline1 + "\n";

                            if (MainModule.Common.Options.Endline2 != "")
                            {
                                foot += MainModule.Common.RawPrinterHelper.escCenter
                                    + MainModule.Common.Options.Endline2 + "\n";

                                if (MainModule.Common.Options.Endline3 != "")
                                {
                                    foot += MainModule.Common.RawPrinterHelper.escCenter
                                        + MainModule.Common.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            foot += MainModule.Common.RawPrinterHelper.escCenter
                                + "Thank you very much.\n";
                        }

                        foot += MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;
                        foot += "\n";

                        // Each shirt copy is assembled again from the current myHeader and sent as
                        // one print job that ends in a cut.
                        myFooter2 = head + "\n" + body + "\n" + foot + "\n";

                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, myFooter2);

                    }
                }

                //===================================================================================
                //== HouseHold Printing
                if (Page_intHHPcs > 0 && Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0)
                {
                    // Add 
                    for (int i = 0; i < MainModule.Common.Options.NoOfHHCopies; i++)
                    {
                        // Household tickets print only for mixed orders, where the total is larger
                        // than the household count. For example, a total of 5 with 2 household
                        // pieces gives 3. These tickets do not mask the phone number.
                        string head = "";
                        string body = "";
                        string foot = "";

                        head = myHeader;
                        // The household body comes from getHouseHoldBodyString, and the footer
                        // shows only the household piece count.
                        body = MainModule.Common.RawPrinterHelper.escEmpOn + MainModule.Common.RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString();      // 42 Lines
                        body += "------------------------------------------------";       // 48 Lines

                        foot = MainModule.Common.RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString()
                                + MainModule.Common.RawPrinterHelper.escBigCharOff + " Pcs";
                        foot += "\n";

                        foot = foot + MainModule.Common.RawPrinterHelper.escClear + "------------------------------------------------";

                        foot += "\n\n";

                        // The HOUSEHOLD marker is always printed here, centred with
                        // escBarcodeNo02.
                        foot = foot + MainModule.Common.RawPrinterHelper.escCenter + MainModule.Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        foot += "\n\n";

                        //===================================================================================
                        if (MainModule.Common.SettingInfo.InvoiceType == 1)
                        {
                            strPickupDate = getPickupDateElite();
                            foot += MainModule.Common.RawPrinterHelper.escClear
                                + MainModule.Common.RawPrinterHelper.escLeft + "Ready:\n";
                            foot += MainModule.Common.RawPrinterHelper.escBigCharOn + strPickupDate + "\n\n";
                        }
                        else
                        {
                            foot += "\n";
                        }
                        //===================================================================================

                        if (MainModule.Common.Options.Endline1 != "")
                        {
                            foot += MainModule.Common.RawPrinterHelper.escClear + MainModule.Common.RawPrinterHelper.escCenter + "\n"
                               + MainModule.Common.Options.Endline1 + "\n";

                            if (MainModule.Common.Options.Endline2 != "")
                            {
                                foot += MainModule.Common.RawPrinterHelper.escCenter
                                    + MainModule.Common.Options.Endline2 + "\n";

                                if (MainModule.Common.Options.Endline3 != "")
                                {
                                    foot += MainModule.Common.RawPrinterHelper.escCenter
                                        + MainModule.Common.Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            foot += MainModule.Common.RawPrinterHelper.escCenter
                                + "Thank you very much.\n";
                        }

                        foot += MainModule.Common.RawPrinterHelper.escCutPaperAfterFeed;
                        foot += "\n";

                        myFooter2 = head + "\n" + body + "\n" + foot + "\n";

                        // Each household copy is a separate print job, and the number of jobs
                        // equals NoOfHHCopies.
                        MainModule.Common.RawPrinterHelper.PrintString(PrinterName, myFooter2);

                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception shows its full text in a message box and ends the method. Copies
                // already printed and database calls already made are not undone.
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        #endregion
    }
}
