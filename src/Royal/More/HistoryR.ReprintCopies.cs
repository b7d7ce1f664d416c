/*
 * Reprints the selected invoice from the history grid as receipt copies and, optionally, garment
 * tags. After the invoice is reloaded from the database, one of two paths runs depending on the
 * version option: the Royal-specific reprint, or a generic path that builds ESC-coded header, body
 * and footer strings and sends them to the receipt printer. The generic path asks how many copies
 * and tags to print. It then prints customer, store, shirt and household tickets. Last, it may
 * write a tag parameter file and run an external tag program. Any exception is logged and shown
 * rather than rethrown.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Markup;

namespace MainModule.Royal.More
{
  public partial class HistoryR : System.Windows.Controls.UserControl, IComponentConnector
  {
    /// <summary>
    /// Click handler for the reprint button. It relies on the instance state filled by
    /// getInvoiceInfoFromDB: slip, customer, customerName, lblTotalPcs and the starch counters.
    /// </summary>
    private void btnReprint_Click_0626(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        // Only a single selected row is reprinted; zero or several selections return silently with
        // no message.
        if (this.grdInventory.SelectedItems.Count != 1)
        {
          return;
        }
        // Refreshes slip, customer and the total-pieces label for the page's invoice before
        // anything is read from them.
        this.getInvoiceInfoFromDB(this.Page_invoiceID);
        // The label is compared as text, so only the exact string "0" counts as nothing selected.
        if (this.lblTotalPcs.Content.ToString() == "0")
        {
          new MainModule.Common.dlgOK()
          {
            StrInformation = "You didn't select any items!"
          }.ShowDialog();
        }
        else if (MainModule.Common.Options.Version == 1)
        {
          this.reOrganizeInVoiceGrid();
          this.reprintRoyal();
        }
        else
        {
          // These piece counters start at zero for every reprint. The shirt and household ticket
          // loops below run only when they are positive.
          this.Page_intLaundryPcs = 0;
          this.Page_intShirtPcs = 0;
          this.Page_intHHPcs = 0;
          bool printShirtTag = false;
          bool printDCTag = true;
          string header = "";
          bool isNewDrop = false;
          bool isEdit = false;
          bool isQuickEdit = false;
          bool isDrop = false;
          var dropToday = false;
          int totalCopies = 0;
          DateTime editedDate;
          string comment;
          string dropDayString;
          string dayDueDate;
          string sameDaySurcharge;
          // Comparing short date strings compares the calendar day only. For example, a drop at
          // 09:00 and a due time of 17:00 on the same day give true, and that later prints "SAME
          // DAY SERVICE".
          if (this.slip.DropDate.ToShortDateString() == this.slip.DueDate.ToShortDateString())
          {
            dropToday = true;
          }
          else
          {
            dropToday = false;
          }
          editedDate = this.slip.DropDate;
          comment = this.slip.InvoiceMemo;
          // dayDueDate is the upper-cased abbreviated day name of the due date in the current
          // culture, such as "MON". dropDayString holds the due date, not the drop date, as
          // month/day.
          dayDueDate = string.Format("{0:ddd}", slip.DueDate).ToUpper();
          dropDayString = this.slip.DueDate.ToString("MM/dd");
          sameDaySurcharge = slip.StrCom1;
          MainModule.Drop.dlgHowManyCopies howManyCopies = new MainModule.Drop.dlgHowManyCopies();
          if (MainModule.Common.SettingInfo.PrtAltCondition == "1")
            howManyCopies.AlterationMessage = 1;
          else
            howManyCopies.AlterationMessage = 0;
          int tagCount;
          // The dialog is preset from the slip: laundered pieces become shirt tags and the rest
          // become DC tags. For example, Pieces 10 and LDPcs 4 give 4 shirt tags and 6 DC tags.
          this.Page_NoShirtTag = tagCount = slip.LDPcs;
          howManyCopies.NoShirtTag = tagCount;
          this.Page_NODCTag = tagCount = slip.Pieces - slip.LDPcs;
          howManyCopies.NoDCTag = tagCount;
          // On OK, the user's choices replace the presets. On Cancel, nothing prints. Any other
          // result continues with zero receipt copies, DC tags on, shirt tags off and the preset
          // tag counts.
          if (howManyCopies.ShowDialog() == DialogResult.OK)
          {
            totalCopies = howManyCopies.TotalCopies;
            printShirtTag = howManyCopies.ShirtTag;
            printDCTag = howManyCopies.DCTag;
            Page_NoShirtTag = howManyCopies.NoShirtTag;
            Page_NODCTag = howManyCopies.NoDCTag;
          }
          else if (howManyCopies.DialogResult == DialogResult.Cancel)
          {
            return;
          }
          // The common header holds the business name in large print, the phone, the address and a
          // date line. The date line uses editedDate only when EditedDateOption is 1 and isEdit is
          // set; otherwise it uses the current time.
          header = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + MainModule.Common.BusinessInfo.BusinessName.ToUpper() + "\n" + RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.PhoneNo + "\n" + RawPrinterHelper.escBigCharOff + MainModule.Common.BusinessInfo.Address + "\n" + MainModule.Common.BusinessInfo.City + " " + MainModule.Common.BusinessInfo.State + " " + MainModule.Common.BusinessInfo.Zipcode + "\n" + (MainModule.Common.Options.EditedDateOption != 1 || !isEdit ? string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) : string.Format("{0:ddd}", editedDate).ToUpper() + " " + string.Format("{0:d}", editedDate) + " " + string.Format("{0:T}", editedDate)) + "\n\n";
          // The invoice type picks the header layout. Type 0 puts the pickup date and barcode
          // before the name, type 1 puts the name before the barcode, and type 2 puts the barcode
          // first. Any other value keeps only the business header.
          if (MainModule.Common.SettingInfo.InvoiceType == 0)
          {
            string pickupDateElite = this.getPickupDateElite();
            header = header + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + pickupDateElite + RawPrinterHelper.escBigCharOff + " (Pick Up)" + "\n\n" + RawPrinterHelper.escCenter;
            // The human-readable invoice number gets an "E" or "Q" suffix for edit or quick edit;
            // the barcode itself always encodes the bare number.
            header = header + RawPrinterHelper.escBarcodeNo + this.Page_InvoiceNo.ToString() + (isEdit ? "E" : (isQuickEdit ? "Q" : ""));
            header = header + "\n" + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + this.Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear + "\n" + RawPrinterHelper.escBigCharOn + this.customerName.ToString().ToUpper() + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + this.customer.PhoneArea + ") " + this.customer.PhoneMid + "-" + this.customer.PhoneLast;
          }
          else if (MainModule.Common.SettingInfo.InvoiceType == 1)
          {
            header = header + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + this.customerName.ToString().ToUpper() + "\n";
            string employeeName = this.getEmployeeName();
            // An employee named "OWNER" in any case is printed as "Manager". The name is blanked
            // when employee printing is off, and PadLeft(20) right-aligns it after the phone.
            if (employeeName.ToUpper() == "OWNER")
              employeeName = "Manager";
            if (MainModule.Common.Options.PrintEmployeeID == 0)
              employeeName = "";
            // PhoneNoShow 0 masks everything but the last part of the phone; 1 prints it in full.
            // Any other value prints no phone line.
            if (MainModule.Common.Options.PhoneNoShow == 0)
            {
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (***) *** -" + this.customer.PhoneLast + RawPrinterHelper.escBigCharOff + employeeName.PadLeft(20) + "\n";
            }
            else if (MainModule.Common.Options.PhoneNoShow == 1)
            {
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "Phone No. : (" + this.customer.PhoneArea + ") " + this.customer.PhoneMid + "-" + this.customer.PhoneLast + RawPrinterHelper.escBigCharOff + employeeName.PadLeft(20) + "\n";
            }
            string pickupDateElite = this.getPickupDateElite();
            if (MainModule.Common.Options.PrintTopReady == 1)
            {
              // Shows the first three characters of the pickup date right-aligned at the top. The
              // pickup string must have at least three characters or Substring throws.
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDateElite.Substring(0, 3).ToUpper() + "\n";
            }
            header = header + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo + this.Page_InvoiceNo.ToString() + (isEdit ? "E" : (isQuickEdit ? "Q" : ""));
            header = header + "\n" + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + this.Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear;
          }
          else if (MainModule.Common.SettingInfo.InvoiceType == 2)
          {
            string pickupDateElite = this.getPickupDateElite();
            if (MainModule.Common.Options.PrintTopReady == 1)
            {
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escBarcodeNo01 + RawPrinterHelper.escRight + pickupDateElite.Substring(0, 3).ToUpper() + "\n";
            }
            header = header + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo + this.Page_InvoiceNo.ToString() + (isEdit ? "E" : (isQuickEdit ? "Q" : ""));
            header = header + "\n" + RawPrinterHelper.escBarcodeHeight + RawPrinterHelper.escBarcodeBegin + this.Page_InvoiceNo.ToString() + RawPrinterHelper.escBarcodeEnd + RawPrinterHelper.escClear + RawPrinterHelper.escClear + "\n";
            // Type 2 prints the name in title case instead of upper case, with a leading space. It
            // pads the employee name to 18 because of the two-space indent before "Phone No.".
            string words = GlobalModules.UppercaseWords(this.customerName);
            header = header + RawPrinterHelper.escLeft + RawPrinterHelper.escBigCharOn + " " + words + "\n";
            string employeeName = this.getEmployeeName();
            if (employeeName.ToUpper() == "OWNER")
              employeeName = "Manager";
            if (MainModule.Common.Options.PrintEmployeeID == 0)
              employeeName = "";
            if (MainModule.Common.Options.PhoneNoShow == 0)
            {
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + this.customer.PhoneLast + RawPrinterHelper.escBigCharOff + employeeName.PadLeft(18) + "\n";
            }
            else if (MainModule.Common.Options.PhoneNoShow == 1)
            {
              header = header + RawPrinterHelper.escClear + RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + this.customer.PhoneArea + ") " + this.customer.PhoneMid + "-" + this.customer.PhoneLast + RawPrinterHelper.escBigCharOff + employeeName.PadLeft(18) + "\n";
            }
          }
          header = header + "\n" + RawPrinterHelper.escClear + "================================================";
          // Separators are 48 characters wide, matching the receipt line width used throughout.
          string body = RawPrinterHelper.escEmpOn + this.getBodyString() + "------------------------------------------------";
          string footer = "";
          // TotalHowShow 1 splits the total into dry-clean and shirt counts. For example, a label
          // of 12 with 5 shirts prints "12(D:7, S:5)". The label text must parse as a 16-bit
          // integer.
          if (MainModule.Common.Options.TotalHowShow == 0)
          {
            footer = " " + RawPrinterHelper.escBarcodeNo01 + this.lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
            if (this.Page_intShirtPcs > 0)
              footer = footer + RawPrinterHelper.escBigCharOn + " (S" + this.Page_intShirtPcs.ToString() + ")";
          }
          else if (MainModule.Common.Options.TotalHowShow == 1)
            footer = " " + RawPrinterHelper.escBarcodeNo01 + this.lblTotalPcs.Content.ToString() + RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(this.lblTotalPcs.Content.ToString()) - this.Page_intShirtPcs).ToString() + ", S:" + this.Page_intShirtPcs.ToString() + ")" + RawPrinterHelper.escBigCharOff + RawPrinterHelper.escEmpOn + "Total Pcs";
          // Money values use invariant formatting and are right-aligned in ten columns. For
          // example, 12.5 becomes "    $12.50".
          footer = footer + "\n" + RawPrinterHelper.escClear + "------------------------------------------------" + "\n" + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Subtotal :" + ("$" + this.slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
          if (this.slip.Discount > 0M)
            footer = footer + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Discount :" + ("-$" + this.slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
          if (this.slip.Tax > 0M)
            footer = footer + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "     Tax :" + ("$" + this.slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
          // Surcharge and Total lines appear only when the amount differs from the subtotal. The
          // surcharge is printed from the StrCom1 text as stored, and it is skipped when that text
          // is exactly "0.00".
          if (this.slip.Amount != this.slip.Subtotal)
          {
            if (sameDaySurcharge != "0.00")
              footer = footer + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + sameDaySurcharge).PadLeft(10) + "\n";
            footer = footer + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + "   Total :" + ("$" + this.slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
          }
          // The deposit is the sum of cash, credit and check deposits and is always printed, even
          // when it is zero.
          Decimal deposit = this.slip.DepositCash + this.slip.DepositCredit + this.slip.DepositCheck;
          footer = footer + " Deposit :" + ("$" + deposit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
          // Status codes 1 and 2 print "LATER" instead of a balance amount, and in that case the
          // PREPAID banner is never added.
          if (this.slip.InvoiceStatusCode == 2 || this.slip.InvoiceStatusCode == 1)
          {
            footer = footer + RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
          }
          else
          {
            // Types 1 and 2 put a space after the dollar sign. Any other type prints no balance
            // amount, but the line break below is still added.
            if (MainModule.Common.SettingInfo.InvoiceType == 0)
              footer = footer + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + this.slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
            else if (MainModule.Common.SettingInfo.InvoiceType == 1)
              footer = footer + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + this.slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
            else if (MainModule.Common.SettingInfo.InvoiceType == 2)
              footer = footer + RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + this.slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
            footer = footer + "\n";
            if (this.slip.Balance == 0M)
              footer = footer + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
          }
          if (MainModule.Common.SettingInfo.PrtAltCondition == "1")
            footer = footer + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escEmpOn + RawPrinterHelper.escRight + MainModule.Common.SettingInfo.ConditionMsg1 + "\n";
          string extra = "";
          // A box order gets a large "BOX" marker, and a delivery customer gets a centered banner
          // plus the address. The delivery check needs the exact text "True".
          if (this.Page_boBox)
          {
            extra = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + " BOX \n";
            footer += extra;
          }
          if (this.customer.Delivery == "True")
          {
            extra = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + RawPrinterHelper.escLeft + this.customer.Address + "\n";
            footer += extra;
          }
          // The Ready line prints the first three characters of the pickup date in barcode-number
          // size and the rest in large print.
          if (MainModule.Common.SettingInfo.InvoiceType == 1)
          {
            string pickupDateElite = this.getPickupDateElite();
            footer = footer + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n" + RawPrinterHelper.escBarcodeNo + pickupDateElite.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDateElite.Substring(3) + "\n";
          }
          else if (MainModule.Common.SettingInfo.InvoiceType == 2)
          {
            string pickupDateElite = this.getPickupDateElite();
            footer = footer + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n" + RawPrinterHelper.escBarcodeNo + pickupDateElite.Substring(0, 3) + RawPrinterHelper.escBigCharOn + pickupDateElite.Substring(3) + "\n";
          }
          if (dropToday)
            footer = footer + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
          // The memo and the customer's invoice note are printed only when they are non-empty.
          if (comment != "")
            footer = footer + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + comment + "\n";
          if (this.customer.InvoiceNote != "")
            footer = footer + RawPrinterHelper.escBigCharOn + RawPrinterHelper.escCenter + this.customer.InvoiceNote + "\n";
          // The customer copy may add four business-hour lines. The store copy continues from the
          // same footer without them.
          string customerFooter = MainModule.Common.Options.PrintBusinessHours != 0 ? footer + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + MainModule.Common.SettingInfo.businessHour1 + "\n" + MainModule.Common.SettingInfo.businessHour2 + "\n" + MainModule.Common.SettingInfo.businessHour3 + "\n" + MainModule.Common.SettingInfo.businessHour4 + "\n" : footer + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter;
          // Credit is parsed as a decimal. A positive credit is announced on both copies, but only
          // the customer copy gets the thank-you line.
          if (System.Convert.ToDecimal(this.customer.Credit) > 0M)
          {
            customerFooter = customerFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
            footer = footer + "\n" + RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escEmpOn + "You have credit $" + customer.Credit + ".\n";
          }
          customerFooter = customerFooter + RawPrinterHelper.escCenter + "Thank you very much.\n\n\n\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";
          footer = footer + "\n\n\n" + RawPrinterHelper.escCutPaperAfterFeed + "\n";
          // The store and customer copies share header and body and differ only in their footers.
          string storeCopy = header + "\n" + body + "\n" + footer + "\n";
          string customerCopy = header + "\n" + body + "\n" + customerFooter + "\n";
          if (isEdit)
          {
            if (MainModule.Common.Options.EditedDateOption == 1 && isEdit)
              this.slip.DropDate = editedDate;
            else
              this.slip.DropDate = DateTime.Now;
          }
          else if (isDrop)
          {
            for (int index = 0; index < MainModule.Common.Options.NoOfDropCopies; ++index)
              RawPrinterHelper.PrintString(this.PrinterName, storeCopy);
          }
          else if (isQuickEdit)
          {
            for (int index = 0; index < MainModule.Common.Options.NoOfQuickEditCopies; ++index)
              RawPrinterHelper.PrintString(this.PrinterName, storeCopy);
          }
          else
          {
            // In the copy loop, index 0 is the customer copy and every later index is a store
            // copy. For example, totalCopies 3 prints customer, store, store. With PrintOneOption
            // 1 on a new drop the loop starts at 1, so the customer copy is skipped. A totalCopies
            // of 0 prints nothing here.
            int firstCopy;
            if (isNewDrop && MainModule.Common.Options.PrintOneOption == 1)
              firstCopy = 1;
            else
              firstCopy = 0;
            for (int copy = firstCopy; copy < totalCopies; ++copy)
            {
              if (copy == 0)
                RawPrinterHelper.PrintString(this.PrinterName, customerCopy);
              else
                RawPrinterHelper.PrintString(this.PrinterName, storeCopy);
            }
            if (this.Page_intShirtPcs > 0)
            {
              for (int copy = 0; copy < MainModule.Common.Options.NoOfShirtCopies; ++copy)
              {
                // For type 1, the phone text on shirt tickets is overwritten with 26 spaces. A
                // full number with a three-digit area code, three-digit middle part and four-digit
                // last part is exactly 26 characters: "Phone No. : (" is 13, then 3, ") " 2, 3,
                // "-" 1 and 4. Because header itself is changed, later copies and the household
                // tickets also lack the phone. After the first pass IndexOf finds nothing, so
                // nothing more is removed.
                if (MainModule.Common.SettingInfo.InvoiceType == 1)
                {
                  int startIndex = header.IndexOf("Phone No. :");
                  if (startIndex >= 0)
                    header = header.Remove(startIndex, 26).Insert(startIndex, "                          ");
                }
                string shirtBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + this.getShirtBodyString() + "------------------------------------------------";
                // The shirt ticket footer shows only the shirt piece count, followed by a large
                // "SHIRT" label. The label is left-aligned after "BOX" for box orders and centered
                // otherwise.
                string shirtFooter = RawPrinterHelper.escBarcodeNo01 + " " + this.Page_intShirtPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs" + "\n" + RawPrinterHelper.escClear + "------------------------------------------------" + "\n\n";
                if (this.Page_boBox)
                {
                  extra = RawPrinterHelper.escClear + RawPrinterHelper.escLeft + RawPrinterHelper.escBarcodeNo02 + "BOX ";
                  shirtFooter += extra;
                  shirtFooter = shirtFooter + RawPrinterHelper.escBarcodeNo02 + "SHIRT" + "\n\n";
                }
                else
                {
                  shirtFooter = shirtFooter + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "SHIRT" + "\n";
                }
                if (MainModule.Common.SettingInfo.InvoiceType == 1)
                  shirtFooter = shirtFooter + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n" + RawPrinterHelper.escBigCharOn + this.getPickupDateElite() + "\n\n";
                else
                  shirtFooter += "\n";
                shirtFooter = shirtFooter + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                string shirtTicket = header + "\n" + shirtBody + "\n" + shirtFooter + "\n";
                RawPrinterHelper.PrintString(this.PrinterName, shirtTicket);
              }
            }
            // Household tickets reuse the header as it stands after the shirt loop. They list
            // household pieces with a "HOUSEHOLD" label, and type 1 adds a Ready line.
            if (this.Page_intHHPcs > 0)
            {
              for (int copy = 0; copy < MainModule.Common.Options.NoOfHHCopies; ++copy)
              {
                string houseHoldBody = RawPrinterHelper.escEmpOn + RawPrinterHelper.escDoubleHeight + this.getHouseHoldBodyString() + "------------------------------------------------";
                string houseHoldFooter = RawPrinterHelper.escBarcodeNo01 + " " + this.Page_intHHPcs.ToString() + RawPrinterHelper.escBigCharOff + " Pcs" + "\n" + RawPrinterHelper.escClear + "------------------------------------------------" + "\n\n" + RawPrinterHelper.escCenter + RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD" + "\n\n";
                if (MainModule.Common.SettingInfo.InvoiceType == 1)
                  houseHoldFooter = houseHoldFooter + RawPrinterHelper.escClear + RawPrinterHelper.escLeft + "Ready:\n" + RawPrinterHelper.escBigCharOn + this.getPickupDateElite() + "\n\n";
                else
                  houseHoldFooter += "\n";
                houseHoldFooter = houseHoldFooter + RawPrinterHelper.escCutPaperAfterFeed + "\n";
                string houseHoldTicket = header + "\n" + houseHoldBody + "\n" + houseHoldFooter + "\n";
                RawPrinterHelper.PrintString(this.PrinterName, houseHoldTicket);
              }
            }
          }
          // Tag output is skipped when the tag printer option is "0". Wholesale customers, and
          // edits when editTagPrinting is 0, are asked first; answers other than Yes suppress
          // tags.
          if (MainModule.Common.SettingInfo.TagPrinterOption != "0")
          {
            bool printTags = true;
            if (this.customer.wholeSaleCustomer || isEdit && MainModule.Common.SettingInfo.editTagPrinting == 0)
            {
              dlgYesNo dlgYesNo = new dlgYesNo();
              dlgYesNo.MyQuestion = "Do you want to print tags?";
              dlgYesNo.ShowDialog();
              if (dlgYesNo.DialogResult == DialogResult.Yes)
              {
                printTags = true;
              }
              else
              {
                printTags = false;
              }
            }
            // The external tag path needs the printer name to contain "Star700" and the option to
            // contain "S". pszPG is the option without its first character. Its first character
            // starts every tag line, and the whole of it is passed to the tag program.
            if (MainModule.Common.SettingInfo.TagPrinterName.Contains("Star700") && printTags && MainModule.Common.SettingInfo.TagPrinterOption.Contains("S"))
            {
              string pszPG = MainModule.Common.SettingInfo.TagPrinterOption.Substring(1);
              int shirtTagCount = this.Page_NoShirtTag;
              int dcTagCount = this.Page_NODCTag;
              string folder = @"C:\Global\";
              string path = Path.Combine(folder, "parameter.txt");
              // Each tag line starts with that character and the invoice number padded to six
              // digits. For example, 1234 becomes "001234".
              string tagLine = pszPG.Substring(0, 1) + "," + string.Format("{0:D6}", Page_InvoiceNo) + ",";
              int length = this.customer.LastName.Length + this.customer.FirstName.Length;
              // Short names are written as "LAST,FIRST" in upper case and padded to 14 characters.
              // For example, Smith and Ann (8 letters) give "SMITH,ANN" plus 5 spaces.
              if (length < 14)
              {
                tagLine = tagLine + this.customer.LastName.ToUpper() + "," + this.customer.FirstName.ToUpper();
                tagLine = tagLine.PadRight(tagLine.Length + (13 - length));
              }
              else
              {
                // Longer names keep their case. If the last name is at most 14 letters, the first
                // name is cut to fill 14 letters in total; for example, a 10-letter last name
                // keeps 4 letters of the first name. Otherwise the last name is cut to 14 letters
                // followed by a comma.
                string namePart = this.customer.LastName.Length <= 14 ? this.customer.LastName + "," + this.customer.FirstName.Substring(0, 14 - this.customer.LastName.Length) : this.customer.LastName.Substring(0, 14) + ",";
                tagLine += namePart;
              }
              tagLine = tagLine + "," + this.customer.PhoneArea + "-" + this.customer.PhoneMid + "-" + this.customer.PhoneLast + ",";
              tagLine = tagLine + dayDueDate + " ";
              // The due month and day are reformatted as two digits each. This needs the formatted
              // date to split on '/' into at least two numeric parts.
              string[] dateParts = dropDayString.Split('/');
              dateParts[0] = string.Format("{0:D2}", System.Convert.ToInt16(dateParts[0]));
              dateParts[1] = string.Format("{0:D2}", System.Convert.ToInt16(dateParts[1]));
              tagLine = tagLine + dateParts[0] + "/" + dateParts[1] + ",";
              // Today's day name and date use the invariant culture, unlike the due day name
              // above.
              tagLine = tagLine + DateTime.Now.ToString("ddd", CultureInfo.InvariantCulture) + " ";
              tagLine = tagLine + DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture) + ",";
              // Deleting the file first means it holds only this reprint's lines, because every
              // write below appends.
              File.Delete(path);
              if (printDCTag)
              {
                // One DC line is written per DC tag, reopening the file in append mode each time.
                for (int index = 0; index < dcTagCount; ++index)
                {
                  string line = tagLine + "DC,,1,01/01/2000,";
                  using (StreamWriter streamWriter = new StreamWriter(path, true))
                    streamWriter.WriteLine(line);
                }
              }
              if (printShirtTag)
              {
                for (int index = 0; index < shirtTagCount; ++index)
                {
                  // Shirt tags consume the starch counters in a fixed order: none, light, medium,
                  // heavy, then extra heavy. For example, one no-starch and two medium with four
                  // tags give NO, MED, MED and then a bare "LD," line. The counters are
                  // decremented in place, so they are used up after this run.
                  string line = tagLine + "LD,";
                  if (this.intNoStarch != 0)
                  {
                    line += "NO,1,01/01/2000,";
                    --this.intNoStarch;
                  }
                  else if (this.intLgtStarch != 0)
                  {
                    line += "LGT,1,01/01/2000,";
                    --this.intLgtStarch;
                  }
                  else if (this.intMedStarch != 0)
                  {
                    line += "MED,1,01/01/2000,";
                    --this.intMedStarch;
                  }
                  else if (this.intHvyStarch != 0)
                  {
                    line += "HVY,1,01/01/2000,";
                    --this.intHvyStarch;
                  }
                  else if (this.intExtHvyStarch != 0)
                  {
                    line += "EXT,1,01/01/2000,";
                    --this.intExtHvyStarch;
                  }
                  using (StreamWriter streamWriter = new StreamWriter(path, true))
                    streamWriter.WriteLine(line);
                }
              }
              // After a 1.5 second pause, the tag program runs with pszPG as its argument, and the
              // handler blocks until that program exits. No program is started when both tag kinds
              // are off, even though the file was deleted.
              if (printDCTag || printShirtTag)
              {
                Thread.Sleep(1500);
                Process.Start(Path.Combine(folder, "ts.exe"), pszPG).WaitForExit();
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any failure is both logged and shown under a drop-off label. Copies and tags already
        // sent before the failure stay printed.
        GlobalModules.writeMessageToFile("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
        System.Windows.MessageBox.Show("Drop Off-btnPrint_Click() : " + ex.Message.ToString());
      }
    }
  }
}
