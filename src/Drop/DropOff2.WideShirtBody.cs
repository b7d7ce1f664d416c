/*
 * Renders a drop-off slip's item section as fixed-width text from slipItems, in two layouts: 42
 * columns for laundry shirt items only, and 48 columns for every item with a price, after which
 * the counts and amounts go onto slip. Each item takes the same path: a header line, tallies by
 * item code, and options joined by commas and wrapped by width, with an alteration price or "A:
 * LATER" on the first option line. A starch option then moves onto the header as an abbreviation,
 * and a box option adds " - BOX". Both reset Page_boBox, may set slip.InvoiceStatusCode to 2, and
 * log, show and survive exceptions.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.ViewModel;
using Spire.Pdf;
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Threading;

namespace MainModule.Drop
{
	public partial class DropOff2 : UserControl
	{
		#region 6. 快速儲存相關

		/// <summary>
		/// getShirtBody
		/// </summary>
		private String getShirtBodyString_42Cols()
		{
			// Each accepted item gives a header line (group code, 2-wide quantity, 27-wide
			// description, blank price area) followed by its option lines, and items are appended
			// to body in slipItems order.
			String body = "";
			int dcPcs = 0;
			int ldPcs = 0;
			int poPcs = 0;
			int alPcs = 0;
			int otPcs = 0;
			int shirtPcs = 0;
			decimal dcAmt = default(decimal);
			decimal ldAmt = default(decimal);
			decimal alAmt = default(decimal);
			decimal poAmt = default(decimal);
			decimal otAmt = default(decimal);
			decimal shirtAmt = default(decimal);
			// Reset so the flag reflects only this pass; it is set below when a shirt item or its
			// starch options mention a box.
			Page_boBox = false;
			try
			{
				foreach (SlipItem slipItem in slipItems)
				{
					// Only items whose code contains "L" go on, so "L" and "AL" are the codes that
					// reach the switch here.
					if (!slipItem.ItemCode.Contains("L"))
					{
						continue;
					}
					// The description test is case-sensitive: "Shirt" or "SHIRT" must appear, so
					// an item described only in lowercase "shirt" is skipped.
					if (!slipItem.ItemDescription.Contains("Shirt") && !slipItem.ItemDescription.Contains("SHIRT") && !slipItem.ItemDescription.Contains("Shirts") && !slipItem.ItemDescription.Contains("Shirts"))
					{
						continue;
					}
					else
					{
						// Counts the option lines written for this item; the alteration price
						// column is attached only while it is still 1.
						int lineCount = 1;
						String itemText = getCurrentGroupCode(slipItem.GroupID);
						// Quantity 3 gives " 3" and 12 gives "12"; a three-digit quantity pushes
						// every later column one place right.
						itemText += slipItem.Quantity.ToString().PadLeft(2);
						itemText += "  ";
						itemText += slipItem.ItemDescription.PadRight(27);
						// Eleven blanks fill the price area, so the first line is the group code
						// plus 42 characters; the starch step below measures this length.
						itemText += "           \n";
						// Pieces add UnitPieces times Quantity, e.g. 2 pieces per unit and
						// quantity 3 adds 6, while amounts add the item's category amount once.
						switch (slipItem.ItemCode)
						{
							case "D":
								{
									dcPcs += slipItem.UnitPieces * slipItem.Quantity;
									dcAmt += slipItem.DCAmount;
									break;
								}
							case "L":
								{
									ldPcs += slipItem.UnitPieces * slipItem.Quantity;
									ldAmt += slipItem.LDAmount;
									if (!slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
										break;
									shirtPcs += slipItem.UnitPieces * slipItem.Quantity;
									shirtAmt += slipItem.ShirtAmount;
									// A boxed shirt sets the page flag from its description alone,
									// even without a box option.
									if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
									{
										Page_boBox = true;
									}
									break;
								}
							case "A":
								{
									alPcs += slipItem.UnitPieces * slipItem.Quantity;
									alAmt += slipItem.ALAmount;
									break;
								}
							case "P":
								{
									poPcs += slipItem.UnitPieces * slipItem.Quantity;
									poAmt += slipItem.POAmount;
									break;
								}
							case "O":
								{
									otPcs += slipItem.UnitPieces * slipItem.Quantity;
									otAmt += slipItem.OTAmount;
									break;
								}
							case "AD":
								{
									dcPcs += slipItem.UnitPieces * slipItem.Quantity;
									alPcs += slipItem.UnitPieces * slipItem.Quantity;
									dcAmt += slipItem.DCAmount;
									alAmt += slipItem.ALAmount;
									break;
								}
							case "AL":
								{
									ldPcs += slipItem.UnitPieces * slipItem.Quantity;
									alPcs += slipItem.UnitPieces * slipItem.Quantity;
									if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
									{
										shirtPcs += slipItem.UnitPieces * slipItem.Quantity;
										shirtAmt += slipItem.ShirtAmount;
										if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
										{
											Page_boBox = true;
										}
									}
									ldAmt += slipItem.LDAmount;
									alAmt += slipItem.ALAmount;
									break;
								}
							case "AP":
								{
									poPcs += slipItem.UnitPieces * slipItem.Quantity;
									alPcs += slipItem.UnitPieces * slipItem.Quantity;
									poAmt += slipItem.POAmount;
									alAmt += slipItem.ALAmount;
									break;
								}
							case "AO":
								{
									otPcs += slipItem.UnitPieces * slipItem.Quantity;
									alPcs += slipItem.UnitPieces * slipItem.Quantity;
									otAmt += slipItem.OTAmount;
									alAmt += slipItem.ALAmount;
									break;
								}
						}
						// With a null option list the item prints only its header line.
						if (slipItem.listSlipItemOptions != null)
						{
							int optionIndex = 0;
							String optionText = "";
							foreach (SlipItemOption option in slipItem.listSlipItemOptions)
							{
								if (option.Comment != "")
								{
									// The comment is appended onto the option object itself, so
									// the longer description stays in slipItems after this call.
									option.Description += option.Comment;
								}
								// Wrap test: the last line's length divided by 27, compared with
								// the same after adding the next option. A 20-character line plus
								// ", 1Box" is 26, both give 0, and the option joins the line; 25
								// plus 6 is 31, giving 1, so it wraps. The measured text leaves
								// out the space written between quantity and description.
								String lastLine = optionText.Split('\n').LastOrDefault();
								int currentLines = lastLine.Length / 27;
								int nextLines = (lastLine + ", " + option.Quantity + option.Description).Length / 27;
								if (optionIndex == 0)
								{
									// The first option opens the text with a five-space indent and
									// skips the wrap test.
									optionText = "     " + option.Quantity + " " + option.Description;
									// A single option on an item whose code starts with "A" gets
									// the price column at once: padding to 32 plus a 10-wide
									// right-aligned price makes 42 columns, e.g. "A: $12.50"
									// becomes " A: $12.50".
									if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
									{
										if (option.isFuturePrice)
										{
											optionText = optionText.PadRight(32) + "A: LATER".PadLeft(10);
											// Status code 2 is set each time "A: LATER" is
											// printed, here and in the branches below.
											slip.InvoiceStatusCode = 2;
										}
										else
										{
											optionText = optionText.PadRight(32) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
										}
									}
								}
								else if (nextLines > currentLines)
								{
									// When a wrap happens while on the first line, that line takes
									// the price column before the break if the code contains 'A';
									// later lines never get one.
									if (lineCount == 1 && slipItem.ItemCode.Contains('A'))
									{
										if (option.isFuturePrice)
										{
											// Any future-priced option in the list makes the
											// column read "A: LATER" instead of the SubtotalAL
											// amount.
											if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
											{
												optionText = optionText.PadRight(32) + "A: LATER".PadLeft(10);
												slip.InvoiceStatusCode = 2;
											}
											else
											{
												optionText = optionText.PadRight(32) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
											}
										}
										else if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
										{
											optionText = optionText.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;
											slip.InvoiceStatusCode = 2;
										}
										else
										{
											optionText = optionText.PadRight(32) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
										}
									}
									else
									{
										optionText += Environment.NewLine;
									}
									// Each wrapped option starts its own indented line and raises
									// lineCount.
									optionText = optionText + "     " + option.Quantity + " " + option.Description;
									lineCount++;
								}
								else if (lineCount == 1 && slipItem.listSlipItemOptions.Count - 1 == optionIndex)
								{
									// The last option while still on the first line joins with a
									// comma, and the price column follows if the code contains
									// 'A'.
									optionText = optionText + ", " + option.Quantity + " " + option.Description;
									if (slipItem.ItemCode.Contains('A'))
									{
										if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
										{
											optionText = optionText.PadRight(32) + "A: LATER".PadLeft(10);
											slip.InvoiceStatusCode = 2;
										}
										else
										{
											optionText = optionText.PadRight(32) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
										}
									}
								}
								else
								{
									// Any other option joins the current line after a comma.
									optionText = optionText + ", " + option.Quantity + " " + option.Description;
								}
								optionIndex++;
							}
							// A starch option is cut from the option text and shown on the header
							// line as an abbreviation.
							if (optionText.Contains("Starch") || optionText.Contains("STARCH"))
							{
								String[] itemParts = itemText.Split('\n');
								// itemParts[0] is the header without its newline, and padWidth,
								// one less than its length, is used to re-pad the rebuilt header.
								int padWidth = itemParts[0].Length - 1;
								itemParts[0] = itemParts[0].TrimEnd();
								String starchText = "";
								// Finds the starch option ("qty Word Starch"). The loop scans back
								// from two characters before "STARCH", over at most 10 positions,
								// for up to two spaces. For "     1 Light Starch", STARCH is at
								// 13, the spaces found are at 6 and then 4, so cutIndex = 4.
								// starchText is then Substring(4, 15), which is " 1 Light Starch".
								// A two-word level ("Ext Heavy", "Extra Heavy") takes a third
								// space and five more positions.
								// If no space is found, cutIndex stays 0. A position below 0
								// throws, and the exception ends up in the catch below.
								int starchIndex = optionText.ToUpper().IndexOf("STARCH");
								int cutIndex = 0;
								int spaceCount = 0;
								int starchSpaces = Regex.IsMatch(optionText.Substring(0, starchIndex).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
								for (int pos = starchIndex - 2; pos > starchIndex - 2 - 5 * starchSpaces; pos--)
								{
									if (optionText[pos] == ' ')
									{
										cutIndex = pos;
										spaceCount++;
										if (spaceCount == starchSpaces)
											break;
									}
								}
								starchText = optionText.Substring(cutIndex, starchIndex - cutIndex + 6);
								// In the example above, what remains is the four leading blanks,
								// which trim to empty, so no option line follows the header.
								optionText = optionText.Substring(0, cutIndex) + optionText.Substring(starchIndex + 6);
								optionText = optionText.TrimStart();
								optionText = optionText.TrimEnd();
								// Whatever remains is right-aligned in a 38-wide field; longer
								// text is left as is.
								optionText = optionText.PadLeft(38);
								// Digits are removed so the first word is the level: " 1 Light
								// Starch" becomes "Light Starch" and then "LGT STARCH". A first
								// word not listed leaves the text unchanged.
								starchText = Regex.Replace(starchText, "[0-9]", "");
								starchText = starchText.TrimStart();
								switch (starchText.Split(' ')[0])
								{
									case "No":
										starchText = "NO STARCH";
										break;
									case "Light":
										starchText = "LGT STARCH";
										break;
									case "Medium":
										starchText = "MED STARCH";
										break;
									case "Heavy":
										starchText = "HVY STARCH";
										break;
									case "Extra":
									case "Ext":
										starchText = "EXT HVY STARCH";
										break;
								}
								// The case-sensitive "Box" is looked for first, then "BOX".
								if (optionText.Contains("Box") || optionText.Contains("BOX"))
								{
									Page_boBox = true;
									starchText += " - BOX";
									int boxIndex = 0;
									if (optionText.Contains("Box"))
									{
										boxIndex = optionText.IndexOf("Box");
									}
									else if (optionText.Contains("BOX"))
									{
										boxIndex = optionText.IndexOf("BOX");
									}
									// This removes "Box" together with the two characters before
									// it, a one-digit quantity and its space; a box at index 1
									// instead drops the first four characters.
									if (boxIndex > 2)
									{
										optionText = optionText.Substring(0, boxIndex - 2) + optionText.Substring(boxIndex + 3);
									}
									else if (optionText.Length >= 4 && boxIndex == 1)
									{
										optionText = optionText.Substring(4);
									}
									// Only a newline within the first three characters is dropped,
									// as left when the box began a wrapped line; the rest is then
									// re-indented by one space.
									if (optionText.Length > 0 && optionText.Substring(0, 1) == "\n")
									{
										optionText = optionText.Substring(1);
									}
									else if (optionText.Length > 1 && optionText.Substring(1, 1) == "\n")
									{
										optionText = optionText.Substring(2);
									}
									else if (optionText.Length > 2 && optionText.Substring(2, 1) == "\n")
									{
										optionText = optionText.Substring(3);
									}
									optionText = " " + optionText.TrimStart();
								}
								// The header becomes the trimmed first line, " / " and the starch
								// label, padded to padWidth - 1, two columns short of the original
								// header.
								itemText = itemParts[0] + " / " + starchText;
								itemText = itemText.PadRight(padWidth - 1);
								itemText += '\n';
								optionText = optionText.TrimEnd();
								if (optionText != "")
								{
									// When "A:" lies past index 15, the price is blanked at the
									// same width: a dot at +5, +6 or +7 means "A: $5.00", "A:
									// $12.00" or "A: $123.00", replaced by 8, 9 or 10 spaces. "A:
									// LATER" has no dot and stays.
									int priceIndex = optionText.IndexOf("A:");
									if (priceIndex > 15)
									{
										if (optionText.Substring(priceIndex + 5, 1) == ".")
										{
											optionText = optionText.Substring(0, priceIndex) + "        " + optionText.Substring(priceIndex + 8);
										}
										if (optionText.Substring(priceIndex + 6, 1) == ".")
										{
											optionText = optionText.Substring(0, priceIndex) + "         " + optionText.Substring(priceIndex + 9);
										}
										if (optionText.Substring(priceIndex + 7, 1) == ".")
										{
											optionText = optionText.Substring(0, priceIndex) + "          " + optionText.Substring(priceIndex + 10);
										}
									}
									// The remaining options follow on the line after the header,
									// indented by four spaces.
									itemText = itemText + "    " + optionText;
								}
							}
							else
							{
								itemText += optionText;
							}
							optionText = optionText.TrimEnd();
							// The closing newline is added only when options left text behind.
							if (optionText != "")
							{
								itemText += '\n';
							}
						}
						body += itemText;
					}
				}
			}
			catch (Exception ex)
			{
				// The message is logged and shown, and the body built from earlier items is
				// returned; the failing item is left out because its text is appended only at the
				// end of its iteration.
				GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
				MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
			}
			return body;
		}

		/// <summary>
		/// getBody:0617-2015:更改Slip格式
		/// </summary>
		private String getBodyString_0617_2015()
		{
			// Every item is printed in 48 columns: the header ends with a right-aligned "$"
			// subtotal without alterations, options follow beneath, and the tallies are stored on
			// slip at the end.
			String body = "";
			int dcPcs = 0;
			int ldPcs = 0;
			int poPcs = 0;
			int alPcs = 0;
			int otPcs = 0;
			int shirtPcs = 0;
			decimal dcAmt = default(decimal);
			decimal ldAmt = default(decimal);
			decimal alAmt = default(decimal);
			decimal poAmt = default(decimal);
			decimal otAmt = default(decimal);
			decimal shirtAmt = default(decimal);
			// Page_boBox is reset here, but Page_intLaundryPcs, Page_intShirtPcs and
			// Page_intBoxPcs are only added to in this method.
			Page_boBox = false;
			try
			{
				foreach (SlipItem slipItem in slipItems)
				{
					int lineCount = 1;
					String itemText = getCurrentGroupCode(slipItem.GroupID);
					itemText += slipItem.Quantity.ToString().PadLeft(2);
					itemText += "  ";
					itemText += slipItem.ItemDescription.PadRight(33);
					// SubtotalButAL 8.5 gives "$8.50", right-aligned in 10 columns; "0.00" with
					// InvariantCulture prints a dot and no group separator, and this "$" is the
					// split point for the starch step.
					itemText += ("$" + slipItem.SubtotalButAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
					itemText += '\n';
					// A combined code such as "AD" counts toward both categories, e.g. 2 pieces
					// per unit and quantity 3 adds 6 to both dcPcs and alPcs.
					switch (slipItem.ItemCode)
					{
						case "D":
							{
								dcPcs += slipItem.UnitPieces * slipItem.Quantity;
								dcAmt += slipItem.DCAmount;
								break;
							}
						case "L":
							{
								ldPcs += slipItem.UnitPieces * slipItem.Quantity;
								ldAmt += slipItem.LDAmount;
								// Laundry pieces also feed the page counters; shirts add to the
								// shirt count and boxed shirts to the box count as well.
								Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;
								if (!slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
									break;
								shirtPcs += slipItem.UnitPieces * slipItem.Quantity;
								shirtAmt += slipItem.ShirtAmount;
								Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
								if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
								{
									Page_boBox = true;
									Page_intBoxPcs += slipItem.UnitPieces * slipItem.Quantity;
								}
								break;
							}
						case "A":
							{
								alPcs += slipItem.UnitPieces * slipItem.Quantity;
								alAmt += slipItem.ALAmount;
								break;
							}
						case "P":
							{
								poPcs += slipItem.UnitPieces * slipItem.Quantity;
								poAmt += slipItem.POAmount;
								break;
							}
						case "O":
							{
								otPcs += slipItem.UnitPieces * slipItem.Quantity;
								otAmt += slipItem.OTAmount;
								break;
							}
						case "AD":
							{
								dcPcs += slipItem.UnitPieces * slipItem.Quantity;
								alPcs += slipItem.UnitPieces * slipItem.Quantity;
								dcAmt += slipItem.DCAmount;
								alAmt += slipItem.ALAmount;
								break;
							}
						case "AL":
							{
								ldPcs += slipItem.UnitPieces * slipItem.Quantity;
								alPcs += slipItem.UnitPieces * slipItem.Quantity;
								Page_intLaundryPcs += slipItem.UnitPieces * slipItem.Quantity;
								if (slipItem.ItemDescription.ToUpper().Contains("SHIRT"))
								{
									shirtPcs += slipItem.UnitPieces * slipItem.Quantity;
									shirtAmt += slipItem.ShirtAmount;
									Page_intShirtPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    if (slipItem.ItemDescription.ToUpper().Contains("BOX"))
                                    {
                                        Page_boBox = true;
                                        Page_intBoxPcs += slipItem.UnitPieces * slipItem.Quantity;
                                    }
                                }
                                ldAmt += slipItem.LDAmount;
								alAmt += slipItem.ALAmount;
								break;
							}
						case "AP":
							{
								poPcs += slipItem.UnitPieces * slipItem.Quantity;
								alPcs += slipItem.UnitPieces * slipItem.Quantity;
								poAmt += slipItem.POAmount;
								alAmt += slipItem.ALAmount;
								break;
							}
						case "AO":
							{
								otPcs += slipItem.UnitPieces * slipItem.Quantity;
								alPcs += slipItem.UnitPieces * slipItem.Quantity;
								otAmt += slipItem.OTAmount;
								alAmt += slipItem.ALAmount;
								break;
							}
					}
					if (slipItem.listSlipItemOptions != null)
					{
						int optionIndex = 0;
						string optionText = "";
						foreach (SlipItemOption option in slipItem.listSlipItemOptions)
						{
							if (option.Comment != "")
							{
								option.Description += option.Comment;
							}
							String lastLine = optionText.Split('\n').LastOrDefault();
							// Same wrap test as the 42-column layout, with a width of 33.
							int currentLines = lastLine.Length / 33;
							int nextLines = (lastLine + ", " + option.Quantity + option.Description).Length / 33;
							if (optionIndex == 0)
							{
								optionText = "     " + option.Quantity + " " + option.Description;
								if (slipItem.listSlipItemOptions.Count == 1 && slipItem.ItemCode.Substring(0, 1) == "A")
								{
									if (option.isFuturePrice)
									{
										// Here the price column sits at 38 plus 10, so lines reach
										// 48 columns.
										optionText = optionText.PadRight(38) + "A: LATER".PadLeft(10);
										slip.InvoiceStatusCode = 2;
									}
									else
									{
										optionText = optionText.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
									}
								}
							}
							else if (nextLines > currentLines)
							{
								if (lineCount == 1 && slipItem.ItemCode.Contains('A'))
								{
									if (option.isFuturePrice)
									{
										if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
										{
											optionText = optionText.PadRight(38) + "A: LATER".PadLeft(10);
											slip.InvoiceStatusCode = 2;
										}
										else
										{
											optionText = optionText.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
										}
									}
									else if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
									{
										optionText = optionText.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
										slip.InvoiceStatusCode = 2;
									}
									else
									{
										optionText = optionText.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
									}
								}
								else
								{
									optionText += Environment.NewLine;
								}
								optionText = optionText + "     " + option.Quantity + " " + option.Description;
								lineCount++;
							}
							else if (lineCount == 1 && slipItem.listSlipItemOptions.Count - 1 == optionIndex)
							{
								optionText = optionText + ", " + option.Quantity + " " + option.Description;
								if (slipItem.ItemCode.Contains('A'))
								{
									if (slipItem.listSlipItemOptions.Where((SlipItemOption mySlipItemOption) => mySlipItemOption.isFuturePrice).Count() > 0)
									{
										optionText = optionText.PadRight(38) + "A: LATER".PadLeft(10);
										slip.InvoiceStatusCode = 2;
									}
									else
									{
										optionText = optionText.PadRight(38) + ("A: $" + slipItem.SubtotalAL.ToString("0.00", CultureInfo.InvariantCulture)).PadLeft(10);
									}
								}
							}
							else
							{
								optionText = optionText + ", " + option.Quantity + " " + option.Description;
							}
							optionIndex++;
						}
						// Only the mixed-case "Starch" triggers the starch step in this layout.
						if (optionText.Contains("Starch"))
						{
							// Splitting on '$' leaves the header text before the price in
							// itemParts[0] and the amount plus newline in itemParts[1]; padWidth
							// is the column where "$" started.
							String[] itemParts = itemText.Split('$');
							int padWidth = itemParts[0].Length;
							itemParts[0] = itemParts[0].TrimEnd();
							// The first comma-separated part is taken as the starch text and the
							// rest are rejoined without commas. "     1 Light Starch, 1 Box" plus
							// the "A: $5.00" column splits into "     1 Light Starch" and " 1 Box
							// ... A: $5.00"; the price has no comma, so it stays whole.
							String[] optionParts = optionText.Split(',');
							string starchText = "";
							if (optionParts.Length >= 2)
							{
								starchText = optionParts[0];
								optionText = "";
								optionIndex = 1;
								while (optionIndex < optionParts.Length)
								{
									optionText += optionParts[optionIndex];
									optionIndex++;
								}
							}
							else
							{
								// With no comma the whole option text becomes starchText and no
								// option line remains.
								starchText = optionParts[0];
								optionText = "";
							}
							starchText = Regex.Replace(starchText, "[0-9]", "");
							starchText = starchText.TrimStart();
							switch (starchText.Split(' ')[0])
							{
								case "No":
									starchText = "NO STARCH";
									break;
								case "Light":
									starchText = "LGT STARCH";
									break;
								case "Medium":
									starchText = "MED STARCH";
									break;
								case "Heavy":
									starchText = "HVY STARCH";
									break;
								case "Extra":
								case "Ext":
									starchText = "EXT HVY STARCH";
									break;
							}
							if (optionText.Contains("Box") || optionText.Contains("BOX"))
							{
								Page_boBox = true;
								starchText += " - BOX";
								int boxIndex = 0;
								if (optionText.Contains("Box"))
								{
									boxIndex = optionText.IndexOf("Box");
								}
								else if (optionText.Contains("BOX"))
								{
									boxIndex = optionText.IndexOf("BOX");
								}
								if (boxIndex > 2)
								{
									// With " 1 Box" followed by blanks and "A: $5.00", Box is at
									// 3, so " " and the text after Box are kept, and the trim
									// below leaves " A: $5.00".
									optionText = optionText.Substring(0, boxIndex - 2) + optionText.Substring(boxIndex + 3);
								}
								else if (optionText.Length >= 4 && boxIndex == 1)
								{
									optionText = optionText.Substring(4);
								}
								if (optionText.Length > 0 && optionText.Substring(0, 1) == "\n")
								{
									optionText = optionText.Substring(1);
								}
								else if (optionText.Length > 1 && optionText.Substring(1, 1) == "\n")
								{
									optionText = optionText.Substring(2);
								}
								else if (optionText.Length > 2 && optionText.Substring(2, 1) == "\n")
								{
									optionText = optionText.Substring(3);
								}
								optionText = " " + optionText.TrimStart();
							}
							itemText = itemParts[0] + " / " + starchText;
							// Padding back to padWidth returns "$" to its column; a header longer
							// than that pushes the price right.
							itemText = itemText.PadRight(padWidth);
							// itemParts[1] restores the amount and the header's newline.
							itemText = itemText + "$" + itemParts[1];
							optionText = optionText.TrimEnd();
							if (optionText != "")
							{
								// The remaining options continue on the line after the header,
								// indented by four spaces.
								itemText = itemText + "    " + optionText;
							}
						}
						else
						{
							itemText += optionText;
						}
						optionText = optionText.TrimEnd();
						if (optionText != "")
						{
							itemText += '\n';
						}
					}
					body += itemText;
				}
				// The totals are written only after every item is processed; if an exception is
				// caught, slip keeps its earlier totals while body holds the items finished before
				// it.
				slip.DCPcs = dcPcs;
				slip.LDPcs = ldPcs;
				slip.ALPcs = alPcs;
				slip.POPcs = poPcs;
				slip.OTPcs = otPcs;
				slip.ShirtPcs = shirtPcs;
				slip.DCAmt = dcAmt;
				slip.LDAmt = ldAmt;
				slip.POAmt = poAmt;
				slip.ALAmt = alAmt;
				slip.OTAmt = otAmt;
				slip.ShirtAmt = shirtAmt;
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
				MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
			}
			return body;
		}

		#endregion 6. 快速儲存相關
	}
}
