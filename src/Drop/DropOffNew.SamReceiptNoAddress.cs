/*
 * Builds raw receipt text for a drop-off ticket, sends it to the invoice printer, then prints
 * whichever shirt/laundry, box, household and rack slips the options ask for. The text has three
 * parts: a shared header (dropDateString), two item bodies, and two tails. totalPcs4all is the
 * store-copy tail. MasterString1 is the customer-copy tail, taken either from the priced tail or
 * from the price-free snapshot discPcPostString. The invoice-number placeholder "%$%$%$" stays in
 * the text until getInvoiceNo runs after the copy dialog, and is replaced then. The reprint, edit,
 * hold, quick and new-drop flags decide which save calls run and how many of each copy go out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Media;
using System.Windows.Markup;

using Spire.Pdf;
using Microsoft.Practices.Prism.Mvvm;
using System.Speech.Synthesis;

namespace MainModule.Drop
{
	public partial class DropOffNew : UserControl, IComponentConnector
	{
		/// <summary>
		/// Returns nothing. Its output is printer traffic plus side effects on page state:
		/// EditCopies, PrintAlterPriceMessage, EditedNoDCTag, EditedNoShirtTag, Page_invoiceNo and
		/// slip.DropDate, together with the save and update calls made in the mode branches.
		/// </summary>
		private void Print_Sam4Series_NoBusinessAddress()
		{
			// Everything runs inside one try. A failure in formatting, in converting the
			// piece-count label, in saving or in printing stops all later output and shows the
			// exception text. Copies already sent to the printer stay printed.
			try
			{
				// adjustAmount is called before any slip amount is read, so whatever it changes on
				// the slip appears in the totals printed below.
				adjustAmount();
				// invoice is the header for the customer copy. invoice2 is used for every other
				// receipt copy and ends with escClear and escCenter, so the text after it starts
				// cleared and centred.
				string invoice = getBusinessInfo42();
				string invoice2 = getBusinessInfo42(1) + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
				string dropDateString = "";
				// The date line at the top is only written when BigLetterForDropDate is 0. When it
				// is 1, the InvoiceType 1 layout prints a "Drop :" line further down instead. The
				// two blank lines after it are added in both cases.
				if (Common.Options.BigLetterForDropDate == 0)
				{
					// An edited invoice with EditedDateOption 1 keeps its original drop time.
					// Otherwise the current time is used. The format is the upper-cased short day
					// name, then the short date, then the long time, all from the current culture.
					if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
					{
						dropDateString = $"{string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper()} {string.Format("{0:d}", Page_OriginalDropDateTime)} {string.Format("{0:T}", Page_OriginalDropDateTime)}";
					}
					else
					{
						dropDateString = $"{string.Format("{0:ddd}", DateTime.Now).ToUpper()} {string.Format("{0:d}", DateTime.Now)} {string.Format("{0:T}", DateTime.Now)}";
					}
				}
				dropDateString += "\n\n";
				string name;
				// An empty first name prints the last name alone. Otherwise the name is "Last,
				// First".
				if (customer.FirstName == "")
				{
					name = customer.LastName;
				}
				else
				{
					name = customer.LastName + ", " + customer.FirstName;
				}
				// InvoiceType 0 layout: pickup date in big letters, then the barcode number, the
				// barcode, the name and the full phone number.
				if (Common.SettingInfo.InvoiceType == 0)
				{
					string pickUpDateStr = getPickupDateElite();
					dropDateString = dropDateString + Common.RawPrinterHelper.escLeft + Common.RawPrinterHelper.escBigCharOn + pickUpDateStr + Common.RawPrinterHelper.escBigCharOff + " (Pick Up)";
					dropDateString += "\n\n";
					dropDateString += Common.RawPrinterHelper.escCenter;
					// The printed barcode number is the placeholder plus "E" in edit mode or "Q"
					// in quick mode. Edit mode wins if both flags are set.
					if (Page_boEditMode)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
					}
					else if (Page_boQuickMode)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
					}
					else
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
					}
					dropDateString += "\n";
					// The barcode itself encodes only the bare placeholder, without the E or Q
					// suffix, so after replacement it holds just the invoice number.
					dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
					dropDateString += "\n";
					dropDateString = dropDateString + " " + Common.RawPrinterHelper.escBigCharOn + name;
					dropDateString += " \n";
					dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast;
				}
				else if (Common.SettingInfo.InvoiceType == 1)
				{
					// The whole InvoiceType 1 header is skipped when the business name contains
					// one particular string. For that business the header is only the date line
					// and the blank lines.
					if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escLeft + strBlankSpace + Common.RawPrinterHelper.escBigCharOn + name + "\n";
						// The employee label turns "OWNER" in any letter case into "Manager". It
						// is blanked when PrintEmployeeID is 0. PadLeft(14) right-aligns it in a
						// 14-character field, so an empty label still adds 14 spaces after the
						// phone.
						string EmployeeLast4 = getEmployeeName();
						if (EmployeeLast4.ToUpper() == "OWNER")
						{
							EmployeeLast4 = "Manager";
						}
						if (Common.Options.PrintEmployeeID == 0)
						{
							EmployeeLast4 = "";
						}
						// PhoneNoShow 0 masks everything except the last part of the number, and 1
						// prints the whole number. Any other value writes no phone line at all.
						if (Common.Options.PhoneNoShow == 0)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (***) *** -" + customer.PhoneLast + Common.RawPrinterHelper.escBigCharOff + EmployeeLast4.PadLeft(14) + "\n";
						}
						else if (Common.Options.PhoneNoShow == 1)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + Common.RawPrinterHelper.escBigCharOff + EmployeeLast4.PadLeft(14) + "\n";
						}
						// This drop line always uses the current time, even in edit mode.
						if (Common.Options.BigLetterForDropDate == 1)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + strBlankSpace + "Drop : " + string.Format("{0:ddd}", DateTime.Now).ToUpper() + " " + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + "\n";
						}
						// With PrintTopReady 1, the first three characters of the pickup string
						// are upper-cased and printed at the right. A pickup string shorter than
						// three characters makes Substring throw, and the catch reports it.
						string ReadyString = getPickupDateElite();
						if (Common.Options.PrintTopReady == 1)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escRight + ReadyString.Substring(0, 3).ToUpper();
							dropDateString += "\n";
						}
						dropDateString += Common.RawPrinterHelper.escCenter;
						if (Page_boEditMode)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
						}
						else if (Page_boQuickMode)
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
						}
						else
						{
							dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
						}
						dropDateString += "\n";
						// Unlike the barcodes in InvoiceType 0 and 2, this one also sends
						// escBarcodeWidth before it begins.
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeWidth + Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
					}
				}
				else if (Common.SettingInfo.InvoiceType == 2)
				{
					// InvoiceType 2 puts the barcode before the customer block. The customer text
					// comes from the on-screen label rather than the customer record.
					string ReadyString2 = getPickupDateElite();
					if (Common.Options.PrintTopReady == 1)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escBarcodeNo01 + Common.RawPrinterHelper.escRight + ReadyString2.Substring(0, 3).ToUpper();
						dropDateString += "\n";
					}
					dropDateString += Common.RawPrinterHelper.escCenter;
					if (Page_boEditMode)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$E";
					}
					else if (Page_boQuickMode)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$Q";
					}
					else
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeNo + "%$%$%$";
					}
					dropDateString += "\n";
					dropDateString = dropDateString + Common.RawPrinterHelper.escBarcodeHeight + Common.RawPrinterHelper.escBarcodeBegin + "%$%$%$" + Common.RawPrinterHelper.escBarcodeEnd + Common.RawPrinterHelper.escClear;
					dropDateString = dropDateString + Common.RawPrinterHelper.escClear + "\n";
					// lblCustomerInfo.Content is converted to text and passed through
					// UppercaseWords before printing.
					string CustomerInfo1 = Common.GlobalModules.UppercaseWords(lblCustomerInfo.Content.ToString());
					dropDateString = dropDateString + Common.RawPrinterHelper.escLeft + Common.RawPrinterHelper.escBigCharOn + " " + CustomerInfo1;
					dropDateString += "\n";
					string EmployeeLast = getEmployeeName();
					if (EmployeeLast.ToUpper() == "OWNER")
					{
						EmployeeLast = "Manager";
					}
					if (Common.Options.PrintEmployeeID == 0)
					{
						EmployeeLast = "";
					}
					// The phone and employee rules match the InvoiceType 1 layout, but the line is
					// indented by two fixed spaces instead of strBlankSpace.
					if (Common.Options.PhoneNoShow == 0)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + "  Phone No. : (***) *** -" + customer.PhoneLast + Common.RawPrinterHelper.escBigCharOff + EmployeeLast.PadLeft(14) + "\n";
					}
					else if (Common.Options.PhoneNoShow == 1)
					{
						dropDateString = dropDateString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escDoubleHeight + "  Phone No. : (" + customer.PhoneArea + ") " + customer.PhoneMid + "-" + customer.PhoneLast + Common.RawPrinterHelper.escBigCharOff + EmployeeLast.PadLeft(14) + "\n";
					}
				}
				// Every rule line is 42 characters long, the same width as the 42-column bodies.
				dropDateString = dropDateString + "\n" + Common.RawPrinterHelper.escClear + "==========================================";
				// The two bodies differ only in the argument to getBodyString42Columns. bodyB goes
				// on the customer copy when PriceAtInvoice is 1 or 11; every other case uses
				// bodyA.
				string bodyA = Common.RawPrinterHelper.escEmpOn + getBodyString42Columns(0);
				string bodyB = Common.RawPrinterHelper.escEmpOn + getBodyString42Columns(1);
				bodyA += "------------------------------------------";
				bodyB += "------------------------------------------";
				string totalPcs4all = "";
				string discPcPostString = "";
				// TotalHowShow 0 shows the total with an optional shirt count. 1 shows a dry-clean
				// split against shirts or laundry. 2 shows an itemised breakdown. Any other value
				// shows no count, only the rule line.
				if (Common.Options.TotalHowShow == 0)
				{
					totalPcs4all = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Total Pcs";
					if (Page_intShirtPcs > 0)
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + " (S" + Page_intShirtPcs.ToString() + ")";
					}
				}
				else if (Common.Options.TotalHowShow == 1)
				{
					if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
					{
						totalPcs4all = Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNo01Height + " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString() + Common.RawPrinterHelper.escBarcodeNo01Height;
					}
					else
					{
						totalPcs4all = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
					}
					if (Common.Options.ShirtInvoiceItems == 0)
					{
						// D is the total minus the shirt pieces. For example, a label of 10 with 4
						// shirts gives "(D:6, S:4)". A label that is not a number, or one outside
						// the Int16 range, throws.
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escReversePrintOff + Common.RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")" + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
					}
					else
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escReversePrintOff + Common.RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs).ToString() + ", L:" + Page_intLaundryPcs.ToString() + ")" + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
					}
				}
				else if (Common.Options.TotalHowShow == 2)
				{
					// L is laundry minus shirts, so shirts are not counted twice. Categories with
					// zero pieces are left out. For example, D 3, S 2, laundry 3 and A 1 gives
					// "(D:3 S:2 L:1 A:1)".
					totalPcs4all = " " + Common.RawPrinterHelper.escBarcodeNo01 + lblTotalPcs.Content.ToString();
					string eachAmtPcs = "(";
					if (Page_DryCleaningPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + "D:" + Page_DryCleaningPcs.ToString();
					}
					if (Page_intShirtPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + " S:" + Page_intShirtPcs.ToString();
					}
					if (Page_LaundryPcs - Page_intShirtPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + " L:" + (Page_LaundryPcs - Page_intShirtPcs);
					}
					if (Page_AlterationPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + " A:" + Page_AlterationPcs.ToString();
					}
					if (Page_PressPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + " P:" + Page_PressPcs.ToString();
					}
					if (Page_HouseHoldPcs > 0)
					{
						eachAmtPcs = eachAmtPcs + " O:" + Page_HouseHoldPcs.ToString();
					}
					eachAmtPcs = eachAmtPcs.TrimStart(new char[0]) + ")";
					// A breakdown of 18 characters or more starts on its own line. "(D:3 S:2 L:1
					// A:1)" is 17 characters and stays on the same line. Adding " P:1" makes it
					// 21, so it wraps.
					if (eachAmtPcs.Length >= 18)
					{
						eachAmtPcs = "\n" + eachAmtPcs;
					}
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + eachAmtPcs;
				}
				totalPcs4all += "\n";
				totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + "------------------------------------------";
				// With CheckDemoString "Scale", the whole piece-count block is dropped and only
				// the newline below remains.
				if (Common.Options.CheckDemoString == "Scale")
				{
					totalPcs4all = "";
				}
				totalPcs4all += "\n";
				// This is a snapshot taken before any money line is added. Strings are immutable,
				// so later appends to totalPcs4all never reach discPcPostString. From here on the
				// two tails diverge.
				discPcPostString = totalPcs4all;
				// PadLeft(10) right-aligns the amount in ten characters. For example, "$12.50" has
				// six characters and gets four leading spaces.
				totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Subtotal :" + ("$" + slip.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
				totalPcs4all += "\n";
				// The discount line appears only for a positive discount. For the one matching
				// business name, a percent comes from DiscountDC, or else from DiscountOT.
				// strDiscountPercentOption is a field, so it keeps its earlier value when both of
				// those are zero.
				if (slip.Discount > decimal.Zero)
				{
					if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
					{
                        if (customer.DiscountDC > 0)
                        {
                            strDiscountPercentOption = customer.DiscountDC + "%";
                        }
                        else if (customer.DiscountOT > 0)
                        {
                            strDiscountPercentOption = customer.DiscountOT + "%";
                        }
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + strDiscountPercentOption + " Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
					}
					else
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Discount :" + ("-$" + slip.Discount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
					}
				}
				if (slip.Tax > decimal.Zero)
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "     Tax :" + ("$" + slip.Tax.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n";
				}
				// The surcharge and total lines appear only when Amount differs from Subtotal. The
				// surcharge is printed straight from its stored string and is skipped when that
				// string is exactly "0.00".
				if (slip.Amount != slip.Subtotal)
				{
					if (Page_SameDayAmount != "0.00")
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "Sameday Surcharge :" + ("$" + Page_SameDayAmount).PadLeft(10) + "\n";
					}
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + "   Total :" + ("$" + slip.Amount.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					totalPcs4all += "\n";
				}
				if (slip.Credit > decimal.Zero)
				{
					totalPcs4all = totalPcs4all + " Credit :" + ("$" + slip.Credit.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					totalPcs4all += "\n";
				}
				// Deposit is cash plus credit plus check deposits. It is printed even when the sum
				// is zero.
				decimal PaidAmt = slip.DepositCash + slip.DepositCredit + slip.DepositCheck;
				totalPcs4all = totalPcs4all + " Deposit :" + ("$" + PaidAmt.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
				totalPcs4all += "\n";
				// Status codes 1 and 2 print "LATER" instead of an amount. This also means the
				// PREPAID banner cannot appear for them.
				if (slip.InvoiceStatusCode == 2 || slip.InvoiceStatusCode == 1)
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + "LATER".PadLeft(10) + "\n";
				}
				else
				{
					// InvoiceType 1 and 2 put a space after "$". Other types print no balance
					// amount, only the newline that follows.
					if (Common.SettingInfo.InvoiceType == 0)
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$" + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					}
					else if (Common.SettingInfo.InvoiceType == 1)
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					}
					else if (Common.SettingInfo.InvoiceType == 2)
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escDoubleHeight + " Balance :" + ("$ " + slip.Balance.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					}
					totalPcs4all += "\n";
					// PREPAID needs a zero balance on a positive amount. When alteration pieces
					// exist, it also needs a positive alteration amount.
					if (slip.Balance == decimal.Zero && slip.Amount > decimal.Zero)
					{
						if (slip.ALPcs > 0)
						{
							if (slip.ALAmt > decimal.Zero)
							{
								totalPcs4all = totalPcs4all + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
							}
						}
						else
						{
							totalPcs4all = totalPcs4all + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "*** PREPAID ***\n";
						}
					}
				}
				// The condition message goes on both tails, so it appears whichever tail the
				// customer copy uses.
				if (Common.SettingInfo.PrtAltCondition == "1")
				{
					totalPcs4all = totalPcs4all + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
					discPcPostString = discPcPostString + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escRight + Common.SettingInfo.ConditionMsg1 + "\n";
				}
				string temp1 = "";
				// The delivery block is kept in temp1 as well as appended. The shirt slip below
				// reuses temp1, so it can carry this text.
				if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
				{
					temp1 = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "\n*** DELIVERY ***\n" + Common.RawPrinterHelper.escLeft + customer.Address + "\n";
					totalPcs4all += temp1;
					discPcPostString += temp1;
				}
				// The pickup string is split into its first three characters and the remainder,
				// printed with different emphasis. The same three-character minimum applies here.
				if (Common.SettingInfo.InvoiceType == 1)
				{
					string ReadyString3 = getPickupDateElite();
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
					if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNoHeight + " " + Common.RawPrinterHelper.escBarcodeNo + ReadyString3.Substring(0, 3) + Common.RawPrinterHelper.escBarcodeNoHeight + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escReversePrintOff + ReadyString3.Substring(3) + "\n";
						discPcPostString = discPcPostString + Common.RawPrinterHelper.escReversePrint + Common.RawPrinterHelper.escBarcodeNoHeight + " " + ReadyString3.Substring(0, 3) + Common.RawPrinterHelper.escBarcodeNoHeight + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escReversePrintOff + ReadyString3.Substring(3) + "\n";
					}
					else
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + ReadyString3.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString3.Substring(3) + "\n";
						discPcPostString = discPcPostString + Common.RawPrinterHelper.escBarcodeNo + ReadyString3.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString3.Substring(3) + "\n";
					}
				}
				else if (Common.SettingInfo.InvoiceType == 2)
				{
					string ReadyString4 = getPickupDateElite();
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBarcodeNo + ReadyString4.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString4.Substring(3) + "\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escBarcodeNo + ReadyString4.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString4.Substring(3) + "\n";
				}
				// An edited invoice also prints its original drop date on both tails.
				if (Page_boEditMode)
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escClear + "Drop Date: " + string.Format("{0:ddd}", Page_OriginalDropDateTime).ToUpper() + " " + string.Format("{0:d}", Page_OriginalDropDateTime) + " " + string.Format("{0:T}", Page_OriginalDropDateTime) + "\n";
				}
				if (boSameDayService)
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nSAME DAY SERVICE\n";
				}
				// The invoice memo and the customer's note are centred in big letters on both
				// tails whenever they are non-empty.
				if (strInvoiceMemo != "")
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + strInvoiceMemo + "\n";
				}
				if (customer.InvoiceNote != "")
				{
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
					discPcPostString = discPcPostString + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + customer.InvoiceNote + "\n";
				}
				// MasterString1 copies the chosen tail at this point. With PriceAtInvoice 1 it is
				// the price-free snapshot, so the customer copy shows no money lines. Anything
				// appended to totalPcs4all later (credit, shirt, box and household labels, "Store
				// Copy") is not part of it.
				string MasterString1 = "";
				if (Common.Options.PriceAtInvoice == 1)
				{
					MasterString1 = discPcPostString;
				}
				else
				{
					MasterString1 = totalPcs4all;
				}
				if (Common.Options.PrintBusinessHours == 1)
				{
					if (Page_BusinessHour1.Length > 5)
					{
						if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
						{
							MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\nHave a Nice day !\n";
						}
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\n---- BUSINESS HOURS ----\n";
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour1 + "\n";
					}
					if (Page_BusinessHour2.Length > 5)
					{
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour2 + "\n";
					}
					if (Page_BusinessHour3.Length > 5)
					{
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour3 + "\n";
					}
					if (Page_BusinessHour4.Length > 5)
					{
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Page_BusinessHour4 + "\n";
					}
				}
				else
				{
					MasterString1 = MasterString1 + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter;
				}
				// The remaining credit is the customer's credit minus the credit used on this
				// slip. For example, 20.00 minus 5.00 prints "You have credit $15.00.". A customer
				// credit value that cannot be converted throws.
				decimal CustomerCredit = System.Convert.ToDecimal(customer.Credit);
				if (CustomerCredit > decimal.Zero)
				{
					decimal ResultCredit = CustomerCredit - slip.Credit;
					string strResultCredit = ResultCredit.ToString("0.00", CultureInfo.InvariantCulture);
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + "You have credit $" + strResultCredit + ".\n";
					totalPcs4all = totalPcs4all + "\n" + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escEmpOn + "You have credit $" + strResultCredit + ".\n";
				}
				// Shirt-only orders get a SHIRT label on the store copy, for example a label of 5
				// with 5 shirt pieces. The label also needs NoOfShirtCopies above 0. temp1 is
				// overwritten here with the shirt label.
				if (Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs == 0)
				{
					totalPcs4all += "\n";
					if (Page_boBox)
					{
						temp1 = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT\n";
						totalPcs4all += temp1;
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
						totalPcs4all += "\n\n";
					}
					else
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
						totalPcs4all += "\n";
					}
				}
				else if (Page_boBox)
				{
					// A box order that is not shirt-only gets BOX*BOX on the store copy. For one
					// matching business name it is also added to the customer copy.
					totalPcs4all += "\n";
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
					totalPcs4all += "\n\n";
					if (Common.BusinessInfo.BusinessName.ToString().ToUpper().Contains("SAMPLE CLEANERS"))
					{
						MasterString1 += "\n";
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
						MasterString1 += "\n\n";
					}
				}
				// The HOUSEHOLD label is only added when every piece is household and NoOfHHCopies
				// is positive.
				if (Common.Options.NoOfHHCopies > 0 && Page_intHHPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs == 0)
				{
					totalPcs4all += "\n";
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
					totalPcs4all += "\n";
				}
				// End lines longer than three characters are printed. Each one is only checked
				// when the line before it was printed. For one matching business name they are
				// kept off the store copy but still go on the customer copy.
				if (Common.Options.Endline1 != "" && Common.Options.Endline1.Length > 3)
				{
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.Options.Endline1 + "\n";
					if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE ALTERATIONS"))
					{
						totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
					}
					if (Common.Options.Endline2 != "" && Common.Options.Endline2.Length > 3)
					{
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
						if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE ALTERATIONS"))
						{
							totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
						}
						if (Common.Options.Endline3 != "" && Common.Options.Endline3.Length > 3)
						{
							MasterString1 = MasterString1 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
							if (!Common.BusinessInfo.BusinessName.ToUpper().Contains("EXAMPLE ALTERATIONS"))
							{
								totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
							}
						}
					}
				}
				else if (Common.BusinessInfo.BusinessName.ToUpper().Contains("DART CLEANER"))
				{
					// When no end line applies, one matching business gets a fixed notice, a
					// welcome line when IntCom2 is 0, and copy labels in double width. Every other
					// business gets the plain thanks and copy labels below.
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escCenter + "\nIn Accordance With New Jersey State \nLaw. All Household Items Will Be Levied\nBy New Jersey State Sales Tax\n\n";
					if (customer.IntCom2 == 0)
					{
						MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBigCharOn + "WELCOME NEW CUSTOMER\n\n";
					}
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "---- Thank you for your business. ----\n";
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleWidth + "Customer Copy\n";
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleWidth + "Store Copy\n";
				}
				else
				{
					MasterString1 = MasterString1 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "Thank you very much.\n";
					MasterString1 += "Customer Copy\n";
					totalPcs4all = totalPcs4all + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "Store Copy\n";
				}
				// Extra blank lines come before the cut so the customer copy feeds clear of the
				// cutter.
				for (int index = 0; index < Common.Options.EndBlankLinesForCustomer; index++)
				{
					MasterString1 += "\n";
				}
				// When the configured printer name contains a particular model string, the code
				// sends extra line feeds and then escCut. For any other printer it sends
				// escCutPaperAfterFeed. The store copy follows the same rule after its own blank
				// lines.
				if (Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
				{
					MasterString1 += "\n\n\n\n\n\n";
					MasterString1 += Common.RawPrinterHelper.escCut;
				}
				else
				{
					MasterString1 += Common.RawPrinterHelper.escCutPaperAfterFeed;
				}
				for (int index2 = 0; index2 < Common.Options.EndBlankLinesForStore; index2++)
				{
					totalPcs4all += "\n";
				}
				if (Common.localSettingInfo.InvoicePrinterName.ToUpper().Contains("JOLIMARK"))
				{
					totalPcs4all += "\n\n\n\n";
					totalPcs4all += Common.RawPrinterHelper.escCut;
					totalPcs4all += "\n";
				}
				else
				{
					totalPcs4all += Common.RawPrinterHelper.escCutPaperAfterFeed;
					totalPcs4all += "\n";
				}
				string FullContent1 = "";
				string FullContent2 = "";
				// FullContent2 is the customer copy and FullContent1 is the store copy. Both start
				// with the same header, which still holds the placeholder at this point.
				if (Common.Options.PriceAtInvoice == 1 || Common.Options.PriceAtInvoice == 11)
				{
					FullContent2 = dropDateString + "\n" + bodyB + "\n" + MasterString1;
				}
				else
				{
					FullContent2 = dropDateString + "\n" + bodyA + "\n" + MasterString1;
				}
				FullContent1 = dropDateString + "\n" + bodyA + "\n" + totalPcs4all;
				// These defaults apply unless the dialog returns OK. Outside edit mode, EditCopies
				// stays 0 and WhatCopies stays 2 for every later check.
				EditCopies = 0;
				PrintAlterPriceMessage = 1;
				int WhatCopies = 2;
				if (Page_boEditMode)
				{
					// The dialog is seeded with the dry-clean count (total minus shirts) and the
					// shirt count, and returns the user's choice of copies and tag counts.
					dlgHowManyCopies DLG = new dlgHowManyCopies
					{
						EditMode = true,
						NoDCTag = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs,
						NoShirtTag = Page_intShirtPcs
					};
					if (Common.SettingInfo.PrtAltCondition == "1")
					{
						DLG.AlterationMessage = 1;
					}
					else
					{
						DLG.AlterationMessage = 0;
					}
					DLG.ShowDialog();
					// On OK, the copy count, alteration flag, tag counts and copy kind are taken
					// from the dialog. Cancel leaves without saving or printing, going back to
					// history on a reprint. Any other result continues with the defaults.
					if (DLG.DialogResult == System.Windows.Forms.DialogResult.OK)
					{
						EditCopies = DLG.TotalCopies;
						PrintAlterPriceMessage = DLG.AlterationMessage;
						EditedNoDCTag = DLG.NoDCTag;
						EditedNoShirtTag = DLG.NoShirtTag;
						WhatCopies = DLG.WhatCopies;
					}
					else if (DLG.DialogResult == System.Windows.Forms.DialogResult.Cancel)
					{
						if (Page_boReprint)
						{
							returnToHistory();
						}
						return;
					}
				}
				// The invoice number is fetched only after the dialog, so a cancelled edit never
				// reaches getInvoiceNo.
				Page_invoiceNo = getInvoiceNo();
				FullContent1 = FullContent1.Replace("%$%$%$", Page_invoiceNo.ToString());
				FullContent2 = FullContent2.Replace("%$%$%$", Page_invoiceNo.ToString());
				// Reprint path. Nothing is saved here, only printed.
				if (Page_boReprint)
				{
					// No copies and no tags chosen means there is nothing to print, so the page
					// returns to history.
					if (EditCopies == 0 && EditedNoDCTag + EditedNoShirtTag == 0)
					{
						returnToHistory();
						return;
					}
					// WhatCopies 1 prints EditCopies customer copies with the invoice header.
					// WhatCopies 2 prints store copies with invoice2. WhatCopies 3 prints no
					// receipt here.
					for (int index4 = 0; index4 < EditCopies; index4++)
					{
						if (WhatCopies == 1)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice + FullContent2);
						}
						else if (WhatCopies == 2)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
						}
					}
					// Tags are printed when a tag printer is configured, the no-tag button is
					// unchecked and the dialog asked for at least one tag.
					if (Common.SettingInfo.TagPrinterOption != "0" && btnNoTag.IsChecked == false && EditedNoDCTag + EditedNoShirtTag > 0)
					{
						Print_Star700Tag();
					}
					// Only WhatCopies 3 continues past this point, into the shirt section, which
					// prints the shirt slip and then returns to history.
					if (WhatCopies != 3)
					{
						returnToHistory();
						return;
					}
				}
				else if (Page_boEditMode)
				{
					// The drop date is the original one with EditedDateOption 1, otherwise the
					// current time. It is set before the two save calls, so they see the chosen
					// date.
					if (Common.Options.EditedDateOption == 1 && Page_boEditMode)
					{
						slip.DropDate = Page_OriginalDropDateTime;
					}
					else
					{
						slip.DropDate = DateTime.Now;
					}
					// The old record is updated before the new one is saved.
					updateOLDInvoice();
					saveNEWInvoice();
					// With zero copies the method ends here, so no shirt, household or rack slip
					// is printed for this edit.
					if (EditCopies == 0)
					{
						return;
					}
					// With a single copy, WhatCopies picks customer or store. Two copies print one
					// of each. Three copies print one customer copy and two store copies. Only
					// these three counts are handled.
					if (EditCopies == 1)
					{
						if (WhatCopies == 1)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice + FullContent2);
						}
						else if (WhatCopies == 2)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
						}
					}
					else if (EditCopies > 1)
					{
						if (EditCopies == 2)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice + FullContent2);
							Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
						}
						else if (EditCopies == 3)
						{
							Common.RawPrinterHelper.PrintString(PrinterName, invoice + FullContent2);
							Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
							Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
						}
					}
				}
				else if (Page_boHoldMode)
				{
					// Hold mode saves the same way as edit, then prints NoOfDropCopies store
					// copies and no customer copy.
					updateOLDInvoice();
					saveNEWInvoice();
					for (int index5 = 0; index5 < Common.Options.NoOfDropCopies; index5++)
					{
						Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
					}
				}
				else if (Page_boQuickMode)
				{
					// Quick mode prints NoOfQuickEditCopies store copies.
					updateOLDInvoice();
					saveNEWInvoice();
					for (int index6 = 0; index6 < Common.Options.NoOfQuickEditCopies; index6++)
					{
						Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
					}
				}
				else
				{
					// New drop: the invoice is saved first, then printed.
					saveInvoice();
					int numPrinted2 = 0;
					// Starting the counter at 1 skips the customer copy, because only the pass
					// with a count of 0 prints it. For example, NoOfDropCopies 3 prints customer,
					// store, store from 0, but only store, store from 1.
					if (Page_OneCopyFlag && Common.Options.PrintOneOption == 1)
					{
						numPrinted2 = 1;
					}
					else
					{
						numPrinted2 = 0;
					}
					int noOfCopies3 = Common.Options.NoOfDropCopies;
                    // Delivery customers use NoOfDeliveryCopies when it is positive.
                    if (Common.Options.NoOfDeliveryCopies > 0 && customer.Delivery == "True")
                    {
                        noOfCopies3 = Common.Options.NoOfDeliveryCopies;
                    }
                    bool WithoutLauMatter = false;
					// WithoutLauMatter is true when every piece is laundry.
					if (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs == 0)
					{
						WithoutLauMatter = true;
					}
					else
					{
						WithoutLauMatter = false;
					}
					// For one matching business name, an all-laundry order with shirts and single
					// shirt copies prints just one receipt. Combined with the flag above, that can
					// be a store copy only.
					if (Common.BusinessInfo.BusinessName.ToUpper().Contains("NORTHWIND") && Common.Options.NoOfShirtCopies == 1 && Common.Options.ShirtInvoiceItems == 0 && Page_ShirtPcs > 0 && WithoutLauMatter)
					{
						noOfCopies3 = 1;
					}
					// A count label of "0" prints no receipt for a new drop.
					if (!(lblCount.Content.ToString() == "0"))
					{
						while (numPrinted2 < noOfCopies3)
						{
							if (numPrinted2 == 0)
							{
								Common.RawPrinterHelper.PrintString(PrinterName, invoice + FullContent2);
							}
							else
							{
								Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + FullContent1);
							}
							numPrinted2++;
						}
					}
				}
				// These counts decide whether a separate shirt or laundry slip is worth printing.
				int totalPcsWithoutShirt = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs;
				int totalPcsWithoutLaundry = System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_LaundryPcs;
				if (lblCount.Content.ToString() != "0")
				{
					// NoOfShirtCopies 1 prints a slip whenever shirts (or laundry) are present. 9
					// prints one only when other pieces exist too. Any positive NoOfBoxCopies also
					// opens this section.
					if ((Common.Options.NoOfShirtCopies == 1 && Common.Options.ShirtInvoiceItems == 0 && Page_ShirtPcs > 0)
						|| (Common.Options.NoOfShirtCopies == 1 && Common.Options.ShirtInvoiceItems == 1 && Page_LaundryPcs > 0)
						|| (Common.Options.NoOfShirtCopies == 9 && Common.Options.ShirtInvoiceItems == 0 && Page_ShirtPcs > 0 && totalPcsWithoutShirt > 0)
						|| (Common.Options.NoOfShirtCopies == 9 && Common.Options.ShirtInvoiceItems == 1 && Page_LaundryPcs > 0 && totalPcsWithoutLaundry > 0)
						|| Common.Options.NoOfBoxCopies > 0)
					{
						if (Common.Options.NoOfShirtCopies != 9 || totalPcsWithoutShirt != 0)
						{
							if (Common.Options.NoOfShirtCopies > 0 && Page_intShirtPcs > 0)
							{
								int NumOfCopies = 1;
								// With NoOfShirtCopies 9 there is one slip. Otherwise, edit mode
								// uses EditCopies and other modes use NoOfShirtCopies. For
								// example, 2 outside edit mode gives two slips.
								NumOfCopies = ((Common.Options.NoOfShirtCopies != 9) ? ((!Page_boEditMode) ? Common.Options.NoOfShirtCopies : EditCopies) : 1);
								for (int SC = 0; SC < NumOfCopies; SC++)
								{
									// Only now is the placeholder replaced in the shared header,
									// which the shirt, box and household slips reuse.
									dropDateString = dropDateString.Replace("%$%$%$", Page_invoiceNo.ToString());
									if (Common.SettingInfo.InvoiceType == 1 && (Common.Options.PrintPhoneInShirtInv == 0 || Common.Options.PrintPhoneInShirtInv == 2))
									{
										// The 26 characters from the phone label on are
										// overwritten with 26 spaces to keep the width, or 49
										// characters are removed. Once replaced, the label is
										// gone, so later passes and the box slip find no match.
										int index7 = dropDateString.IndexOf("Phone No. :");
										if (index7 > 0)
										{
											if (Common.Options.BigLetterForDropDate == 0)
											{
												dropDateString = dropDateString.Remove(index7, 26);
												dropDateString = dropDateString.Insert(index7, "                          ");
											}
											else if (Common.Options.BigLetterForDropDate == 1)
											{
												dropDateString = dropDateString.Remove(index7, 49);
											}
										}
									}
									string bodyB2 = "";
									string temp2 = "";
									// The slip body and count depend on ShirtInvoiceItems. With 0
									// it lists shirts with a D/S split; with 1 it lists laundry
									// with a D/L split.
									if (Common.Options.ShirtInvoiceItems == 0)
									{
										bodyB2 = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight + getShirtBodyString42Columns();
										bodyB2 += "------------------------------------------";
										temp2 = Common.RawPrinterHelper.escBarcodeNo01 + Page_intShirtPcs;
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs).ToString() + ", S:" + Page_intShirtPcs.ToString() + ")";
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
									}
									else if (Common.Options.ShirtInvoiceItems == 1)
									{
										bodyB2 = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight + getLaundryBodyString();
										bodyB2 += "------------------------------------------";
										temp2 = Common.RawPrinterHelper.escBarcodeNo01 + Page_intLaundryPcs;
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOn + "(D:" + (System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intLaundryPcs).ToString() + ", L:" + Page_intLaundryPcs.ToString() + ")";
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOff + Common.RawPrinterHelper.escEmpOn + "Pcs";
									}
									temp2 += "\n";
									temp2 = temp2 + Common.RawPrinterHelper.escClear + "------------------------------------------";
									temp2 += "\n\n";
									// temp1 still holds whatever was last stored in it (the
									// delivery block or the shirt label). For box orders it is
									// appended here. SHIRT is only added when it is not already
									// present.
									if (Page_boBox)
									{
										if (Common.Options.ShirtInvoiceItems == 0)
										{
											if (!temp1.Contains("SHIRT"))
											{
												temp1 = temp1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
												temp1 += "\n";
											}
										}
										else if (Common.Options.ShirtInvoiceItems == 1)
										{
											temp1 = temp1 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
											temp1 += "\n";
										}
										temp2 += temp1;
										temp2 = temp2 + Common.RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
										temp2 += "\n\n";
									}
									else if (Common.Options.ShirtInvoiceItems == 0)
									{
										temp2 = temp2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
										temp2 += "\n";
									}
									else if (Common.Options.ShirtInvoiceItems == 1)
									{
										temp2 = temp2 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "LAUNDRY";
										temp2 += "\n";
									}
									if (customer.Delivery == "True" || btnDelivery.IsChecked == true)
									{
										temp2 = temp2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escDoubleWidth + "\n*** DELIVERY ***\n" + Common.RawPrinterHelper.escLeft + customer.Address + "\n";
									}
									if (Common.SettingInfo.InvoiceType == 1)
									{
										string ReadyString5 = getPickupDateElite();
										temp2 = temp2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOn + ReadyString5.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString5.Substring(3) + "\n\n";
									}
									else
									{
										string ReadyString6 = getPickupDateElite();
										temp2 = temp2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOn + ReadyString6.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString6.Substring(3) + "\n\n";
									}
									// Unlike the receipts, the slip prints any non-empty end line,
									// with no minimum length.
									if (Common.Options.Endline1 != "")
									{
										temp2 = temp2 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
										if (Common.Options.Endline2 != "")
										{
											temp2 = temp2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
											if (Common.Options.Endline3 != "")
											{
												temp2 = temp2 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
											}
										}
									}
									else
									{
										temp2 = temp2 + Common.RawPrinterHelper.escCenter + "Thank you very much.\n";
									}
									// "With Drycleaning" marks a slip whose order also has
									// non-shirt pieces, when PrintWithDrycleaning is 1.
									if (Common.Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs > 0)
									{
										temp2 = temp2 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
									}
									temp2 += Common.RawPrinterHelper.escCutPaperAfterFeed;
									temp2 += "\n";
									string fullcontent3 = dropDateString + "\n" + bodyB2 + "\n" + temp2 + "\n";
									// A reprint with WhatCopies 3 prints the slip with the
									// invoice2 header and returns during the first pass. In edit
									// mode it prints EditCopies of them.
									if (Page_boReprint && WhatCopies == 3)
									{
										if (Page_boEditMode)
										{
											for (int ECS = 0; ECS < EditCopies; ECS++)
											{
												Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + fullcontent3);
											}
										}
										else
										{
											Common.RawPrinterHelper.PrintString(PrinterName, invoice2 + fullcontent3);
										}
										returnToHistory();
										return;
									}
									// In edit mode, a single copy prints a slip only when
									// WhatCopies is 3, while two or three copies always print one
									// per pass. Outside edit mode, every pass prints one.
									if (EditCopies == 1 && WhatCopies == 3)
									{
										Common.RawPrinterHelper.PrintString(PrinterName, fullcontent3);
									}
									else if (EditCopies == 2)
									{
										Common.RawPrinterHelper.PrintString(PrinterName, fullcontent3);
									}
									else if (EditCopies == 3)
									{
										Common.RawPrinterHelper.PrintString(PrinterName, fullcontent3);
									}
									else if (!Page_boEditMode)
									{
										Common.RawPrinterHelper.PrintString(PrinterName, fullcontent3);
									}
								}
							}
						}
						// The box slip runs only when NoOfBoxCopies is exactly 1, so the loop
						// makes a single pass. It is skipped when every piece is boxed.
						if (Common.Options.NoOfBoxCopies == 1 && Page_boBox)
						{
							dropDateString = dropDateString.Replace("%$%$%$", Page_invoiceNo.ToString());
							for (int box = 0; box < Common.Options.NoOfBoxCopies; box++)
							{
								if (Page_intBoxPcs != System.Convert.ToInt16(lblTotalPcs.Content.ToString()))
								{
									if (Common.SettingInfo.InvoiceType == 1)
									{
										// This phone blanking is not tied to PrintPhoneInShirtInv,
										// and finds nothing if the shirt slip already blanked the
										// header.
										int index8 = dropDateString.IndexOf("Phone No. :");
										if (index8 > 0)
										{
											dropDateString = dropDateString.Remove(index8, 26);
											dropDateString = dropDateString.Insert(index8, "                          ");
										}
									}
									string bodyB3 = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight + getShirtBoxBodyString();
									bodyB3 += "------------------------------------------";
									string temp3 = Common.RawPrinterHelper.escBarcodeNo01 + " " + Page_intBoxPcs.ToString() + Common.RawPrinterHelper.escBigCharOff + " Pcs(Box)";
									temp3 += "\n";
									temp3 = temp3 + Common.RawPrinterHelper.escClear + "------------------------------------------";
									temp3 += "\n\n";
									if (Page_boBox)
									{
										// temp1 is overwritten here, so the box slip always shows
										// SHIRT and BOX*BOX regardless of the earlier contents.
										temp1 = Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT \n";
										temp3 += temp1;
										temp3 = temp3 + Common.RawPrinterHelper.escBarcodeNo02 + "BOX*BOX";
										temp3 += "\n\n";
									}
									else
									{
										temp3 = temp3 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "SHIRT";
										temp3 += "\n";
									}
									if (Common.SettingInfo.InvoiceType == 1)
									{
										string ReadyString7 = getPickupDateElite();
										temp3 = temp3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
										temp3 = temp3 + Common.RawPrinterHelper.escBigCharOn + ReadyString7.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString7.Substring(3) + "\n";
									}
									else
									{
										string ReadyString8 = getPickupDateElite();
										temp3 = temp3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
										temp3 = temp3 + Common.RawPrinterHelper.escBigCharOn + ReadyString8.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString8.Substring(3) + "\n";
										temp3 += "\n";
									}
									if (Common.Options.Endline1 != "")
									{
										temp3 = temp3 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
										if (Common.Options.Endline2 != "")
										{
											temp3 = temp3 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
											if (Common.Options.Endline3 != "")
											{
												temp3 = temp3 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
											}
										}
									}
									else
									{
										temp3 = temp3 + Common.RawPrinterHelper.escCenter + "Thank you very much.\n";
									}
									if (Common.Options.PrintWithDrycleaning == 1 && Page_intShirtPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intShirtPcs > 0)
									{
										temp3 = temp3 + Common.RawPrinterHelper.escBigCharOn + Common.RawPrinterHelper.escCenter + "\nWith Drycleaning\n";
									}
									temp3 += Common.RawPrinterHelper.escCutPaperAfterFeed;
									temp3 += "\n";
									string fullcontent_ = dropDateString + "\n" + bodyB3 + "\n" + temp3 + "\n";
									Common.RawPrinterHelper.PrintString(PrinterName, fullcontent_);
								}
							}
						}
						// On a reprint that reaches this point, the page returns to history before
						// the household and rack slips.
						if (Page_boReprint)
						{
							returnToHistory();
							return;
						}
					}
				}
				// A household slip is printed per NoOfHHCopies only when household pieces come
				// with other pieces. An all-household order got a HOUSEHOLD label on the store
				// copy instead.
				if (lblCount.Content.ToString() != "0" && Page_intHHPcs > 0 && System.Convert.ToInt16(lblTotalPcs.Content.ToString()) - Page_intHHPcs > 0)
				{
					dropDateString = dropDateString.Replace("%$%$%$", Page_invoiceNo.ToString());
					for (int HH = 0; HH < Common.Options.NoOfHHCopies; HH++)
					{
						string bodyB4 = Common.RawPrinterHelper.escEmpOn + Common.RawPrinterHelper.escDoubleHeight + getHouseHoldBodyString42Columns();
						bodyB4 += "------------------------------------------";
						string temp4 = Common.RawPrinterHelper.escBarcodeNo01 + " " + Page_intHHPcs.ToString() + Common.RawPrinterHelper.escBigCharOff + " Pcs";
						temp4 += "\n";
						temp4 = temp4 + Common.RawPrinterHelper.escClear + "------------------------------------------";
						temp4 += "\n\n";
						temp4 = temp4 + Common.RawPrinterHelper.escCenter + Common.RawPrinterHelper.escBarcodeNo02 + "HOUSEHOLD";
						temp4 += "\n\n";
						if (Common.SettingInfo.InvoiceType == 1)
						{
							string ReadyString9 = getPickupDateElite();
							temp4 = temp4 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escLeft + "Ready:\n";
							temp4 = temp4 + Common.RawPrinterHelper.escBigCharOn + ReadyString9.Substring(0, 3) + Common.RawPrinterHelper.escBigCharOn + ReadyString9.Substring(3) + "\n";
						}
						else
						{
							temp4 += "\n";
						}
						if (Common.Options.Endline1 != "")
						{
							temp4 = temp4 + Common.RawPrinterHelper.escClear + Common.RawPrinterHelper.escCenter + "\n" + Common.Options.Endline1 + "\n";
							if (Common.Options.Endline2 != "")
							{
								temp4 = temp4 + Common.RawPrinterHelper.escCenter + Common.Options.Endline2 + "\n";
								if (Common.Options.Endline3 != "")
								{
									temp4 = temp4 + Common.RawPrinterHelper.escCenter + Common.Options.Endline3 + "\n";
								}
							}
						}
						else
						{
							temp4 = temp4 + Common.RawPrinterHelper.escCenter + "Thank you very much.\n";
						}
						temp4 += Common.RawPrinterHelper.escCutPaperAfterFeed;
						temp4 += "\n";
						string fullcontent4 = dropDateString + "\n" + bodyB4 + "\n" + temp4 + "\n";
						Common.RawPrinterHelper.PrintString(PrinterName, fullcontent4);
					}
				}
				// Any positive PrintRackSlip prints a single rack slip with a blank rack field.
				// The name is always "Last, First", even when the first name is empty.
				if (Common.Options.PrintRackSlip > 0)
				{
					string temp5 = Common.RawPrinterHelper.escBigCharOn + " Inv No : " + Page_invoiceNo.ToString() + "\n\n";
					temp5 = temp5 + "   Name : " + customer.LastName + ", " + customer.FirstName + "\n\n";
					temp5 += string.Format("Rack No : \n\n");
					temp5 += Common.RawPrinterHelper.escCutPaperAfterFeed;
					temp5 += "\n";
					Common.RawPrinterHelper.PrintString(PrinterName, temp5);
				}
			}
			catch (Exception ex)
			{
				// The full exception text, including the stack trace, is shown to the user, and
				// the method ends.
				MessageBox.Show(ex.ToString());
			}
		}
	}
}
