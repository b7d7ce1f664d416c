/*
 * Spreads an invoice discount amount across the slip items, adds a same-day surcharge, and works
 * out each item's tax and final price again, rebuilding the invoice grid rows and the totals
 * labels each time. The two rebuild methods walk slipItems in order and fill gridItems with one
 * row per item. Both take tax rates from itemCategories by position: 0 for D, 1 for L, 2 for A, 3
 * for P and 4 for O. The discount path calls resetZeroDiscountInSlipItems first so that an earlier
 * discount is never counted twice. checkSurcharge works out the surcharge total and keeps it as a
 * single "Sameday Surcharge" line at the front of slipItems.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
namespace MainModule.Drop {
	/// <summary>
	/// Logique d'interaction pour DropOffNew.xaml
	/// </summary>
	public partial class DropOffNew : UserControl {
		#region "Tax Discount Reorganized Version 2015 March"
		/// <summary>
		/// Hands the amount in parTotalAmt out to the slip items in list order, in categories whose
		/// Page_Discount flag is 1, until it is used up. It then computes each item's tax and
		/// FinalPrice, adds a grid row with option text, and updates the totals labels. Any amount
		/// still left after the last item is not used further here.
		/// </summary>
		private void reOrganizeInVoiceDiscountAmountAndGrid(int parTotal, decimal parTotalAmt) // #.##
		{
			try
			{
				decimal discountValue = 0;
				int totalPcs = 0;
				decimal subtotal = 0; decimal discount = 0; decimal upcharge = 0; decimal finalPrice = 0; decimal tax = 0;

				// Clears each item's Discount and Tax and sets FinalPrice back to Subtotal +
				// Upcharge - Payment. The comparison below then tests that pre-tax value, not a
				// value left over from an earlier run.
				resetZeroDiscountInSlipItems();
				discountValue = parTotalAmt; // #.##
				gridItems.Clear();
				resetTotalLabels();
				foreach (SlipItem slipItem in slipItems)
				{
					GridItem gridItem = new GridItem();
					gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
					gridItem.Quantity = slipItem.Quantity.ToString();

					// Once discountValue has reached 0, every later item passes this test and
					// takes a branch below with a 0 discount, so it is still taxed and priced.
					// Example: 10.00 left and an item whose reset FinalPrice is 25.00 puts the
					// whole 10.00 on that item.
					if (slipItem.FinalPrice >= discountValue)
					{
						// The letters are checked in the order D, L, P, O, A, so an item whose
						// code holds several of them is handled by the first one found. If that
						// category's flag is off, the item gets no discount and the whole
						// remainder moves on to the next item.
						if (slipItem.ItemCode.Contains('D') && Page_DiscountDCAmt == 1)
						{
							slipItem.Discount = discountValue;
							// Tax below is worked on the discounted amount, SubtotalButAL less
							// this item's Discount.
							discountValue = 0;
							// TaxRate is a percent and is multiplied by 0.01, as in the
							// surcharge method.
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('L') && Page_DiscountLDAmt == 1)
						{
							slipItem.Discount = discountValue;
							discountValue = 0;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('P') && Page_DiscountPOAmt == 1)
						{
							slipItem.Discount = discountValue;
							discountValue = 0;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('O') && Page_DiscountOTAmt == 1)
						{
							slipItem.Discount = discountValue;
							discountValue = 0;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('A') && Page_DiscountALAmt == 1)
						{
							slipItem.Discount = discountValue;
							discountValue = 0;
							// An A item is discounted and taxed on its alteration part,
							// SubtotalAL, at the rate in itemCategories[2].
							decimal tempTax = (slipItem.SubtotalAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
					}
					else
					{
						// When what is left is more than the item's FinalPrice, the item is
						// discounted by its whole non-alteration part, at most what is left, and the rest moves on.
						// Example: 30.00 left and a D item with SubtotalButAL 20.00 gives a 20.00
						// discount and 10.00 left for later items.
						if (slipItem.ItemCode.Contains('D') && Page_DiscountDCAmt == 1)
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, discountValue);
							discountValue = discountValue - slipItem.Discount;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('L') && Page_DiscountLDAmt == 1)
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, discountValue);
							discountValue = discountValue - slipItem.Discount;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('P') && Page_DiscountPOAmt == 1)
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, discountValue);
							discountValue = discountValue - slipItem.Discount;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('O') && Page_DiscountOTAmt == 1)
						{
							slipItem.Discount = Math.Min(slipItem.SubtotalButAL, discountValue);
							discountValue = discountValue - slipItem.Discount;
							decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount) + tempTax);
						}
						else if (slipItem.ItemCode.Contains('A') && Page_DiscountALAmt == 1)
						{
							// For A items the cap is SubtotalAL, not SubtotalButAL, so at most the
							// alteration amount is taken from what is left.
							slipItem.Discount = Math.Min(slipItem.SubtotalAL, discountValue);
							discountValue = discountValue - slipItem.Discount;
							decimal tempTax = (slipItem.SubtotalAL - slipItem.Discount) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
							tempTax = Math.Round(tempTax, 2);
							slipItem.Tax = tempTax;
							slipItem.FinalPrice = slipItem.SubtotalButAL + (slipItem.SubtotalAL - slipItem.Discount) + tempTax;
						}
					}
					// An item no branch above took, e.g. one whose category's discount flag is off, is
					// still taxed on its full amount at the same category rates (D 0, L 1, A 2, P 3, O 4).
					if (slipItem.Discount == 0 && slipItem.Tax == 0)
					{
						// "DLPO".FirstOrDefault gives '\0' when the code holds none of these
						// letters, for example the "S" surcharge line, and then no service tax is
						// added. Example "PA": P is found and "DLAPO".IndexOf gives 3, so
						// SubtotalButAL is taxed at that rate and A then adds SubtotalAL at rate
						// 2. FinalPrice here still holds the reset value, and the tax is added on
						// top of it.
						char serviceCode = "DLPO".FirstOrDefault(code => slipItem.ItemCode.Contains(code));
						if (serviceCode != '\0')
							slipItem.Tax = Math.Round(slipItem.SubtotalButAL * Convert.ToDecimal(itemCategories["DLAPO".IndexOf(serviceCode)].TaxRate * 0.01), 2);
						if (slipItem.ItemCode.Contains('A'))
							slipItem.Tax += Math.Round(slipItem.SubtotalAL * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01), 2);
						slipItem.FinalPrice += slipItem.Tax;
					}
					if (slipItem.ItemCode.Contains('A'))
					{
						// For an A item, any option marked isFuturePrice shows the alteration as
						// "A: LATER" and sets the slip's InvoiceStatusCode to 2. Otherwise both
						// amounts are shown.
						if (slipItem.listSlipItemOptions.Where(slipItemOption => slipItemOption.isFuturePrice == true).Count() > 0)
						{
							// Each price line is padded on the left to 10 characters so that the
							// amounts line up in the grid column.
							gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + "A: LATER".PadLeft(10);
							this.slip.InvoiceStatusCode = 2;
						}
						else
						{
							gridItem.Price = ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + "\n" + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
					}
					else
					{
						// Items that are not A use the item's own IsFuturePrice flag instead of
						// the option flags.
						if (slipItem.IsFuturePrice)
						{
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine + "A: LATER".PadLeft(10);
						}
						else
						{
							gridItem.Price = ("$" + slipItem.Subtotal.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
						}
					}

					// Running totals across the items so far. Upcharge is added into the total
					// amount but has no label of its own in this method.
					gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
					totalPcs = totalPcs + slipItem.Pieces;
					subtotal = subtotal + slipItem.Subtotal;
					discount = discount + slipItem.Discount;
					finalPrice = finalPrice + slipItem.FinalPrice;
					upcharge = upcharge + slipItem.Upcharge;
					tax = tax + slipItem.Tax;

					if (slipItem.listSlipItemOptions != null)
					{
						int totalComments = 0;
						string popUpComment = "";
						// Option texts are joined with ", " and wrap when an append would cross a
						// 35-column boundary. existingLength and totalLength count whole 35-column
						// blocks before and after the append. Example: a 30-character last line
						// plus ", 1 Starch" is 40 characters, 40/35 = 1 > 30/35 = 0, so the option
						// starts a new line. The measure always counts the quantity and the
						// untrimmed comment, even when the quantity is 0 and is not shown.
						int maxCol = 35; // MAX columns in a row
						foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
						{
							int existingLength = 0; int totalLength = 0;
							// Only the last line is measured. Splitting on '\n' also works for
							// Environment.NewLine, because any '\r' stays at the end of the
							// earlier piece.
							string lastLine = popUpComment.Split('\n').LastOrDefault();
							existingLength = lastLine.Length / maxCol;
							if (slipItemOption.Comment == "")
							{
								totalLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / maxCol);
							}
							else
							{
								totalLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / maxCol);
							}

							string tempValue = "";
							if (slipItemOption.Comment == "")
							{
								tempValue = slipItemOption.Description;
							}
							else
							{
								tempValue = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
							}

							// The first option starts the text with no separator. Later options go
							// through the wrap test above.
							if (totalComments == 0)
							{
								// A quantity of 0 is left out of the shown text.
								if (slipItemOption.Quantity != 0)
								{
									popUpComment = slipItemOption.Quantity.ToString() + " " + tempValue;
								}
								else {
									popUpComment = tempValue;
								}
							}
							else
							{
								if (totalLength > existingLength)
								{
									if (slipItemOption.Quantity != 0)
									{
										popUpComment = popUpComment + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + tempValue;
									}
									else {
										popUpComment = popUpComment + Environment.NewLine + tempValue;
									}
								}
								else
								{
									if (slipItemOption.Quantity != 0)
									{
										popUpComment = popUpComment + ", " + slipItemOption.Quantity.ToString() + " " + tempValue;
									}
									else {
										popUpComment = popUpComment + ", " + tempValue;
									}
								}
							}
							totalComments += 1;
						}

						// The option text goes under the item description, after the newline added
						// when the row was created.
						gridItem.Description = gridItem.Description + popUpComment;
					}

					gridItems.Add(gridItem);

					// The labels are rewritten on every pass, so after the loop they hold the
					// totals of all items. The total is subtotal + upcharge - discount + tax.
					// Example: 50.00 + 0 - 10.00 + 3.20 shows "$43.20".
					lblTotalPcs.Content = totalPcs;
					lblSubtotal.Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
					lblDiscount.Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
					lblTax.Content = tax.ToString("0.00", CultureInfo.InvariantCulture);
					lblTotalAmt.Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);

					// The labels ending in 2 mirror the main labels so that both sets show the
					// same figures.
					lblTotalPcs2.Content = lblTotalPcs.Content;
					lblSubtotal2.Content = lblSubtotal.Content;
					lblDiscount2.Content = lblDiscount.Content;
					lblTax2.Content = lblTax.Content;
					lblTotalAmt2.Content = lblTotalAmt.Content;

					btnAlterationWithService.IsEnabled = true;
				}
				// The grid is only scrolled and refocused while the expand button reads "Expand
				// +".
				if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
				{
					dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

					// If the user has not touched the grid, the last row is selected. If they
					// have, their row at Page_intCurrentGridIndex is restored instead.
					if (!Page_boGridInvoiceTouched)
						dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;

					if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !Page_boGridInvoiceTouched)
					{
						// ContainerFromIndex returns null when WPF has not built that row's
						// container yet, so focus is moved only when a row object exists.
						DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
						if (row != null)
							row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					else if (Page_boGridInvoiceTouched)
					{
						dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
						DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
						if (row != null)
							row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
			}
			catch (Exception ex)
			{
				// Any error is written to the log file and shown to the user, and the method stops
				// where it was. Items already changed keep their new values.
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountAmountAndGrid() : " + ex.Message.ToString());
			}
		}
		/// <summary>
		/// Adds the same-day surcharge to every item's Upcharge, then works out tax and FinalPrice
		/// again. Option 1 is a percent of Subtotal; option 2 is value times
		/// quantity.
		/// </summary>
		private void reOrganizeInVoiceSurchargePercentAndGrid()
		{
			// Each call adds the surcharge to Upcharge again, and nothing here takes off a
			// surcharge from an earlier call. Items whose code holds none of D, L, P, O or A keep
			// their Tax and FinalPrice as they were, though their Upcharge still grows.
			try
			{
				int totalPcs = 0;
				decimal subtotal = 0, finalPrice = 0; decimal upcharge = 0, discount = 0, tax = 0;
				decimal sameDayAmount = 0;
				gridItems.Clear();
				resetTotalLabels();
				foreach (SlipItem slipItem in slipItems)
				{
					GridItem gridItem = new GridItem();
					gridItem.Description = slipItem.ItemDescription + Environment.NewLine;
					gridItem.Quantity = slipItem.Quantity.ToString();

					decimal sameDaySurcharge = 0;
					// Example for option 1: a Subtotal of 40.00 with a value of 10 gives 4.00. For
					// option 2, a value of 1.50 with a quantity of 3 gives 4.50. Any other option
					// gives 0.
					if (Options.SameDayOption == 1)
					{
						sameDaySurcharge = (slipItem.Subtotal) * (Options.SameDaySurchargeValue * 0.01m);
					}
					else if (Options.SameDayOption == 2)
					{
						sameDaySurcharge = Options.SameDaySurchargeValue * slipItem.Quantity;
					}
					// Math.Round with no mode rounds a midpoint to even, so 0.125 becomes 0.12
					// here, while checkSurcharge rounds it away from zero to 0.13.
					sameDaySurcharge = Math.Round(sameDaySurcharge, 2);
					sameDayAmount = sameDayAmount + sameDaySurcharge;
					slipItem.Upcharge = slipItem.Upcharge + sameDaySurcharge;

					if (slipItem.ItemCode.Contains('D'))
					{
						// The upcharge is taxed together with the discounted non-alteration part.
						// Example: SubtotalButAL 40.00, Discount 0, Upcharge 4.00 at 8 percent
						// gives tax 3.52 and FinalPrice SubtotalAL + 44.00 + 3.52.
						decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[0].TaxRate * 0.01);
						tempTax = Math.Round(tempTax, 2);
						slipItem.Tax = tempTax;
						slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + tempTax);
					}
					else if (slipItem.ItemCode.Contains('L'))
					{
						decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[1].TaxRate * 0.01);
						tempTax = Math.Round(tempTax, 2);
						slipItem.Tax = tempTax;
						slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + tempTax);
					}
					else if (slipItem.ItemCode.Contains('P'))
					{
						decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[3].TaxRate * 0.01);
						tempTax = Math.Round(tempTax, 2);
						slipItem.Tax = tempTax;
						slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + tempTax);
					}
					else if (slipItem.ItemCode.Contains('O'))
					{
						decimal tempTax = (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[4].TaxRate * 0.01);
						tempTax = Math.Round(tempTax, 2);
						slipItem.Tax = tempTax;
						slipItem.FinalPrice = (slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + tempTax);
					}

					if (slipItem.ItemCode.Contains('A'))
					{
						// When the code also holds D, L, P or O, those branches have already
						// counted the discount and upcharge, so only SubtotalAL is taxed at rate
						// 2. A code holding only A takes them into its own base instead.
						decimal tempTax = (slipItem.ItemCode.IndexOfAny(new char[] { 'D', 'L', 'P', 'O' }) >= 0 ? slipItem.SubtotalAL : slipItem.SubtotalAL - slipItem.Discount + slipItem.Upcharge) * Convert.ToDecimal(itemCategories[2].TaxRate * 0.01);
						tempTax = Math.Round(tempTax, 2);
						// This tax is added to the Tax already on the item, and FinalPrice is then
						// rebuilt from the combined Tax.
						slipItem.Tax = slipItem.Tax + tempTax;
						slipItem.FinalPrice = slipItem.SubtotalAL + (slipItem.SubtotalButAL - slipItem.Discount + slipItem.Upcharge) + slipItem.Tax;
					}

					gridItem.Kinds = getCurrentGroupCode(slipItem.GroupID);
					totalPcs = totalPcs + slipItem.Pieces;
					subtotal = subtotal + slipItem.Subtotal;
					discount = discount + slipItem.Discount;
					finalPrice = finalPrice + slipItem.FinalPrice;
					upcharge = upcharge + slipItem.Upcharge;
					tax = tax + slipItem.Tax;

					if (slipItem.listSlipItemOptions != null)
					{
						int totalComments = 0;
						string popUpComment = "";
						int maxCol = 35; // MAX columns in a row
						foreach (SlipItemOption slipItemOption in slipItem.listSlipItemOptions)
						{
							int existingLength = 0; int totalLength = 0;
							string lastLine = popUpComment.Split('\n').LastOrDefault();
							existingLength = lastLine.Length / maxCol;
							if (slipItemOption.Comment == "")
							{
								totalLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description).Length / maxCol);
							}
							else
							{
								totalLength = ((lastLine + ", " + slipItemOption.Quantity.ToString() + " " + slipItemOption.Description + "[" + slipItemOption.Comment + "]").Length / maxCol);
							}

							string tempValue = "";
							if (slipItemOption.Comment == "")
							{
								tempValue = slipItemOption.Description;
							}
							else
							{
								tempValue = slipItemOption.Description + "[" + slipItemOption.Comment.Trim() + "]";
							}

							if (totalComments == 0)
							{
								if (slipItemOption.Quantity != 0)
								{
									popUpComment = slipItemOption.Quantity.ToString() + " " + tempValue;
								}
								else {
									popUpComment = tempValue;
								}
							}
							else
							{
								if (totalLength > existingLength)
								{
									if (slipItemOption.Quantity != 0)
									{
										popUpComment = popUpComment + Environment.NewLine + slipItemOption.Quantity.ToString() + " " + tempValue;
									}
									else {
										popUpComment = popUpComment + Environment.NewLine + tempValue;
									}
								}
								else
								{
									if (slipItemOption.Quantity != 0)
									{
										popUpComment = popUpComment + ", " + slipItemOption.Quantity.ToString() + " " + tempValue;
									}
									else {
										popUpComment = popUpComment + ", " + tempValue;
									}
								}
							}
							totalComments += 1;
						}

						gridItem.Description = gridItem.Description + popUpComment;
					}

					gridItems.Add(gridItem);

					lblTotalPcs.Content = totalPcs;
					lblSubtotal.Content = subtotal.ToString("0.00", CultureInfo.InvariantCulture);
					lblMisc.Content = upcharge.ToString("0.00", CultureInfo.InvariantCulture);
					lblDiscount.Content = discount.ToString("0.00", CultureInfo.InvariantCulture);
					lblTax.Content = tax.ToString("0.00", CultureInfo.InvariantCulture);
					lblTotalAmt.Content = "$" + (subtotal + upcharge - discount + tax).ToString("0.00", CultureInfo.InvariantCulture);

					lblTotalPcs2.Content = lblTotalPcs.Content;
					lblSubtotal2.Content = lblSubtotal.Content;
					lblUpcharge2.Content = lblMisc.Content;
					lblDiscount2.Content = lblDiscount.Content;
					lblTax2.Content = lblTax.Content;
					lblTotalAmt2.Content = lblTotalAmt.Content;

					btnAlterationWithService.IsEnabled = true;
				}

				// Page_SameDayAmount keeps the sum of the rounded per-item surcharges added in
				// this pass.
				Page_SameDayAmount = sameDayAmount.ToString("0.00", CultureInfo.InvariantCulture);
				if (dgInvoice.Items.Count > 0 && btnExpand.Content.ToString() == "Expand +")
				{
					dgInvoice.ScrollIntoView(dgInvoice.Items.GetItemAt(dgInvoice.Items.Count - 1));

					if (!Page_boGridInvoiceTouched)
						dgInvoice.SelectedIndex = dgInvoice.Items.Count - 1;

					if (Page_intCurrentGridIndex == dgInvoice.Items.Count - 1 && !Page_boGridInvoiceTouched)
					{
						DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(dgInvoice.Items.Count - 1);
						if (row != null)
							row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
					else if (Page_boGridInvoiceTouched)
					{
						dgInvoice.SelectedIndex = Page_intCurrentGridIndex;
						DataGridRow row = (DataGridRow)dgInvoice.ItemContainerGenerator.ContainerFromIndex(Page_intCurrentGridIndex);
						if (row != null)
							row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
					}
				}
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}
		/// <summary>
		/// Works out the same-day surcharge total and keeps it as one "Sameday Surcharge" line in
		/// slipItems. It changes no tax or grid rows itself.
		/// </summary>
		private void checkSurcharge()
		{
			// Option 0 means no surcharge, and nothing is changed, including Page_SameDayAmount.
			if (Options.SameDayOption == 0)
				return;

			// Continues only when the due date falls on today or on the slip's drop date,
			// comparing dates as short date strings. Any other due date returns with nothing
			// changed.
			if (Page_DueDateTime.ToShortDateString() != DateTime.Today.ToShortDateString())
			{
				if (Page_DueDateTime.ToShortDateString() != slip.DropDate.ToShortDateString())
				{
					return;
				}
			}

			try
			{

				decimal amount = 0, amount2 = 0;
				foreach (SlipItem item in slipItems)
				{
					decimal temp = 0;
					// Environmental charge lines and an existing surcharge line are left out of
					// the base, matched in upper case, so the surcharge is never charged on
					// itself.
					if (item.ItemDescription.ToString().ToUpper().Contains("ENVIRONMENTAL CHARGE")
						|| (item.ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")))
					{
						continue;
					}

					// Option 1 only sums Subtotal here and takes the percent once after the loop.
					// Option 2 rounds each item's value times quantity away from zero and sums
					// them. Option 3 adds nothing per item. Any other option leaves amount at 0.
					if (Options.SameDayOption == 1)
					{
						amount2 = amount2 + item.Subtotal;
					}
					else if (Options.SameDayOption == 2)
					{
						temp = Options.SameDaySurchargeValue * item.Quantity;
					}
					else if (Options.SameDayOption == 3)
					{
						temp = 0;
					}

					temp = Math.Round(temp, 2, MidpointRounding.AwayFromZero);
					amount += temp;
				}
				if (Options.SameDayOption == 1)
				{
					// Example for option 1: a base of 80.00 at 5 percent gives 4.00. This total is
					// not rounded here.
					amount = amount2 * (Options.SameDaySurchargeValue * 0.01m);
				}
				else if (Options.SameDayOption == 3)
				{
					// Option 3 charges the flat SameDaySurchargeValue once, whatever the items
					// are.
					amount = Options.SameDaySurchargeValue;
				}

				List<SlipItem> slipItem = new List<SlipItem>();

				// When the amount is 0 or less, an existing surcharge line is left as it is,
				// though Page_SameDayAmount is still set below.
				if (amount > 0)
				{
					slipItem = slipItems.Where(slipItem1 => slipItem1.ItemDescription.ToString().ToUpper().Contains("SAMEDAY SURCHARGE")).ToList();
					if (slipItem.Count > 0)
					{
						// Only the first matching line is updated, and only its SubtotalButAL and
						// Subtotal. Its FinalPrice is left for the rebuild methods to work out.
						slipItem[0].SubtotalButAL = amount;
						slipItem[0].Subtotal = slipItem[0].SubtotalButAL;
					}
					else
					{
						SlipItem tempSlipItem = new SlipItem();
						tempSlipItem.ID = Guid.NewGuid();
						tempSlipItem.SerialNo = 0;
						tempSlipItem.ItemID = 9999992;
						tempSlipItem.ItemDescription = "Sameday Surcharge";
						tempSlipItem.listSlipItemOptions = new List<SlipItemOption>();
						tempSlipItem.Quantity = 0;
						tempSlipItem.Pieces = 0;
						tempSlipItem.UnitPieces = 0;
						tempSlipItem.Subtotal = amount;
						tempSlipItem.SubtotalButAL = tempSlipItem.Subtotal;
						tempSlipItem.SubtotalAL = 0;
						tempSlipItem.Discount = 0;
						tempSlipItem.FinalPrice = tempSlipItem.Subtotal - tempSlipItem.Discount;
						tempSlipItem.Tax = 0;
						tempSlipItem.FinalPrice = tempSlipItem.FinalPrice + tempSlipItem.Tax;
						tempSlipItem.FinalPrice = Math.Round(tempSlipItem.FinalPrice, 2, MidpointRounding.AwayFromZero);
						tempSlipItem.UnitPrice = tempSlipItem.Subtotal;
						tempSlipItem.IsFuturePrice = false;
						tempSlipItem.IsPictureTaken = false;
						tempSlipItem.IsSplit = false;
						// Convert.ToDateTime with a null string returns DateTime.MinValue, so both
						// dates start at that value.
						tempSlipItem.PickupDate = Convert.ToDateTime((string)null);
						tempSlipItem.EditDate = Convert.ToDateTime((string)null);
						tempSlipItem.CreateDate = DateTime.Now;
						tempSlipItem.CreateEmpID = SettingInfo.EmployeeID;
						tempSlipItem.GroupID = Page_intCurrentGroup;
						// Code "S" matches none of D, L, P, O or A, so neither rebuild method
						// taxes this line.
						tempSlipItem.ItemCode = "S";
						tempSlipItem.intButtonIndex = -1;
						if (Page_intMergeOrSeperate == 1)
						{
							tempSlipItem.IsSeperate = true;
						}
						else {
							tempSlipItem.IsSeperate = false;
						}

						// The new line goes in at index 0 with SerialNo 0. Adding 1 to every
						// SerialNo then gives it 1 and moves each other item up by one.
						slipItems.Insert(0, tempSlipItem);
						slipItems.ForEach(item => { item.SerialNo = item.SerialNo + 1; });
					}
				}

				Page_SameDayAmount = amount.ToString("0.00", CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}
		/// <summary>
		/// Clears Discount and Tax on every slip item and sets FinalPrice back to Subtotal +
		/// Upcharge - Payment. Example: 30.00 + 2.00 - 5.00 gives 27.00. Upcharge is kept, so an
		/// earlier surcharge stays in the price.
		/// </summary>
		private void resetZeroDiscountInSlipItems()
		{
			try
			{
				foreach (SlipItem item in slipItems)
				{
					item.Discount = 0;
					item.Tax = 0;
					item.FinalPrice = item.Subtotal + item.Upcharge - item.Payment;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Drop Off - reOrganizeInVoiceDiscountPercentAndGrid() : " + ex.Message.ToString());
			}
		}
		#endregion
	}
}
