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
        /// Builds and prints every slip for the current order on the receipt printer: a store copy
        /// and a customer copy sharing one header and item body, then shirt, box and household
        /// tags. The order is saved before any copy is printed, and any exception is shown in a
        /// message box instead of being thrown to the caller.
        /// </summary>
        private void Print_T88Series()
        {
            try
            {
                string str = "";
                var isEditMode = Page_boEditMode;
                // The header is built once and reused as the top of every slip and tag printed
                // below, so anything appended to it here shows on all of them.
                str = RawPrinterHelper.escClear +
                      RawPrinterHelper.escCenter +
                      RawPrinterHelper.escDoubleHeight +
                      BusinessInfo.BusinessName.ToUpper() + "\n";
                str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                str = str + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" +
                      BusinessInfo.City + " " +
                      BusinessInfo.State + " " +
                      BusinessInfo.Zipcode + "\n";
                // Both branches print the current date and time, so the header is the same
                // whatever EditedDateOption is set to.
                if (Options.EditedDateOption == 1 && isEditMode != false)
                {
                    str = str + String.Format("{0:ddd}", DateTime.Now).ToUpper() +
                          " " + String.Format("{0:d}", DateTime.Now) +
                          " " + String.Format("{0:T}", DateTime.Now);
                }
                else
                {
                    str = str + String.Format("{0:ddd}", DateTime.Now).ToUpper() +
                          " " + String.Format("{0:d}", DateTime.Now) +
                          " " + String.Format("{0:T}", DateTime.Now);
                }

                str = str + "\n\n";
                // InvoiceType picks one of three header layouts (0, 1 or 2). Any other value adds
                // no pickup line, customer line or barcode to the header.
                if (SettingInfo.InvoiceType == 0)
                {
                    string pickupDateElite = getPickupDateElite();
                    str = str + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + pickupDateElite +
                          RawPrinterHelper.escBigCharOff + " (Pick Up)";
                    str = str + "\n\n";
                    str = str + RawPrinterHelper.escCenter;
                    // "%$%$%$" is a placeholder for the invoice number, which is only fetched
                    // after the copies dialog. The E or Q suffix marks the human-readable number
                    // of an edited or quick order, while the barcode itself always encodes the
                    // bare number.
                    if (isEditMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    str = str + "\n";
                    // The barcode begin and end codes wrap the same placeholder, so the printed
                    // number and the barcode always carry the same invoice number once it is
                    // replaced.
                    str = str + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" +
                          RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    str = str + "\n";
                    str = str + RawPrinterHelper.escBigCharOn +
                          lblCustomerInfo.Content.ToString().ToUpper();
                    str = str + "\n";
                    str = str + RawPrinterHelper.escClear +
                          RawPrinterHelper.escDoubleHeight + "Phone No. : (" +
                          customer.PhoneArea + ") " +
                          customer.PhoneMid + "-" +
                          customer.PhoneLast;
                }
                else if (SettingInfo.InvoiceType == 1)
                {
                    str = str + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + lblCustomerInfo.Content.ToString().ToUpper();
                    str = str + "\n";
                    var employeeName = this.getEmployeeName();
                    if (employeeName.ToUpper() == "OWNER")
                    {
                        employeeName = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        employeeName = "";
                    }

                    // With PhoneNoShow 0 only the last part of the phone number is printed. Any
                    // value other than 0 or 1 prints no phone line at all.
                    if (Options.PhoneNoShow == 0)
                    {
                        str = str + RawPrinterHelper.escClear +
                              RawPrinterHelper.escDoubleHeight +
                              "Phone No. : (***) *** -" + customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(14) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        str = str + RawPrinterHelper.escClear +
                              RawPrinterHelper.escDoubleHeight + "Phone No. : (" +
                              customer.PhoneArea + ") " +
                              customer.PhoneMid + "-" +
                              customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + employeeName.PadLeft(14) + "\n";
                    }

                    string pickupDateElite = getPickupDateElite();
                    if (Options.PrintTopReady == 1)
                    {
                        // Substring(0, 3) needs a pickup string of at least three characters, or
                        // it throws and the catch cancels the whole print, including the save.
                        str = str + RawPrinterHelper.escClear +
                              RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight +
                              pickupDateElite.Substring(0, 3).ToUpper();
                        str = str + "\n";
                    }

                    str = str + RawPrinterHelper.escClear + "\n";
                    str = str + RawPrinterHelper.escCenter;
                    if (isEditMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    str = str + "\n";
                    str = str + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    str = str + RawPrinterHelper.escClear +
                          RawPrinterHelper.escDoubleHeight +
                          RawPrinterHelper.escCenter + "READY BY : " +
                          String.Format("{0:ddd}", Page_DueDateTime).ToUpper() +
                          " " + String.Format("{0:d}", Page_DueDateTime) +
                          " " + String.Format("{0:T}", Page_DueDateTime);
                    str = str + "\n";
                    str = str + RawPrinterHelper.escClear + "\n";
                    str = str + RawPrinterHelper.escCenter;
                    if (isEditMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$E";
                    }
                    else if (Page_boQuickMode)
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
                    }
                    else
                    {
                        str = str + RawPrinterHelper.escBarcodeNo + "%$%$%$";
                    }

                    str = str + "\n";
                    str = str + RawPrinterHelper.escBarcodeHeight +
                          RawPrinterHelper.escBarcodeBegin +
                          "%$%$%$" + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
                    str = str + RawPrinterHelper.escClear + "\n";
                    string str5 = GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
                    str = str + RawPrinterHelper.escLeft +
                          RawPrinterHelper.escBigCharOn + " " + str5;
                    str = str + "\n";
                    string str6 = this.getEmployeeName();
                    if (str6.ToUpper() == "OWNER")
                    {
                        str6 = "Manager";
                    }

                    if (Options.PrintEmployeeID == 0)
                    {
                        str6 = "";
                    }

                    if (Options.PhoneNoShow == 0)
                    {
                        str = str + RawPrinterHelper.escClear +
                              " (***) *** -" + customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + str6.PadLeft(25) + "\n";
                    }
                    else if (Options.PhoneNoShow == 1)
                    {
                        str = str + RawPrinterHelper.escClear +
                              " (" + customer.PhoneArea + ") " +
                              customer.PhoneMid + "-" +
                              customer.PhoneLast +
                              RawPrinterHelper.escBigCharOff + str6.PadLeft(25) + "\n";
                    }
                }

                // The separator and body rules are 42 characters wide, matching the 42-column body
                // from getBodyString_42Cols.
                str = str + RawPrinterHelper.escClear + "==========================================";
                // item2 is the item body shared by the store and customer copies. item3 becomes
                // the store copy's footer, and item is the customer copy's footer.
                var item2 = RawPrinterHelper.escEmpOn + this.getBodyString_42Cols();

                item2 = item2 + "------------------------------------------";
                var item3 = "";
                if (Options.TotalHowShow == 0)
                {
                    item3 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff +
                            RawPrinterHelper.escEmpOn + "Total Pcs";
                    if (Page_intShirtPcs > 0)
                    {
                        item3 = item3 + RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs + ")";
                    }
                }
                else if (Options.TotalHowShow == 1)
                {
                    item3 = " " + RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
                    // D is dry-clean pieces, worked out as total minus shirts. For example, 10
                    // total with 4 shirts prints (D:6, S:4). Convert.ToInt16 throws if the label
                    // does not hold a whole number in the Int16 range.
                    item3 = item3 + RawPrinterHelper.escBigCharOn + "(D:" +
                            (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" +
                            Page_intShirtPcs + ")" +
                            RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";
                }

                item3 = item3 + "\n";
                item3 = item3 + RawPrinterHelper.escClear + "------------------------------------------";
                item3 = item3 + "\n";
                item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" +
                        ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                item3 += "\n";
                if (slip.Discount > 0.00m)
                {
                    item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" +
                            ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.Tax > 0.00m)
                {
                    item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" +
                            ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
                }

                if (slip.DepositZeropay > 0.00m)
                {
                    item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + " " + Options.ZeroPayName +
                            " :" +
                            ("$" + slip.DepositZeropay.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) +
                            "\n";
                }

                // The surcharge and Total lines only print when Amount differs from Subtotal. A
                // discount or tax that exactly cancels out therefore hides both of these lines.
                if (slip.Amount != slip.Subtotal)
                {
                    // Page_SameDayAmount is compared as text, so only the exact string "0.00"
                    // hides the surcharge. Values like "0" or "0.0" still print it.
                    if (Page_SameDayAmount != "0.00")
                    {
                        item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" +
                                ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
                    }

                    item3 = item3 + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" +
                            ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    item3 += "\n";
                }

                // The deposit line adds up cash, credit and check. The zero-pay deposit is shown
                // on its own line above and is not part of this sum.
                var num = ((slip.DepositCash + slip.DepositCredit) + slip.DepositCheck);

                item3 = item3 + " Deposit :" + ("$" + num.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                item3 += "\n";
                // For status codes 1 and 2 the balance prints as LATER instead of an amount.
                if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
                {
                    item3 = item3 + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
                }
                else
                {
                    if (SettingInfo.InvoiceType == 0)
                    {
                        item3 = item3 + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 1)
                    {
                        // Types 1 and 2 put a space after the dollar sign, so the field is one
                        // character wider than in type 0 before padding.
                        item3 = item3 + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }
                    else if (SettingInfo.InvoiceType == 2)
                    {
                        item3 = item3 + RawPrinterHelper.escDoubleHeight + " Balance :" +
                                ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
                    }

                    item3 += "\n";
                }

                if (SettingInfo.PrtAltCondition == "1")
                {
                    item3 = item3 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn +
                            RawPrinterHelper.escRight +
                            SettingInfo.ConditionMsg1 + "\n";
                }

                var str8 = "";
                if (customer.Delivery == "True")
                {
                    str8 = RawPrinterHelper.escClear +
                           RawPrinterHelper.escCenter +
                           RawPrinterHelper.escBigCharOn +
                           "\n*** DELIVERY ***\n" +
                           RawPrinterHelper.escLeft +
                           customer.Address + "\n";
                    item3 += str8;
                }

                if (SettingInfo.InvoiceType == 1)
                {
                    string str9 = getPickupDateElite();
                    item3 = item3 + RawPrinterHelper.escClear +
                            RawPrinterHelper.escLeft +
                            "Ready:\n";
                    // The first three characters of the pickup date print at a different height
                    // from the rest.
                    item3 = item3 +
                            RawPrinterHelper.escCharHeightQ + str9.Substring(0, 3) + RawPrinterHelper.escBigCharOn +
                            str9.Substring(3) + "\n";
                }
                else if (SettingInfo.InvoiceType == 2)
                {
                    string str10 = getPickupDateElite();
                    item3 = item3 + RawPrinterHelper.escClear +
                            RawPrinterHelper.escLeft +
                            "Ready:\n";
                    item3 = item3 +
                            RawPrinterHelper.escCharHeightQ + str10.Substring(0, 3) + RawPrinterHelper.escBigCharOn +
                            str10.Substring(3) + "\n";
                }

                if (isEditMode)
                {
                    item3 = item3 + RawPrinterHelper.escClear +
                            "Drop Date: " +
                            String.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() +
                            " " + String.Format("{0:d}", Page_OriginalDropDateTime) +
                            " " + String.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
                }

                if (boSameDayService)
                {
                    item3 = item3 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            "\nSAME DAY SERVICE\n";
                }

                if (strInvoiceMemo != "")
                {
                    item3 = item3 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            strInvoiceMemo + "\n";
                }

                if (customer.InvoiceNote != "")
                {
                    item3 = item3 + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter +
                            customer.InvoiceNote + "\n";
                }

                var item = "";
                if (Options.PrintBusinessHours == 0)
                {
                    // From this point the customer footer (item) starts as a copy of the store
                    // footer so far. Lines added only to item3 after this do not reach the
                    // customer copy.
                    item = item3 + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
                }
                else
                {
                    item = item3 + "\n" +
                           RawPrinterHelper.escClear +
                           RawPrinterHelper.escCenter +
                           SettingInfo.businessHour1 + "\n" +
                           SettingInfo.businessHour2 + "\n" +
                           SettingInfo.businessHour3 + "\n" +
                           SettingInfo.businessHour4 + "\n";
                }

                // Convert.ToDecimal reads the credit using the current culture and throws on
                // non-numeric text, which would skip the save and all printing.
                if (Convert.ToDecimal(customer.Credit) > 0.00m)
                {
                    item +=
                        RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit +
                        ".\n";
                    // On the store copy the credit line appears before the tag labels and end
                    // lines. On the customer copy it appears after the business hours.
                    item3 = item3 + "\n" + RawPrinterHelper.escClear +
                            RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn +
                            "You have credit $" +
                            customer.Credit + ".\n";
                }

                // The SHIRT label goes on the store copy only when every piece on the order is a
                // shirt.
                if ((((Options.NoOfShirtCopies > 0) && (Page_intShirtPcs > 0)) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) == 0)))
                {
                    item3 += "\n";
                    if (Page_boBox)
                    {
                        str8 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                               RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                        item3 = item3 + str8;
                        item3 = item3 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                        item3 += "\n\n";
                    }
                    else
                    {
                        item3 = item3 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                        item3 += "\n";
                    }
                }
                else if (((Options.NoOfShirtCopies == 0) && Page_boBox))
                {
                    item3 += "\n";

                    item3 = item3 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                    item3 += "\n\n";
                }

                // The HOUSEHOLD label is added only when every piece is household. Mixed orders
                // get separate household tags further down instead.
                if ((((Options.NoOfHHCopies > 0) && (Page_intHHPcs > 0)) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) == 0)))
                {
                    item3 += "\n";

                    item3 = item3 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                    item3 += "\n";
                }

                // Endline2 only prints if Endline1 is set, and Endline3 only if Endline2 is set.
                // The store copy gets no default thank-you line when Endline1 is empty; only the
                // customer copy does.
                if (Options.Endline1 != "")
                {
                    item +=
                        RawPrinterHelper.escClear + RawPrinterHelper.escCenter + Options.Endline1 + "\n";

                    item3 = item3 + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + "\n" +
                            Options.Endline1 + "\n";
                    if (Options.Endline2 != "")
                    {
                        item +=
                            RawPrinterHelper.escCenter + Options.Endline2 + "\n";

                        item3 = item3 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                        if (Options.Endline3 != "")
                        {
                            item +=
                                RawPrinterHelper.escCenter + Options.Endline3 + "\n";

                            item3 = item3 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                        }
                    }
                }
                else
                {
                    item +=
                        RawPrinterHelper.escCenter + "Thank you very much.\n";
                }

                for (int i = 0; i < Options.EndBlankLinesForCustomer; i++)
                {
                    item += "\n";
                }

                // Blank lines are fed before the cut so the last printed line clears the cutter.
                item += RawPrinterHelper.escCutPaperAfterFeed;

                item += "\n\n";
                for (int j = 0; j < Options.EndBlankLinesForStore; j++)
                {
                    item3 += "\n";
                }

                item3 += RawPrinterHelper.escCutPaperAfterFeed;
                item3 += "\n";
                // message is the store copy and str13 is the customer copy. Both still hold the
                // invoice-number placeholder at this point.
                string message = ((str + "\n") + item2 + "\n") + item3 + "\n";
                string str13 = ((str + "\n") + item2 + "\n") + item + "\n";
                // These defaults apply when not in edit mode or when the dialog returns something
                // other than OK or Cancel. In the latter case, an edit prints no copies at all.
                EditCopies = 0;
                PrintAlterPriceMessage = 1;
                if (isEditMode)
                {
                    dlgHowManyCopies copiess = new dlgHowManyCopies {EditMode = true};
                    copiess.NoDCTag = (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs);
                    copiess.NoShirtTag = Page_intShirtPcs;
                    if (SettingInfo.PrtAltCondition == "1")
                    {
                        copiess.AlterationMessage = 1;
                    }
                    else
                    {
                        copiess.AlterationMessage = 0;
                    }

                    copiess.ShowDialog();
                    if (copiess.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        EditCopies = copiess.TotalCopies;
                        PrintAlterPriceMessage = copiess.AlterationMessage;
                        EditedNoDCTag = copiess.NoDCTag;
                        EditedNoShirtTag = copiess.NoShirtTag;
                    }
                    else if (copiess.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancelling returns before the invoice number is fetched or anything is
                        // saved or printed.
                        return;
                    }
                }

                // The invoice number is fetched only after the dialog, so a cancelled edit never
                // takes a number.
                Page_invoiceNo = getInvoiceNo();
                message = message.Replace("%$%$%$", Page_invoiceNo.ToString());
                str13 = str13.Replace("%$%$%$", Page_invoiceNo.ToString());
                if (isEditMode)
                {
                    // The second condition is always true inside this branch, so only
                    // EditedDateOption decides between keeping the original drop date and using
                    // now.
                    if (Options.EditedDateOption == 1 && isEditMode != false)
                        slip.DropDate = Page_OriginalDropDateTime;
                    else
                        slip.DropDate = DateTime.Now;
                    // The old invoice is updated and the new one saved before printing, so the
                    // order is already stored even if the printer fails.
                    this.updateOLDInvoice();
                    this.saveNEWInvoice();
                    // Edits print only the store copy, once for each copy chosen in the dialog.
                    for (int j = 0; j < EditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, message);
                    }
                }
                else if (Page_boHoldMode)
                {
                    updateOLDInvoice();
                    this.saveNEWInvoice();

                    for (int j = 0; j < Options.NoOfDropCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, message);
                    }
                }
                else if (Page_boQuickMode)
                {
                    updateOLDInvoice();
                    this.saveNEWInvoice();
                    for (int j = 0; j < Options.NoOfQuickEditCopies; j++)
                    {
                        RawPrinterHelper.PrintString(PrinterName, message);
                    }
                }
                else
                {
                    this.saveInvoice();
                    int num5 = 0;
                    int noOfDropCopies = 0;
                    // Starting the counter at 1 skips copy 0, which is the only customer copy, so
                    // a one-copy order prints store copies only. If NoOfDropCopies is 1, nothing
                    // prints at all.
                    if (Page_OneCopyFlag && Options.PrintOneOption == 1)
                    {
                        num5 = 1;
                    }
                    else
                    {
                        num5 = 0;
                    }

                    noOfDropCopies = Options.NoOfDropCopies;
                    if ((Options.NoOfDeliveryCopies > 0) && (customer.Delivery == "True"))
                    {
                        // Delivery copies are extra store copies added after the first customer
                        // copy.
                        noOfDropCopies = Options.NoOfDropCopies + Options.NoOfDeliveryCopies;
                    }

                    // Copy 0 is the customer copy and every later copy is a store copy. For
                    // example, 2 drop copies plus 1 delivery copy prints one customer copy and two
                    // store copies.
                    while (num5 < noOfDropCopies)
                    {
                        if (num5 == 0)
                        {
                            RawPrinterHelper.PrintString(PrinterName, str13);
                        }
                        else
                        {
                            RawPrinterHelper.PrintString(PrinterName, message);
                        }

                        num5++;
                    }
                }

                if ((Page_intShirtPcs > 0) && (Options.NoOfShirtCopies > 0))
                {
                    // The box tag only prints when NoOfBoxCopies is exactly 1, so this loop never
                    // runs more than once.
                    if ((Options.NoOfBoxCopies == 1) && Page_boBox)
                    {
                        for (int j = 0; j < Options.NoOfBoxCopies; j++)
                        {
                            string str14;
                            string str16;
                            if (SettingInfo.InvoiceType == 1)
                            {
                                // On type 1 headers the phone number is blanked on tags by
                                // overwriting 26 characters with 26 spaces, which keeps the line
                                // width. This changes the shared header for every tag printed
                                // after it. It assumes at least 26 characters follow the label, or
                                // Remove throws.
                                int length = str.IndexOf("Phone No. :");
                                if (length > 0)
                                {
                                    str = str.Remove(length, 26);
                                    str = str.Insert(length, "                          ");
                                }
                            }

                            str14 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                                    this.getShirtBodyString();

                            // Shirt and box tags use 42-character rules, while the shirt-tag
                            // totals below use 48.
                            str14 = str14 + "------------------------------------------";
                            string str15 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs +
                                           RawPrinterHelper.escBigCharOff +
                                           " Pcs(Box)";
                            str15 += "\n";
                            str15 = str15 + RawPrinterHelper.escClear + "------------------------------------------";
                            str15 += "\n\n";
                            if (Page_boBox)
                            {
                                str8 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                       RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                                str15 = str15 + str8;
                                str15 = str15 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                                str15 += "\n\n";
                            }
                            else
                            {
                                str15 = str15 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 +
                                        "SHIRT";
                                str15 += "\n";
                            }

                            if (SettingInfo.InvoiceType == 1)
                            {
                                string str17 = this.getPickupDateElite();
                                str15 = str15 + RawPrinterHelper.escClear +
                                        RawPrinterHelper.escLeft + "Ready:\n";

                                str15 = str15 + RawPrinterHelper.escBigCharOn +
                                        str17 + "\n\n";
                            }
                            else
                            {
                                str15 += "\n";
                            }

                            if (Options.Endline1 != "")
                            {
                                str15 = str15 + RawPrinterHelper.escClear +
                                        RawPrinterHelper.escCenter + "\n" +
                                        Options.Endline1 + "\n";
                                if (Options.Endline2 != "")
                                {
                                    str15 = str15 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                    if (Options.Endline3 != "")
                                    {
                                        str15 = str15 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                    }
                                }
                            }
                            else
                            {
                                str15 = str15 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                            }

                            str15 += RawPrinterHelper.escCutPaperAfterFeed;
                            str15 += "\n";
                            str16 = ((str + "\n") + str14 + "\n") + str15 + "\n";
                            RawPrinterHelper.PrintString(PrinterName, str16);
                        }
                    }

                    // Shirt tags are printed whenever there are shirts and shirt copies are set,
                    // whether or not the order is all shirts.
                    for (int j = 0; j < Options.NoOfShirtCopies; j++)
                    {
                        string str9;
                        string str11;
                        string str12;
                        if (SettingInfo.InvoiceType == 1)
                        {
                            int length = str.IndexOf("Phone No. :");
                            if (length > 0)
                            {
                                str = str.Remove(length, 26);
                                str = str.Insert(length, "                          ");
                            }
                        }

                        str9 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                               this.getShirtBodyString();

                        str9 = str9 + "------------------------------------------------";
                        // The shirt count is printed before the D/S breakdown. For example, 4
                        // shirts out of 10 pieces prints 4(D:6, S:4)Pcs.
                        str11 = RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs;

                        str11 = str11 + RawPrinterHelper.escBigCharOn + "(D:" +
                                (Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs) + ", S:" +
                                Page_intShirtPcs + ")" +
                                RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Pcs";

                        str11 += "\n";
                        str11 = str11 + RawPrinterHelper.escClear + "------------------------------------------------";
                        str11 += "\n\n";
                        if (Page_boBox)
                        {
                            str8 = RawPrinterHelper.escClear + RawPrinterHelper.escCenter +
                                   RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
                            str11 = str11 + str8;
                            str11 = str11 + RawPrinterHelper.escBarcodeNo02 + "BOX * BOX";
                            str11 += "\n\n";
                        }
                        else
                        {
                            str11 = str11 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT";
                            str11 += "\n";
                        }

                        if (SettingInfo.InvoiceType == 1)
                        {
                            string str17 = this.getPickupDateElite();
                            str11 = str11 + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escLeft + "Ready:\n";

                            str11 = str11 + RawPrinterHelper.escBigCharOn +
                                    str17 + "\n\n";
                        }
                        else
                        {
                            str11 += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            str11 = str11 + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escCenter + "\n" +
                                    Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                str11 = str11 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    str11 = str11 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            str11 = str11 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        str11 += RawPrinterHelper.escCutPaperAfterFeed;
                        str11 += "\n";
                        str12 = ((str + "\n") + str9 + "\n") + str11 + "\n";
                        RawPrinterHelper.PrintString(PrinterName, str12);
                    }
                }

                // Household tags only print for mixed orders, where other pieces exist beside the
                // household ones. An all-household order is marked only on the store copy.
                if (((Page_intHHPcs > 0) &&
                     ((Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs) > 0)))
                {
                    for (int j = 0; j < Options.NoOfHHCopies; j++)
                    {
                        string str18 = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight +
                                       this.getHouseHoldBodyString();

                        str18 = str18 + "------------------------------------------------";
                        string str19 = RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs +
                                       RawPrinterHelper.escBigCharOff + " Pcs";

                        str19 += "\n";
                        str19 = str19 + RawPrinterHelper.escClear + "------------------------------------------------";
                        str19 += "\n\n";
                        str19 = str19 + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
                        str19 += "\n\n";
                        if (SettingInfo.InvoiceType == 1)
                        {
                            string str20 = this.getPickupDateElite();
                            str19 = str19 + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escLeft + "Ready:\n";

                            str19 = str19 + RawPrinterHelper.escBigCharOn +
                                    str20 + "\n\n";
                        }
                        else
                        {
                            str19 += "\n";
                        }

                        if (Options.Endline1 != "")
                        {
                            str19 = str19 + RawPrinterHelper.escClear +
                                    RawPrinterHelper.escCenter + "\n" +
                                    Options.Endline1 + "\n";
                            if (Options.Endline2 != "")
                            {
                                str19 = str19 + RawPrinterHelper.escCenter + Options.Endline2 + "\n";
                                if (Options.Endline3 != "")
                                {
                                    str19 = str19 + RawPrinterHelper.escCenter + Options.Endline3 + "\n";
                                }
                            }
                        }
                        else
                        {
                            str19 = str19 + RawPrinterHelper.escCenter + "Thank you very much.\n";
                        }

                        str19 += RawPrinterHelper.escCutPaperAfterFeed;
                        str19 += "\n";
                        string str21 = ((str + "\n") + str18 + "\n") + str19 + "\n";
                        RawPrinterHelper.PrintString(PrinterName, str21);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in building, saving or printing ends the method here. Copies that
                // were already sent to the printer stay printed.
                MessageBox.Show(e.ToString());
            }
        }

        #endregion

    }
}
