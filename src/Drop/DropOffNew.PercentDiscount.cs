/*
 * Rebuilds the drop-off invoice display from the slip items. Each item's discount and tax are
 * recalculated and a grid row is built from it, with a description, a wrapped option list, price
 * text and a group code. The summary totals go into two matching sets of labels. When there is a
 * prepayment, the discount and total labels are then adjusted by the unused part of the prepaid
 * discount. Finally the invoice grid is scrolled, and a row is selected and focused. The two
 * methods differ only in how each item's discount and tax are worked out: one calls
 * calculateDiscount_TaxForSlipItem, the other computes them inline per item-code letter.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.Report;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;

namespace MainModule.Drop
{
	/// <summary>
	/// Interaction logic for DropOffNew.xaml
	/// </summary>
	public partial class DropOffNew : UserControl
	{
		#region #. Opening Drop Off.		
		/// <summary>
		/// Recomputes every slip item and repaints gridItems and the total labels. Exceptions are
		/// caught, logged and shown in a message box, so a failure part way through can leave the
		/// grid and labels partly rebuilt.
		/// </summary>
		private void reOrganizeInVoiceDiscountPercentAndGrid()
		{
			try
			{
				int intPCs = 0;
				decimal decSubTotal = 0;
				decimal decDiscount = 0;
				decimal decFinalPrice = 0;
				decimal decUpcharge = 0;
				decimal decTax = 0;

				gridItems.Clear();
				// This must run before resetTotalLabels. At this point the label still shows the
				// previous pass's total discount, which is kept to decide later whether the
				// prepaid adjustment applies. It is parsed with the invariant culture because the
				// labels are written with the invariant "0.00" format.
				decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString(), CultureInfo.InvariantCulture);
				// The items' own discounts before this pass, without any prepaid adjustment the
				// label may carry from an earlier pass.
				decimal decPreviousItemDiscountAmt = slipItems.Sum(slipItem => slipItem.Discount);
				resetTotalLabels();

				foreach (SlipItem slipItem in slipItems)
				{
					GridItem gridItem = new GridItem();
					gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
					gridItem.Quantity = slipItem.Quantity.ToString();

					//Tax, Discount
					slipItem.Discount = Decimal.Zero;
					// The discount is cleared before the call, so a value from an earlier pass is
					// not carried into this one.
					calculateDiscount_TaxForSlipItem(slipItem, 10000);
					
					//Price
					if (slipItem.ItemCode.Contains('A'))
					{
						// Items whose code contains 'A' show two right-aligned lines of 10
						// characters: SubtotalButAL, then SubtotalAL. If any option is marked
						// isFuturePrice, the second line reads "A: LATER" instead, and the slip's
						// InvoiceStatusCode is set to 2.
						if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
						{
							gridItem.Price =
								("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
								("A: LATER").PadLeft(10);

							slip.InvoiceStatusCode = 2;
						}
						else
						{
							gridItem.Price =
							("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
							("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
					}
					else if (slipItem.IsFuturePrice)
					{
						// Other items flagged IsFuturePrice show Subtotal with a "A: LATER" line
						// under it. Items with neither case show Subtotal alone.
						gridItem.Price =
						("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine +
						("A: LATER").PadLeft(10);
					}
					else
					{
						gridItem.Price =
						("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					}

					gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
										
					//invoice total summary calculation
					intPCs += slipItem.Pieces;
					// The running sums use the values on the slip item after this pass's discount
					// and tax step.
					decSubTotal += slipItem.Subtotal;
					decDiscount += slipItem.Discount;
					decFinalPrice += slipItem.FinalPrice;
					decUpcharge += slipItem.Upcharge;
					decTax += slipItem.Tax;

					// Add options
					if (slipItem.listSlipItemOptions != null)
					{
						// The options are joined into text that wraps at 35 characters. Each
						// option is appended after ", " unless appending it would push the last
						// line across a multiple of 35 characters, in which case it starts a new
						// line.
						int i = 0;
						string strOptions = "";
						int intColWidth = 35;

						foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
						{
							int currentRowLen;
							int preRowLen;

							// For the first option strOptions is empty, so the split yields one
							// empty string and lastRowStr is "" rather than null.
							string lastRowStr = strOptions.Split('\n').LastOrDefault();
							preRowLen = lastRowStr.Length / intColWidth;
							// The measured text always includes the quantity and the untrimmed
							// comment, even when the text actually appended leaves the quantity
							// out. Example: a last line of 30 characters plus ", 1 Starch" gives
							// 40, and 40/35 = 1 is greater than 30/35 = 0, so the option wraps.
							if (slipItemOption.Comment == "")
							{
								currentRowLen = (lastRowStr + ", " + slipItemOption.Quantity.ToString()
								  + " " + slipItemOption.Description).Length / intColWidth;

							}
							else
							{
								currentRowLen = (lastRowStr + ", " + slipItemOption.Quantity.ToString()
								  + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / intColWidth;
							}

							string optStr;
							// A non-empty comment is trimmed and shown in brackets after the
							// description.
							if (slipItemOption.Comment == "")
							{
								optStr = slipItemOption.Description;
							}
							else
							{
								optStr = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
							}

							// The first option gets no leading separator. A quantity of 0 is left
							// out of the text.
							if (i == 0)
							{
								if (slipItemOption.Quantity != 0)
								{
									strOptions = slipItemOption.Quantity.ToString() + " " + optStr;
								}
								else
								{
									strOptions = optStr;
								}
							}
							else
							{
								// The comparison uses integer division by 35, so it only detects
								// crossing a width boundary, not the exact line length.
								if (currentRowLen > preRowLen)
								{
									if (slipItemOption.Quantity != 0)
									{
										strOptions = strOptions + Environment.NewLine
									   + slipItemOption.Quantity.ToString() + " " + optStr;
									}
									else
									{
										strOptions = strOptions + Environment.NewLine + optStr;
									}
								}
								else
								{
									if (slipItemOption.Quantity != 0)
									{
										strOptions = strOptions + ", "
										+ slipItemOption.Quantity.ToString() + " " + optStr;
									}
									else
									{
										strOptions = strOptions + ", " + optStr;
									}
								}
							}
							i++;
						}
						// The option text follows the newline already added after ItemDescription.
						gridItem.Description = gridItem.Description + strOptions;
					}

					gridItems.Add(gridItem);

					// The labels are rewritten on every iteration, so their final values come from
					// the last item. With no slip items they keep whatever resetTotalLabels left.
					// Example: subtotal 40.00, upcharge 5.00, discount 4.00 and tax 3.28 show as
					// $44.28.
					lblTotalPcs.Content = intPCs;
					lblSubtotal.Content = decSubTotal.ToString("0.00", CultureInfo.InvariantCulture);
					lblMisc.Content = decUpcharge.ToString("0.00", CultureInfo.InvariantCulture);
					lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
					lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
					lblTotalAmt.Content = "$" + (decSubTotal + decUpcharge - decDiscount + decTax).ToString("0.00", CultureInfo.InvariantCulture);

					// The second set of labels mirrors the first, so any change to the first set
					// has to be copied here as well.
					lblTotalPcs2.Content = lblTotalPcs.Content;
					lblSubtotal2.Content = lblSubtotal.Content;
					lblUpcharge2.Content = lblMisc.Content;
					lblDiscount2.Content = lblDiscount.Content;
					lblTax2.Content = lblTax.Content;
					lblTotalAmt2.Content = lblTotalAmt.Content;

					btnAlterationWithService.IsEnabled = true;
				}

				// With a prepayment, the discount shown adds the part of the prepaid discount not
				// already covered by the items' discounts before this pass. Example: prepaid
				// discount 10.00, previous item discounts 4.00, so 6.00 is added to the item
				// discounts and subtracted from the total. Nothing is adjusted when the previous
				// label was 0.
				if (Page_PrepaidAmount > 0)
				{
					// If the previous item discounts were larger than the prepaid discount, this
					// value is negative and lowers the discount shown.
					decimal decDiscoutLeftAmt = Page_PrepaidDiscountAmt - decPreviousItemDiscountAmt;

					if (decCurrentDiscountAmt > 0)
					{
						lblDiscount.Content = (decDiscount + decDiscoutLeftAmt).ToString("0.00", CultureInfo.InvariantCulture);
						lblDiscount2.Content = lblDiscount.Content;

						lblTotalAmt.Content = "$" + (decSubTotal + decUpcharge - decDiscount - decDiscoutLeftAmt + decTax).ToString("0.00", CultureInfo.InvariantCulture);
						lblTotalAmt2.Content = lblTotalAmt.Content;
					}
				}

				// Scrolling and selection happen only when the grid has rows and btnExpand
				// currently reads "Expand +". The view is first scrolled to the last row.
				if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
				{
					dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

					// If the user has not touched the grid, the newest row is selected.
					if (!Page_boGridInvoiceTouched)
					{
						dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
					}

					if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !Page_boGridInvoiceTouched)
					{
						// ContainerFromIndex returns null when the row has no generated container,
						// so focus is moved only when a row object exists.
						DataGridRow dataGridRow = dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1) as DataGridRow;
						if (dataGridRow != null) dataGridRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					else if (Page_boGridInvoiceTouched == true)
					{
						// When the grid has been touched, the row the user was on is selected and
						// focused again instead of the last row.
						dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
						var dataGridRow = dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex) as DataGridRow;
						if (dataGridRow != null) dataGridRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
			}
			catch (Exception ex)
			{
				// The message goes both to the log file and to a dialog box.
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Follows the same steps as reOrganizeInVoiceDiscountPercentAndGrid, but computes each
		/// item's discount, tax and FinalPrice inline. Page-level percentage rates are chosen by
		/// the letters in ItemCode, and tax rates come from itemCategories.
		/// </summary>
		private void reOrganizeInVoiceDiscountPercentAndGrid_OLD()
		{
			try
			{
				int intPCs = 0;
				decimal decSubTotal = 0;
				decimal decDiscount = 0;
				decimal decFinalPrice = 0;
				decimal decUpcharge = 0;
				decimal decTax = 0;

				gridItems.Clear();
				// Unlike the method above, this parse uses the current culture.
				decCurrentDiscountAmt = Convert.ToDecimal(lblDiscount.Content.ToString());
				// The items' own discounts before this pass, without any prepaid adjustment the
				// label may carry from an earlier pass.
				decimal decPreviousItemDiscountAmt = slipItems.Sum(slipItem => slipItem.Discount);
				resetTotalLabels();

				foreach (SlipItem slipItem in slipItems)
				{
					GridItem gridItem = new GridItem();
					gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
					gridItem.Quantity = slipItem.Quantity.ToString();

					//Tax, Discount
					slipItem.Discount = Decimal.Zero;
					// Only the first matching letter among D, L, P and O applies, and only when
					// its page rate is above zero. Each letter uses its own tax category: indexes
					// 0, 1, 3 and 4.
					if (slipItem.ItemCode.Contains('D') && Page_DiscountDC > 0)
					{
						Decimal decDiscount2 = slipItem.SubtotalButAL * Page_DiscountDC * 0.01M;
						// Strings.FormatNumber rounds the value to two decimals as text using
						// regional settings, and Convert.ToDecimal parses that text back with the
						// current culture.
						decDiscount2 = Convert.ToDecimal(Strings.FormatNumber(decDiscount2, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));
						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						slipItem.Discount = decDiscount2;

						// Tax is taken on the discounted SubtotalButAL. The rate is multiplied by
						// 0.01 in floating point and then converted to decimal. Example: 25.00 at
						// 15% gives a discount of 3.75, and a tax rate of 8 gives (25.00 - 3.75) ×
						// 0.08 = 1.70.
						Decimal decTaxLocal = (slipItem.SubtotalButAL - decDiscount2) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
						decTaxLocal = Math.Round(decTaxLocal, 2);

						slipItem.Tax = decTaxLocal;
						// FinalPrice is SubtotalAL plus the discounted SubtotalButAL plus tax. In
						// the example above, with SubtotalAL of 0, that is 21.25 + 1.70 = 22.95.
						slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - decDiscount2) + decTaxLocal;
					}
					else if (slipItem.ItemCode.Contains('L') && Page_DiscountLD > 0)
					{
						Decimal decDiscount2 = slipItem.SubtotalButAL * Page_DiscountLD * 0.01M;
						decDiscount2 = Convert.ToDecimal(Strings.FormatNumber(decDiscount2, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));
						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						slipItem.Discount = decDiscount2;

						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						Decimal decTaxLocal = (slipItem.SubtotalButAL - decDiscount2) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
						decTaxLocal = Math.Round(decTaxLocal, 2);

						slipItem.Tax = decTaxLocal;
						slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - decDiscount2) + decTaxLocal;
					}
					else if (slipItem.ItemCode.Contains('P') && Page_DiscountPO > 0)
					{
						Decimal decDiscount2 = slipItem.SubtotalButAL * Page_DiscountPO * 0.01M;
						decDiscount2 = Convert.ToDecimal(Strings.FormatNumber(decDiscount2, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));
						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						slipItem.Discount = decDiscount2;

						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						Decimal decTaxLocal = (slipItem.SubtotalButAL - decDiscount2) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
						decTaxLocal = Math.Round(decTaxLocal, 2);

						slipItem.Tax = decTaxLocal;
						slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - decDiscount2) + decTaxLocal;
					}
					else if (slipItem.ItemCode.Contains('O') && Page_DiscountOT > 0)
					{
						Decimal decDiscount2 = slipItem.SubtotalButAL * Page_DiscountOT * (0.01M);
						decDiscount2 = Convert.ToDecimal(Strings.FormatNumber(decDiscount2, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));
						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						slipItem.Discount = decDiscount2;

						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						Decimal decTaxLocal = (slipItem.SubtotalButAL - decDiscount2) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
						decTaxLocal = Math.Round(decTaxLocal, 2);

						slipItem.Tax = decTaxLocal;
						slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - decDiscount2) + decTaxLocal;
					}

					// The 'A' part is handled in addition to any letter branch above. Its discount
					// on SubtotalAL at Page_DiscountAL is added to the item's Discount, and its
					// tax at itemCategories[2] is added to the item's Tax. This runs even when the
					// rate is 0, in which case the added discount is 0 but tax is still charged on
					// SubtotalAL.
					if (slipItem.ItemCode.Contains('A'))
					{
						Decimal decDiscount2 = slipItem.SubtotalAL * Page_DiscountAL * 0.01M;
						decDiscount2 = Convert.ToDecimal(Strings.FormatNumber(decDiscount2, 2, TriState.UseDefault, TriState.UseDefault, TriState.UseDefault));
						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						slipItem.Discount = slipItem.Discount + decDiscount2;

						if (Common.Options.Rounding == 1) decDiscount2 = treatRounding(decDiscount2);

						Decimal decTaxLocal = (slipItem.SubtotalAL - decDiscount2) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
						decTaxLocal = Math.Round(decTaxLocal, 2);

						slipItem.Tax = slipItem.Tax + decTaxLocal;
						// FinalPrice is rebuilt from the combined totals, replacing any value set
						// by a letter branch above.
						slipItem.FinalPrice = slipItem.SubtotalAL + slipItem.SubtotalButAL - slipItem.Discount + slipItem.Tax;
					}

					//Price
					if (slipItem.ItemCode.Contains('A'))
					{
						// The same price display rules as in the method above apply here.
						if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice).Count() > 0)
						{
							gridItem.Price =
								("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
								("A: LATER").PadLeft(10);

							slip.InvoiceStatusCode = 2;
						}
						else
						{
							gridItem.Price =
							("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" +
							("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
					}
					else if (slipItem.IsFuturePrice)
					{
						gridItem.Price =
						("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + System.Environment.NewLine +
						("A: LATER").PadLeft(10);
					}
					else
					{
						gridItem.Price =
						("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					}

					gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);

					//invoice total summary calculation
					intPCs += slipItem.Pieces;
					decSubTotal += slipItem.Subtotal;
					decDiscount += slipItem.Discount;
					decFinalPrice += slipItem.FinalPrice;
					decUpcharge += slipItem.Upcharge;
					decTax += slipItem.Tax;

					// Add options
					if (slipItem.listSlipItemOptions != null)
					{
						// The options wrap at 35 characters exactly as in the method above.
						int i = 0;
						string strOptions = "";
						int intColWidth = 35;

						foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
						{
							int currentRowLen;
							int preRowLen;

							string lastRowStr = strOptions.Split('\n').LastOrDefault();
							preRowLen = lastRowStr.Length / intColWidth;
							if (slipItemOption.Comment == "")
							{
								currentRowLen = (lastRowStr + ", " + slipItemOption.Quantity.ToString()
								  + " " + slipItemOption.Description).Length / intColWidth;

							}
							else
							{
								currentRowLen = (lastRowStr + ", " + slipItemOption.Quantity.ToString()
								  + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / intColWidth;
							}

							string optStr;
							if (slipItemOption.Comment == "")
							{
								optStr = slipItemOption.Description;
							}
							else
							{
								optStr = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
							}

							if (i == 0)
							{
								if (slipItemOption.Quantity != 0)
								{
									strOptions = slipItemOption.Quantity.ToString() + " " + optStr;
								}
								else
								{
									strOptions = optStr;
								}
							}
							else
							{
								if (currentRowLen > preRowLen)
								{
									if (slipItemOption.Quantity != 0)
									{
										strOptions = strOptions + Environment.NewLine
									   + slipItemOption.Quantity.ToString() + " " + optStr;
									}
									else
									{
										strOptions = strOptions + Environment.NewLine + optStr;
									}
								}
								else
								{
									if (slipItemOption.Quantity != 0)
									{
										strOptions = strOptions + ", "
										+ slipItemOption.Quantity.ToString() + " " + optStr;
									}
									else
									{
										strOptions = strOptions + ", " + optStr;
									}
								}
							}
							i++;
						}
						gridItem.Description = gridItem.Description + strOptions;
					}

					gridItems.Add(gridItem);

					lblTotalPcs.Content = intPCs;
					lblSubtotal.Content = decSubTotal.ToString("0.00", CultureInfo.InvariantCulture);
					lblMisc.Content = decUpcharge.ToString("0.00", CultureInfo.InvariantCulture);
					lblDiscount.Content = decDiscount.ToString("0.00", CultureInfo.InvariantCulture);
					lblTax.Content = decTax.ToString("0.00", CultureInfo.InvariantCulture);
					lblTotalAmt.Content = "$" + (decSubTotal + decUpcharge - decDiscount + decTax).ToString("0.00", CultureInfo.InvariantCulture);

					lblTotalPcs2.Content = lblTotalPcs.Content;
					lblSubtotal2.Content = lblSubtotal.Content;
					lblUpcharge2.Content = lblMisc.Content;
					lblDiscount2.Content = lblDiscount.Content;
					lblTax2.Content = lblTax.Content;
					lblTotalAmt2.Content = lblTotalAmt.Content;

					btnAlterationWithService.IsEnabled = true;
				}

				// The same prepaid adjustment is applied, based on the label value and item
				// discounts captured before the loop.
				if (Page_PrepaidAmount > 0)
				{
					decimal decDiscoutLeftAmt = Page_PrepaidDiscountAmt - decPreviousItemDiscountAmt;

					if (decCurrentDiscountAmt > 0)
					{
						lblDiscount.Content = (decDiscount + decDiscoutLeftAmt).ToString("0.00", CultureInfo.InvariantCulture);
						lblDiscount2.Content = lblDiscount.Content;

						lblTotalAmt.Content = "$" + (decSubTotal + decUpcharge - decDiscount - decDiscoutLeftAmt + decTax).ToString("0.00", CultureInfo.InvariantCulture);
						lblTotalAmt2.Content = lblTotalAmt.Content;
					}
				}

				// The grid is scrolled and focused under the same conditions as in the method
				// above.
				if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
				{
					dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

					if (!Page_boGridInvoiceTouched)
					{
						dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;
					}

					if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !Page_boGridInvoiceTouched)
					{
						DataGridRow dataGridRow = dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1) as DataGridRow;
						if (dataGridRow != null) dataGridRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					else if (Page_boGridInvoiceTouched == true)
					{
						dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
						var dataGridRow = dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex) as DataGridRow;
						if (dataGridRow != null) dataGridRow.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}

		#endregion		
	}
}
