/*
 * Rebuilds the drop-off invoice grid and its totals after a change to discounts or surcharges, and
 * holds a few handlers for this control. Each rebuild method clears gridItems, resets the total
 * labels, then walks slipItems once. For each line it rewrites Discount, Upcharge, Tax and
 * FinalPrice as its case needs, adds a GridItem and refreshes both sets of total labels. The
 * rebuilds share the customer record, the tax rates in itemCategories read by fixed index, and the
 * dgInvoice selection state in Page_boGridInvoiceTouched and Page_intCurrentGridIndex.
 * reOrderingItemGroup sets the order of slipItems, which is the order the rebuilds list lines in.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
	public partial class DropOff2 : UserControl
	{
		/// <summary>
		/// Spreads a fixed discount amount, parTotalAmt, over the slip lines in list order, then
		/// redraws the grid. A line takes part only when its code holds D, L, P, O or A and the
		/// matching customer ...Amt flag is 1. The letters are tested in that order and the first
		/// match wins, so a "DA" code is discounted as a D line. Example: with a pool of 10.00, a
		/// first D line with FinalPrice 8.00 and SubtotalButAL 7.50 takes 7.50, leaving 2.50. A
		/// later L line with FinalPrice 20.00 then takes the 2.50, and the pool is 0.
		/// </summary>
		private void reOrganizeInVoiceDiscountAmountAndGrid(int parTotal, decimal parTotalAmt)
		{
			try
			{
				decimal remainingDiscount = default(decimal);
				int totalPieces = 0;
				decimal subtotal = default(decimal);
				decimal upcharge = default(decimal);
				decimal discount = default(decimal);
				decimal tax = default(decimal);
				// The pool starts at the full amount and only shrinks. Once it reaches zero, every
				// later matching line is set to a zero discount and has its tax worked out again.
				remainingDiscount = parTotalAmt;
				gridItems.Clear();
				resetTotalLabels();
				// checked makes int overflow, as in totalPieces, throw OverflowException, which
				// the catch below logs and shows; decimal arithmetic throws on overflow
				// regardless.
				checked
				{
					foreach (SlipItem slipItem in slipItems)
					{
						GridItem gridItem = new GridItem();
						gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
						gridItem.Quantity = slipItem.Quantity.ToString();
						// The pool is compared with FinalPrice as left by the previous
						// calculation, which includes SubtotalAL and tax, while the cap in the
						// branches below uses SubtotalButAL. When the line's price covers the
						// pool, a matching line takes the whole pool. A line that matches no
						// enabled category is skipped and keeps its old Discount, Tax and
						// FinalPrice.
						if (slipItem.FinalPrice >= remainingDiscount)
						{
							if (slipItem.ItemCode.Contains('D') && (customer.DiscountDCAmt == 1))
							{
								slipItem.Discount = remainingDiscount;
								remainingDiscount = default(decimal);
								// Tax is worked out on SubtotalButAL less this line's discount.
								// Example: SubtotalButAL 20.00, rate 0.08, discount 5.00 gives tax
								// 1.20.
								decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
								// Math.Round on a decimal to two places rounds half to even, so
								// 1.125 becomes 1.12 and 1.135 becomes 1.14.
								itemTax = Math.Round(itemTax, 2);
								slipItem.Tax = itemTax;
								// SubtotalAL is added back untouched, because the D branch neither
								// discounts nor taxes it.
								slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + itemTax;
							}
							else if (slipItem.ItemCode.Contains('L') && (customer.DiscountLDAmt == 1))
							{
								slipItem.Discount = remainingDiscount;
								remainingDiscount = default(decimal);
								// Same steps as the D branch. The rate indexes in itemCategories
								// are 0 for D, 1 for L, 2 for A, 3 for P and 4 for O.
								decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
								itemTax = Math.Round(itemTax, 2);
								slipItem.Tax = itemTax;
								slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + itemTax;
							}
							else if (slipItem.ItemCode.Contains('P') && (customer.DiscountPOAmt == 1))
							{
								slipItem.Discount = remainingDiscount;
								remainingDiscount = default(decimal);
								// P lines take the rate at index 3, so the index does not follow
								// the order of the branches.
								decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
								itemTax = Math.Round(itemTax, 2);
								slipItem.Tax = itemTax;
								slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + itemTax;
							}
							else if (slipItem.ItemCode.Contains('O') && (customer.DiscountOTAmt == 1))
							{
								slipItem.Discount = remainingDiscount;
								remainingDiscount = default(decimal);
								// O lines take the rate at index 4.
								decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
								itemTax = Math.Round(itemTax, 2);
								slipItem.Tax = itemTax;
								slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + itemTax;
							}
							else if (slipItem.ItemCode.Contains('A') && (customer.DiscountALAmt == 1))
							{
								slipItem.Discount = remainingDiscount;
								remainingDiscount = default(decimal);
								// The 'A' lines use the rate from itemCategories[2] here, as
								// the surcharge and reset paths do.
								decimal itemTax = (slipItem.SubtotalAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
								itemTax = Math.Round(itemTax, 2);
								slipItem.Tax = itemTax;
								// The sum is SubtotalAL + SubtotalButAL - Discount + tax. Example:
								// SubtotalAL 15.00, SubtotalButAL 0, Discount 5.00 and rate 8 give
								// tax 0.80 and FinalPrice 10.80.
								slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + itemTax;
							}
						}
						else if (slipItem.ItemCode.Contains('D') && (customer.DiscountDCAmt == 1))
						{
							// The pool is bigger than this line, so the line absorbs its whole
							// SubtotalButAL, at most what is left, and the pool shrinks by that
							// much.
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, remainingDiscount);
							// Only the discount actually taken is subtracted, so the rest stays
							// for later lines. Because Min caps the take at what is left, the pool
							// cannot drop below zero while SubtotalButAL is not negative.
							remainingDiscount -= slipItem.Discount;
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							// FinalPrice here subtracts the discount, like the branches above.
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + itemTax;
						}
						else if (slipItem.ItemCode.Contains('L') && (customer.DiscountLDAmt == 1))
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, remainingDiscount);
							remainingDiscount -= slipItem.Discount;
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + itemTax;
						}
						else if (slipItem.ItemCode.Contains('P') && (customer.DiscountPOAmt == 1))
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, remainingDiscount);
							remainingDiscount -= slipItem.Discount;
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + itemTax;
						}
						else if (slipItem.ItemCode.Contains('O') && (customer.DiscountOTAmt == 1))
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, remainingDiscount);
							remainingDiscount -= slipItem.Discount;
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + itemTax;
						}
						else if (slipItem.ItemCode.Contains('A') && (customer.DiscountALAmt == 1))
						{
							// For 'A' lines SubtotalAL, at most what is left, is taken as the
							// discount instead of SubtotalButAL.
							slipItem.Discount = Math.Min(slipItem.SubtotalAL, remainingDiscount);
							remainingDiscount -= slipItem.Discount;
							decimal itemTax = (slipItem.SubtotalAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalButAL + slipItem.SubtotalAL - slipItem.Discount + itemTax;
						}
						// Alteration lines show two prices: the service price and the alteration
						// price. If any option has a future price, the alteration shows "LATER"
						// and the slip status is set to 2. A missing option list counts as no
						// future price.
						if (slipItem.ItemCode.Contains('A'))
						{
							// One option with isFuturePrice set is enough to show LATER.
							if (slipItem.listSlipItemOptions != null && slipItem.listSlipItemOptions.Where((SlipItemOption slipItemOption) => slipItemOption.isFuturePrice).Count() > 0)
							{
								// PadLeft right-aligns each part to 10 characters, and a longer
								// text is not cut. Here the two parts are joined with "\n", while
								// the non-alteration branch joins them with Environment.NewLine.
								gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + "A: LATER".PadLeft(10);
								// The status stays on slip after this method returns, and nothing
								// in these branches sets it back.
								slip.InvoiceStatusCode = 2;
							}
							else
							{
								gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
							}
						}
						else if (slipItem.IsFuturePrice)
						{
							// A non-alteration line with IsFuturePrice set shows its Subtotal with
							// the same LATER marker, but leaves InvoiceStatusCode unchanged.
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10);
						}
						else
						{
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
						gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
						totalPieces += slipItem.Pieces;
						// Subtotal and Upcharge are summed as stored on the line; only Discount,
						// Tax and FinalPrice were rewritten above.
						subtotal += slipItem.Subtotal;
						discount += slipItem.Discount;
						upcharge += slipItem.Upcharge;
						tax += slipItem.Tax;
						if (slipItem.listSlipItemOptions != null)
						{
							int optionIndex = 0;
							string optionsText = "";
							int lineWidth = 35;
							foreach (SlipItemOption option in slipItem.listSlipItemOptions)
							{
								// The count is the last segment's length divided by 35 in integer
								// division: 0 to 34 characters gives 0, and 35 to 69 gives 1.
								// Splitting on '\n' alone still finds the last segment, because
								// every earlier break ends in '\n'.
								int currentLineCount = optionsText.Split('\n').LastOrDefault().Length / lineWidth;
								// The estimate always includes the quantity, even 0, and the
								// untrimmed comment, so it can be a few characters longer than the
								// text actually appended. Example: a last segment of 30 characters
								// plus 10 more gives 40. Since 40/35 is 1 and 30/35 is 0, the
								// option starts a new line.
								int nextLineCount = (option.Comment != "") ? (optionsText.Split('\n').LastOrDefault() + ", " + option.Quantity + " " + option.Description + "[" + option.Comment + "]").Length / lineWidth : (optionsText.Split('\n').LastOrDefault() + ", " + option.Quantity + " " + option.Description).Length / lineWidth;
								string description;
								if (option.Comment == "")
								{
									description = option.Description;
								}
								else
								{
									description = option.Description + "[" + option.Comment.Trim() + "]";
								}
								// The first option is placed with no separator and never wraps,
								// whatever its length.
								if (optionIndex == 0)
								{
									// A zero quantity is left out, so only the description shows.
									optionsText = ((option.Quantity != 0) ? (option.Quantity + " " + description) : description);
								}
								else if (nextLineCount > currentLineCount)
								{
									// A wrapped option starts on a new line with no leading comma.
									// The test counts whole 35-character blocks, so after a first
									// option of 50 characters (count 1), short options join the
									// same line until it passes 70.
									optionsText = ((option.Quantity != 0) ? (optionsText + Environment.NewLine + option.Quantity + " " + description) : (optionsText + Environment.NewLine + description));
								}
								else
								{
									optionsText = ((option.Quantity != 0) ? (optionsText + ", " + option.Quantity + " " + description) : (optionsText + ", " + description));
								}
								optionIndex++;
							}
							// The options go under the item description, which already ends in a
							// newline.
							gridItem.Description += optionsText;
						}
						// The labels are rewritten on every pass with the running sums, so after
						// the loop they hold the totals over all lines; with no lines they keep
						// what resetTotalLabels set. The total is subtotal + upcharge - discount +
						// tax, so 30.00 + 0 - 10.00 + 1.60 shows $21.60. The second label set
						// copies the first.
						gridItems.Add(gridItem);
						((ContentControl)lblTotalPcs).Content = totalPieces;
						((ContentControl)lblSubtotal).Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblDiscount).Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTax).Content = tax.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalAmt).Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalPcs2).Content = ((ContentControl)lblTotalPcs).Content;
						((ContentControl)lblSubtotal2).Content = ((ContentControl)lblSubtotal).Content;
						((ContentControl)lblDiscount2).Content = ((ContentControl)lblDiscount).Content;
						((ContentControl)lblTax2).Content = ((ContentControl)lblTax).Content;
						((ContentControl)lblTotalAmt2).Content = ((ContentControl)lblTotalAmt).Content;
						// The button is enabled as soon as there is one line; an empty slip leaves
						// it as it was.
						btnAlterationWithService.IsEnabled = true;
					}
					// Selection and focus are adjusted only while the grid holds rows and
					// btnExpand reads "Expand +"; in any other state the grid is left as it is.
					if (((ItemCollection)dgInvoice.Items).Count > 0 && ((ContentControl)btnExpand).Content.ToString() == "Expand +")
					{
						// The grid scrolls to its last row whether or not the user has touched it.
						dgInvoice.ScrollIntoView(((ItemCollection)dgInvoice.Items).GetItemAt(((ItemCollection)dgInvoice.Items).Count - 1));
						// Until the user has touched the grid, the newest row is selected.
						if (!Page_boGridInvoiceTouched)
						{
							dgInvoice.SelectedIndex = ((ItemCollection)dgInvoice.Items).Count - 1;
						}
						// ContainerFromIndex returns null for a row that has no generated
						// container, and ?. then skips the focus move.
						if (Page_intCurrentGridIndex == ((ItemCollection)dgInvoice.Items).Count - 1 && !Page_boGridInvoiceTouched)
						{
							((DataGridRow)((ItemContainerGenerator)dgInvoice.ItemContainerGenerator).ContainerFromIndex(((ItemCollection)dgInvoice.Items).Count - 1))?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						}
						else if (Page_boGridInvoiceTouched)
						{
							// Once the user has touched the grid, their stored row index is
							// selected again instead of the last row.
							dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
							((DataGridRow)((ItemContainerGenerator)dgInvoice.ItemContainerGenerator).ContainerFromIndex(Page_intCurrentGridIndex))?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A failure ends the rebuild part-way. Lines already handled keep their new
				// values, the grid holds only the rows added so far, and the error is logged and
				// shown.
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Adds a same-day surcharge to every line and redraws the grid with it. Each line's
		/// surcharge is Subtotal times Options.SameDaySurchargeValue, rounded to cents, and goes
		/// into Upcharge, which is then taxed with the rest of the line. Unlike the amount-discount
		/// method, D, L, P and O lines are taxed here with no customer flag check.
		/// </summary>
		private void reOrganizeInVoiceSurchargePercentAndGrid()
		{
			try
			{
				int totalPieces = 0;
				decimal subtotal = default(decimal);
				decimal upcharge = default(decimal);
				decimal discount = default(decimal);
				decimal tax = default(decimal);
				decimal sameDayAmount = default(decimal);
				gridItems.Clear();
				resetTotalLabels();
				checked
				{
					foreach (SlipItem slipItem in slipItems)
					{
						GridItem gridItem = new GridItem();
						gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
						gridItem.Quantity = slipItem.Quantity.ToString();
						// The value is a plain multiplier with no 0.01 factor. Example: Subtotal
						// 12.50 and value 0.5 give 6.25, and 0.25 would add a quarter of Subtotal.
						decimal surcharge = slipItem.Subtotal * Options.SameDaySurchargeValue;
						surcharge = Math.Round(surcharge, 2);
						sameDayAmount += surcharge;
						// Upcharge is added to, not replaced, so each run stacks another surcharge
						// onto what the line already carries.
						slipItem.Upcharge += surcharge;
						if (slipItem.ItemCode.Contains('D'))
						{
							// The tax base is SubtotalButAL - Discount + Upcharge, so the
							// surcharge is taxed at the category rate. Example: 20.00 - 0 + 10.00
							// at rate 8 gives 2.40.
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('L'))
						{
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('P'))
						{
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('O'))
						{
							decimal itemTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + itemTax;
						}
						// This is a separate if, not an else, so an 'A' line that also matches
						// D/L/P/O gets both taxes added together. An 'A'-only line starts from
						// zero tax.
						if (slipItem.ItemCode.Contains('A'))
						{
							// When the code also has D, L, P or O, Discount and Upcharge were
							// already taxed above, so only SubtotalAL is taxed here. An 'A'-only
							// line carries them in this base instead. Example: code "DA",
							// SubtotalAL 5.00 and rate 10 add 0.50 to the D tax.
							decimal itemTax = (slipItem.ItemCode.IndexOfAny(new char[] { 'D', 'L', 'P', 'O' }) >= 0 ? slipItem.SubtotalAL : slipItem.SubtotalAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = ((slipItem.ItemCode.Contains('D') || slipItem.ItemCode.Contains('L') || slipItem.ItemCode.Contains('P') || slipItem.ItemCode.Contains('O')) ? slipItem.Tax : decimal.Zero) + itemTax;
							// This sum uses the combined Tax and replaces the FinalPrice set by
							// the D/L/P/O branch.
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge + slipItem.Tax;
						}
						gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
						totalPieces += slipItem.Pieces;
						subtotal += slipItem.Subtotal;
						discount += slipItem.Discount;
						upcharge += slipItem.Upcharge;
						tax += slipItem.Tax;
						// The option text is laid out by the same 35-character rule as in the
						// amount-discount method.
						if (slipItem.listSlipItemOptions != null)
						{
							int optionIndex = 0;
							string optionsText = "";
							int lineWidth = 35;
							foreach (SlipItemOption option in slipItem.listSlipItemOptions)
							{
								int currentLineCount = optionsText.Split('\n').LastOrDefault().Length / lineWidth;
								int nextLineCount = (option.Comment != "") ? (optionsText.Split('\n').LastOrDefault() + ", " + option.Quantity + " " + option.Description + "[" + option.Comment + "]").Length / lineWidth : (optionsText.Split('\n').LastOrDefault() + ", " + option.Quantity + " " + option.Description).Length / lineWidth;
								string description;
								if (option.Comment == "")
								{
									description = option.Description;
								}
								else
								{
									description = option.Description + "[" + option.Comment.Trim() + "]";
								}
								if (optionIndex == 0)
								{
									optionsText = ((option.Quantity != 0) ? (option.Quantity + " " + description) : description);
								}
								else if (nextLineCount > currentLineCount)
								{
									optionsText = ((option.Quantity != 0) ? (optionsText + Environment.NewLine + option.Quantity + " " + description) : (optionsText + Environment.NewLine + description));
								}
								else
								{
									optionsText = ((option.Quantity != 0) ? (optionsText + ", " + option.Quantity + " " + description) : (optionsText + ", " + description));
								}
								optionIndex++;
							}
							gridItem.Description += optionsText;
						}
						// lblMisc and its copy lblUpcharge2 show the running Upcharge total, which
						// includes any surcharge already on a line before this run.
						gridItems.Add(gridItem);
						((ContentControl)lblTotalPcs).Content = totalPieces;
						((ContentControl)lblSubtotal).Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblMisc).Content = upcharge.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblDiscount).Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTax).Content = tax.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalAmt).Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalPcs2).Content = ((ContentControl)lblTotalPcs).Content;
						((ContentControl)lblSubtotal2).Content = ((ContentControl)lblSubtotal).Content;
						((ContentControl)lblUpcharge2).Content = ((ContentControl)lblMisc).Content;
						((ContentControl)lblDiscount2).Content = ((ContentControl)lblDiscount).Content;
						((ContentControl)lblTax2).Content = ((ContentControl)lblTax).Content;
						((ContentControl)lblTotalAmt2).Content = ((ContentControl)lblTotalAmt).Content;
						btnAlterationWithService.IsEnabled = true;
					}
					// Page_SameDayAmount holds only the surcharge added in this run, as text,
					// while the Misc label shows all Upcharge.
					Page_SameDayAmount = sameDayAmount.ToString("0.00", CultureInfo.InvariantCulture);
					// The same selection and focus rules as in the amount-discount method.
					if (((ItemCollection)dgInvoice.Items).Count > 0 && ((ContentControl)btnExpand).Content.ToString() == "Expand +")
					{
						dgInvoice.ScrollIntoView(((ItemCollection)dgInvoice.Items).GetItemAt(((ItemCollection)dgInvoice.Items).Count - 1));
						if (!Page_boGridInvoiceTouched)
						{
							dgInvoice.SelectedIndex = ((ItemCollection)dgInvoice.Items).Count - 1;
						}
						if (Page_intCurrentGridIndex == ((ItemCollection)dgInvoice.Items).Count - 1 && !Page_boGridInvoiceTouched)
						{
							((DataGridRow)((ItemContainerGenerator)dgInvoice.ItemContainerGenerator).ContainerFromIndex(((ItemCollection)dgInvoice.Items).Count - 1))?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						}
						else if (Page_boGridInvoiceTouched)
						{
							dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
							((DataGridRow)((ItemContainerGenerator)dgInvoice.ItemContainerGenerator).ContainerFromIndex(Page_intCurrentGridIndex))?.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A failure stops the loop at the failing line; earlier lines keep their added
				// surcharge, and the error is logged and shown.
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Sets every line's discount back to zero, works out tax again and redraws the totals. The
		/// rates here are multiplied by 0.01, so TaxRate is taken as a percent.
		/// </summary>
		private void resetDiscount()
		{
			try
			{
				int totalPieces = 0;
				decimal subtotal = default(decimal);
				decimal upcharge = default(decimal);
				decimal discount = default(decimal);
				decimal tax = default(decimal);
				gridItems.Clear();
				// The discount total shown before the reset is parsed back from the label text, so
				// the label must hold a number Convert.ToDecimal accepts in the current culture.
				// The value stays in decCurrentDiscountAmt during the loop and is zeroed at the
				// end.
				decCurrentDiscountAmt = Convert.ToDecimal(((ContentControl)lblDiscount).Content.ToString());
				resetTotalLabels();
				checked
				{
					foreach (SlipItem slipItem in slipItems)
					{
						GridItem gridItem = new GridItem();
						gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
						gridItem.Quantity = slipItem.Quantity.ToString();
						// The discount is cleared for every line before the branches run. A line
						// outside the categories below that carried no discount keeps its old Tax
						// and FinalPrice.
						decimal decPreviousDiscount = slipItem.Discount;
						slipItem.Discount = decimal.Zero;
						// getServiceTax supplies the starting Tax of an alteration line. For an
						// 'A'-only line, the 'A' block below replaces it. It survives as the base
						// only when the code also has D, L, P or O but that branch's condition is
						// false.
						if (slipItem.ItemCode.Contains('A'))
							slipItem.Tax = getServiceTax(slipItem);
						// A D line is worked out again if the customer has a D discount or the
						// line had a discount before. When both are false, a "DA" line keeps the
						// getServiceTax value as its Tax.
						if (slipItem.ItemCode.Contains('D') && (customer.DiscountDC > 0 || decPreviousDiscount > 0))
						{
							// itemDiscount is always zero, so the tax base is the whole
							// SubtotalButAL; for example 20.00 at rate 8 gives 1.60.
							decimal itemDiscount = default(decimal);
							slipItem.Discount = itemDiscount;
							decimal itemTax = (slipItem.SubtotalButAL - itemDiscount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - itemDiscount) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('L') && (customer.DiscountLD > 0 || decPreviousDiscount > 0))
						{
							decimal itemDiscount = default(decimal);
							slipItem.Discount = itemDiscount;
							decimal itemTax = (slipItem.SubtotalButAL - itemDiscount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - itemDiscount) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('P') && (customer.DiscountPO > 0 || decPreviousDiscount > 0))
						{
							decimal itemDiscount = default(decimal);
							slipItem.Discount = itemDiscount;
							decimal itemTax = (slipItem.SubtotalButAL - itemDiscount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - itemDiscount) + itemTax;
						}
						else if (slipItem.ItemCode.Contains('O') && (customer.DiscountOT > 0 || decPreviousDiscount > 0))
						{
							decimal itemDiscount = default(decimal);
							slipItem.Discount = itemDiscount;
							decimal itemTax = (slipItem.SubtotalButAL - itemDiscount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							slipItem.Tax = itemTax;
							slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - itemDiscount) + itemTax;
						}
						if (slipItem.ItemCode.Contains('A'))
						{
							decimal itemDiscount = default(decimal);
							slipItem.Discount = itemDiscount;
							// The A part is always worked out again, whatever the customer's
							// discount settings.
							decimal itemTax = (slipItem.SubtotalAL - itemDiscount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
							itemTax = Math.Round(itemTax, 2);
							// Tax is added on top of the Tax the line already had. An 'A'-only
							// line starts from zero tax.
							slipItem.Tax = ((slipItem.ItemCode.Contains('D') || slipItem.ItemCode.Contains('L') || slipItem.ItemCode.Contains('P') || slipItem.ItemCode.Contains('O')) ? slipItem.Tax : decimal.Zero) + itemTax;
							// FinalPrice is SubtotalAL + SubtotalButAL plus the combined Tax;
							// Upcharge is not part of it here.
							slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + slipItem.Tax;
						}
						if (slipItem.ItemCode.Contains('A'))
						{
							// The price text follows the same rules as in the amount-discount
							// method, and a future-priced option again sets InvoiceStatusCode to
							// 2.
							if (slipItem.listSlipItemOptions != null && slipItem.listSlipItemOptions.Where((SlipItemOption slipItemOption) => slipItemOption.isFuturePrice).Count() > 0)
							{
								gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + "A: LATER".PadLeft(10);
								slip.InvoiceStatusCode = 2;
							}
							else
							{
								gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
							}
						}
						else if (slipItem.IsFuturePrice)
						{
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10);
						}
						else
						{
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
						gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
						totalPieces += slipItem.Pieces;
						subtotal += slipItem.Subtotal;
						discount += slipItem.Discount;
						upcharge += slipItem.Upcharge;
						tax += slipItem.Tax;
						// No option text is appended here, so after a reset each row shows only
						// the item description.
						gridItems.Add(gridItem);
						((ContentControl)lblTotalPcs).Content = totalPieces;
						((ContentControl)lblSubtotal).Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblDiscount).Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTax).Content = tax.ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalAmt).Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);
						((ContentControl)lblTotalPcs2).Content = ((ContentControl)lblTotalPcs).Content;
						((ContentControl)lblSubtotal2).Content = ((ContentControl)lblSubtotal).Content;
						((ContentControl)lblDiscount2).Content = ((ContentControl)lblDiscount).Content;
						((ContentControl)lblTax2).Content = ((ContentControl)lblTax).Content;
						((ContentControl)lblTotalAmt2).Content = ((ContentControl)lblTotalAmt).Content;
						btnAlterationWithService.IsEnabled = true;
					}
					// The saved pre-reset discount is zeroed at the end of the loop.
					decCurrentDiscountAmt = decimal.Zero;
				}
			}
			catch (Exception ex)
			{
				// Errors here are only shown, not written to the log file as in the other rebuild
				// methods.
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Opens the pickup screen for the same customer, passing the charge balance, the name
		/// shown in lblCustomerInfo and a two-character flag string built from lblCustomerOption.
		/// </summary>
		private void btnPickupFromDropOff_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				PickupNewVer2 pickUpNew = new PickupNewVer2(Page_customerID);
				pickUpNew.StrChargeBalance = StrChargeBalance;
				pickUpNew.CustomerName = ((ContentControl)lblCustomerInfo).Content.ToString();
				string customerInfo = "";
				// The first character is "1" when the option text contains 'D', and the second is
				// "1" when it contains 'A'. So "DA" gives "11", "A" gives "01", and neither gives
				// "00".
				customerInfo = ((!((ContentControl)lblCustomerOption).Content.ToString().Contains('D')) ? "0" : "1");
				customerInfo += (((ContentControl)lblCustomerOption).Content.ToString().Contains('A') ? "1" : "0");
				pickUpNew.StrCustomerInfo = customerInfo;
				GlobalModules.JumpToWindow(this, pickUpNew);
			}
			catch (Exception ex)
			{
				// ex.ToString shows the exception type and stack trace, not just the message.
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Puts the slip lines in three bands: ordinary lines first, then GroupID 2 lines, then any
		/// line whose description contains ENVIRONMENTAL CHARGE. Order inside each band is kept,
		/// and each line lands in exactly one band, so none is lost or doubled. Example: [charge,
		/// group 2, other] becomes [other, group 2, charge].
		/// </summary>
		private void reOrderingItemGroup()
		{
			try
			{
				List<SlipItem> orderedSlipItems = new List<SlipItem>();
				checked
				{
					foreach (SlipItem slipItem in slipItems)
					{
						// ToUpper makes the match ignore case, so "Environmental Charge" is caught
						// too.
						if (slipItem.GroupID != 2 && !slipItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
						{
							orderedSlipItems.Add(slipItem);
						}
					}
					foreach (SlipItem alterationItem in slipItems)
					{
						if (alterationItem.GroupID == 2 && !alterationItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
						{
							orderedSlipItems.Add(alterationItem);
						}
					}
					foreach (SlipItem chargeItem in slipItems)
					{
						if (chargeItem.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE"))
						{
							orderedSlipItems.Add(chargeItem);
						}
					}
					// Clear empties the old list object before slipItems is pointed at a new copy,
					// so any other reference to the old list sees it empty.
					slipItems.Clear();
					slipItems = orderedSlipItems.ToList();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("DropOff - reOrderingItemGroup : " + ex.ToString());
			}
		}

		private void btnNoDiscount_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				// Clears the category discounts and the shirt discount on the customer record. The
				// ...Amt flags tested by the amount-discount method are left as they are, and the
				// grid is not redrawn here.
				customer.DiscountDC = 0;
				customer.DiscountLD = 0;
				customer.DiscountAL = 0;
				customer.DiscountPO = 0;
				customer.DiscountOT = 0;
				customer.DiscountShirt = 0;
				customer.DiscountShirtAmt = decimal.Zero;
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off-BtnNoDiscountChecked() : " + ex.Message.ToString());
			}
		}

		private void btnLD_Checked(object sender, RoutedEventArgs e)
		{
		}
	}
}
