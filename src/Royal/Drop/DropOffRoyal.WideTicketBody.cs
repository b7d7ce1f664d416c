/*
 * Builds the printable body text of a drop-off ticket from the control's slipItems and gridItems,
 * and totals pieces and amounts per service category. Each method first resets the starch
 * counters, the box flag and the Page_ piece counts. It then walks slipItems, adding pieces and
 * amounts by ItemCode, writing per-category values back onto each item, and reading each item's
 * options for starch level and box. Next it walks gridItems, appending formatted lines with
 * quantity, description rows and right-aligned prices to the result and to Page_ShirtBodyString,
 * and finally copies the totals to slip and the Page_ fields. getBodyString42 keeps description
 * rows as given, while getBodyString_GBS re-wraps them and marks option rows with an arrow.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Drop
{
	public partial class DropOffRoyal : UserControl
	{
		/// <summary>
		/// Lines start with a 6-character prefix (kinds, quantity, two spaces), then the
		/// description. Prices are right-aligned so they end at column 42.
		/// </summary>
		private string getBodyString42()
		{
			string result = "";
			this.Page_ShirtBodyString = "";
			int dcPcs = 0;
			int ldPcs = 0;
			int prPcs = 0;
			int alPcs = 0;
			int otPcs = 0;
			int shirtPcs = 0;
			int wfPcs = 0;
			decimal dcAmt = 0m;
			decimal ldAmt = 0m;
			decimal prAmt = 0m;
			decimal alAmt = 0m;
			decimal otAmt = 0m;
			decimal shirtAmt = 0m;
			decimal wfAmt = 0m;
			string starchNote = "";
			// These fields are reset on every call so a rebuilt ticket does not add onto totals
			// from an earlier build.
			this.intNoStarch = 0;
			this.intLgtStarch = 0;
			this.intMedStarch = 0;
			this.intHvyStarch = 0;
			this.intExtHvyStarch = 0;
			this.Page_boBox = false;
			this.Page_DryCleaningPcs = 0;
			this.Page_LaundryPcs = 0;
			this.Page_ShirtPcs = 0;
			this.Page_HHPcs = 0;
			this.Page_PressPcs = 0;
			this.Page_AlterationPcs = 0;
			this.Page_HouseHoldPcs = 0;
			this.Page_OthersPcs = 0;
			try
			{
				foreach (SlipItem item in this.slipItems)
				{
					// Single codes count toward one category. Two-letter codes containing A count
					// the same pieces toward both the base category and alterations, taking the
					// base amount from SubtotalButAL and the alteration amount from SubtotalAL.
					// Example: "DA" with 3 pieces, SubtotalButAL 12.00 and SubtotalAL 5.00 adds 3
					// to dcPcs and alPcs, 12.00 to dcAmt and 5.00 to alAmt. A code that matches no
					// case adds nothing here, but its options are still read below.
					switch (item.ItemCode)
					{
					case "D":
						dcPcs += item.Pieces;
						dcAmt += item.SubtotalButAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						break;
					// Wash-and-fold counts one per slip item whatever its Pieces value, and uses
					// the full Subtotal.
					case "W":
						wfPcs++;
						wfAmt += item.Subtotal;
						item.WFPcs = 1;
						item.WFAmount = item.Subtotal;
						break;
					case "L":
						ldPcs += item.Pieces;
						ldAmt += item.SubtotalButAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						// The match is case-sensitive and only finds "Shirt" or "SHIRT", so
						// "shirt" is not counted. Shirts stay in the laundry totals as well.
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							shirtPcs += item.Pieces;
							shirtAmt += item.SubtotalButAL;
							item.ShirtPcs = item.Pieces;
							item.ShirtAmount = item.SubtotalButAL;
						}
						break;
					case "A":
						alPcs += item.Pieces;
						alAmt += item.SubtotalAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "P":
						prPcs += item.Pieces;
						prAmt += item.SubtotalButAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						break;
					case "O":
						otPcs += item.Pieces;
						otAmt += item.SubtotalButAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						break;
					case "DA":
					case "AD":
						dcPcs += item.Pieces;
						alPcs += item.Pieces;
						dcAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "LA":
					case "AL":
						ldPcs += item.Pieces;
						alPcs += item.Pieces;
						// Shirt pieces and amount go into the running totals here, but this case
						// does not write ShirtPcs or ShirtAmount onto the item.
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							shirtPcs += item.Pieces;
							shirtAmt += item.SubtotalButAL;
						}
						ldAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "PA":
					case "AP":
						prPcs += item.Pieces;
						alPcs += item.Pieces;
						prAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "OA":
					case "AO":
						otPcs += item.Pieces;
						alPcs += item.Pieces;
						otAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					}
					if (item.listSlipItemOptions != null)
					{
						string optionText = "";
						foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
						{
							// A real comment is appended to the option's stored Description
							// itself, not only to the local text. The PrintPrice and NoPrintPrice
							// markers are left out.
							if (slipItemOption.Comment != "" && slipItemOption.Comment != "PrintPrice" && slipItemOption.Comment != "NoPrintPrice")
							{
								slipItemOption.Description += slipItemOption.Comment;
								optionText = optionText + " " + slipItemOption.Description;
							}
							else
							{
								optionText = optionText + " " + slipItemOption.Description;
							}
							// The delivery match is case-insensitive because it upper-cases first.
							// This method only ever sets boDelivery to true.
							if (slipItemOption.Description.ToUpper().Contains("PICKUP/DEL") || slipItemOption.Description.ToUpper().Contains("PICK/DEL") || slipItemOption.Description.ToUpper().Contains("DELIVERY"))
							{
								this.boDelivery = true;
							}
						}
						optionText = optionText.TrimStart();
						// The first matching level wins, so EXT HEAVY must be tested before HEAVY,
						// which it contains. Counts are added by item.Quantity, not Pieces.
						// Example: "Ext Heavy Starch" upper-cases to EXT HEAVY STARCH and adds the
						// quantity to intExtHvyStarch only.
						if (optionText.Contains("Starch") || optionText.Contains("STARCH"))
						{
							if (optionText.ToUpper().Contains("NO STARCH"))
							{
								starchNote = "NO STARCH";
								this.intNoStarch += item.Quantity;
							}
							else if (optionText.ToUpper().Contains("LIGHT STARCH"))
							{
								starchNote = "LGT STARCH";
								this.intLgtStarch += item.Quantity;
								// Replace is case-sensitive, so only the upper-case spelling is
								// shortened. The extra-heavy branch upper-cases the whole text
								// first.
								optionText = optionText.Replace("LIGHT STARCH", "LGT STARCH");
							}
							else if (optionText.ToUpper().Contains("MEDIUM STARCH"))
							{
								starchNote = "MED STARCH";
								this.intMedStarch += item.Quantity;
								optionText = optionText.Replace("MEDIUM STARCH", "MED STARCH");
							}
							else if (optionText.ToUpper().Contains("EXT HEAVY STARCH"))
							{
								starchNote = "EX-HVY STARCH";
								this.intExtHvyStarch += item.Quantity;
								optionText = optionText.ToUpper().Replace("EXT HEAVY STARCH", "X-HVY STARCH");
							}
							else if (optionText.ToUpper().Contains("HEAVY STARCH"))
							{
								starchNote = "HVY STARCH";
								this.intHvyStarch += item.Quantity;
								optionText = optionText.Replace("HEAVY STARCH", "HVY STARCH");
							}
							// Box is only checked inside the starch branch, so a box option
							// without any starch text leaves Page_boBox false.
							if (optionText.Contains("Box") || optionText.Contains("BOX"))
							{
								this.Page_boBox = true;
								starchNote += " - BOX";
							}
						}
					}
				}
				// A null grid entry adds an empty string to the result.
				foreach (GridItem gridItem in this.gridItems)
				{
					string lineText = "";
					if (gridItem != null)
					{
						lineText = gridItem.Kinds;
						// Kinds and quantity together fill 4 characters. Example: "D" with
						// quantity 2 gives "D  2", and "DA" with quantity 12 gives "DA12".
						if (lineText.Length == 1)
						{
							lineText += gridItem.Quantity.ToString().PadLeft(3);
						}
						else
						{
							lineText += gridItem.Quantity.ToString().PadLeft(2);
						}
						lineText += "  ";
						gridItem.Description = gridItem.Description.Replace("\n \n", "\n");
						gridItem.Description = gridItem.Description.Replace("\n\n \n", "\n");
						gridItem.Description = gridItem.Description.Replace("\n\n", "\n");
						gridItem.Description = gridItem.Description.Replace("\n\n\n", "\n");
						// ToUpper makes the whole description upper case, which is why the
						// abbreviations that follow match upper-case text only.
						gridItem.Description = gridItem.Description.ToUpper().Replace("EXT HEAVY STARCH", "X-HVY STARCH");
						gridItem.Description = gridItem.Description.Replace("HEAVY STARCH", "HVY STARCH");
						gridItem.Description = gridItem.Description.Replace("MEDIUM STARCH", "MED STARCH");
						gridItem.Description = gridItem.Description.Replace("LIGHT STARCH", "LGT STARCH");
						// Row i of Description, Price and NoPriceOption describe the same printed
						// line. NoPriceOption needs at least as many rows as Description,
						// otherwise the index throws and the catch below handles it.
						string[] descriptionRows = gridItem.Description.Split('\n');
						string[] priceRows = gridItem.Price.Split('\n');
						string[] noPriceRows = gridItem.NoPriceOption.Split('\n');
						int descriptionRowCount = descriptionRows.Count();
						int priceRowCount = priceRows.Count();
						for (int i = 0; i < descriptionRowCount; i++)
						{
							// A row flagged "True" has its price folded into the first row's
							// price, and its own price is not printed. Example: prices "$10.00"
							// and "$2.50" with flags False and True give a first row of "$12.50".
							// Each price must be one leading symbol followed by a number
							// Convert.ToDecimal can parse.
							if (noPriceRows[i] == "True")
							{
								decimal d = Convert.ToDecimal(priceRows[0].Trim().Substring(1)) + Convert.ToDecimal(priceRows[i].Trim().Substring(1));
								priceRows[0] = "$" + d.ToString("0.00", CultureInfo.InvariantCulture);
							}
						}
						for (int j = 0; j < descriptionRowCount; j++)
						{
							// The first row gets 6 + 28 characters and later rows get 4 + 30, so
							// every price column starts at character 34.
							if (j == 0)
							{
								lineText += descriptionRows[j].PadRight(28);
							}
							else
							{
								lineText = lineText + "    " + descriptionRows[j].PadRight(30);
							}
							if (j < priceRowCount)
							{
								if (noPriceRows[j] == "True")
								{
									lineText += "\n";
								}
								else if (priceRows[j].Trim() == "$0.00")
								{
									lineText += "\n";
								}
								else
								{
									lineText = lineText + priceRows[j].PadLeft(8) + "\n";
								}
							}
							else
							{
								lineText += "\n";
							}
						}
					}
					result += lineText;
					// Keeps the text before the first '$' of each laundry line, which is the line
					// up to its first printed price. This only happens once any shirt piece has
					// been counted.
					if (shirtPcs > 0 && gridItem != null && gridItem.Kinds.Contains("L"))
					{
						string[] lineParts = lineText.Split('$');
						this.Page_ShirtBodyString = this.Page_ShirtBodyString + lineParts[0] + "\n";
					}
				}
				// These totals are reached only if both loops finish without an exception.
				this.slip.DCPcs = dcPcs;
				this.slip.LDPcs = ldPcs;
				this.slip.ALPcs = alPcs;
				this.slip.POPcs = prPcs;
				this.slip.OTPcs = otPcs;
				this.slip.ShirtPcs = shirtPcs;
				this.slip.WFPcs = wfPcs;
				this.slip.DCAmt = dcAmt;
				this.slip.LDAmt = ldAmt;
				this.slip.POAmt = prAmt;
				this.slip.ALAmt = alAmt;
				this.slip.OTAmt = otAmt;
				this.slip.ShirtAmt = shirtAmt;
				this.slip.WFAmt = wfAmt;
				this.Page_DryCleaningPcs = dcPcs;
				this.Page_LaundryPcs = ldPcs;
				this.Page_ShirtPcs = shirtPcs;
				this.Page_PressPcs = prPcs;
				this.Page_AlterationPcs = alPcs;
				this.Page_HHPcs = otPcs;
				this.Page_HouseHoldPcs = otPcs;
				this.Page_WashFoldPcs = wfPcs;
				// Dry-cleaning pieces on the page include the O pieces, and both household fields
				// hold otPcs. Example: dcPcs 4 and otPcs 2 give Page_DryCleaningPcs 6.
				this.Page_DryCleaningPcs += this.Page_HHPcs;
				this.Page_OthersPcs = 0;
			}
			catch (Exception ex)
			{
				GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
				MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
			}
			return result;
		}

		/// <summary>
		/// Follows the same tally as getBodyString42, with these differences: no delivery
		/// detection, extra-heavy matched by regex, and option text not abbreviated. Non-alteration
		/// descriptions are re-wrapped, option rows are prefixed with an arrow, and prices end at
		/// column 48.
		/// </summary>
		private string getBodyString_GBS()
		{
			string result = "";
			this.Page_ShirtBodyString = "";
			int dcPcs = 0;
			int ldPcs = 0;
			int prPcs = 0;
			int alPcs = 0;
			int otPcs = 0;
			int shirtPcs = 0;
			int wfPcs = 0;
			decimal dcAmt = 0m;
			decimal ldAmt = 0m;
			decimal prAmt = 0m;
			decimal alAmt = 0m;
			decimal otAmt = 0m;
			decimal shirtAmt = 0m;
			decimal wfAmt = 0m;
			string starchNote = "";
			this.intNoStarch = 0;
			this.intLgtStarch = 0;
			this.intMedStarch = 0;
			this.intHvyStarch = 0;
			this.intExtHvyStarch = 0;
			this.Page_boBox = false;
			this.Page_DryCleaningPcs = 0;
			this.Page_LaundryPcs = 0;
			this.Page_ShirtPcs = 0;
			this.Page_HHPcs = 0;
			this.Page_PressPcs = 0;
			this.Page_AlterationPcs = 0;
			this.Page_HouseHoldPcs = 0;
			this.Page_OthersPcs = 0;
			try
			{
				foreach (SlipItem item in this.slipItems)
				{
					switch (item.ItemCode)
					{
					case "D":
						dcPcs += item.Pieces;
						dcAmt += item.SubtotalButAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						break;
					case "W":
						wfPcs++;
						wfAmt += item.Subtotal;
						item.WFPcs = 1;
						item.WFAmount = item.Subtotal;
						break;
					case "L":
						ldPcs += item.Pieces;
						ldAmt += item.SubtotalButAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							shirtPcs += item.Pieces;
							shirtAmt += item.SubtotalButAL;
							item.ShirtPcs = item.Pieces;
							item.ShirtAmount = item.SubtotalButAL;
						}
						break;
					case "A":
						alPcs += item.Pieces;
						alAmt += item.SubtotalAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "P":
						prPcs += item.Pieces;
						prAmt += item.SubtotalButAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						break;
					case "O":
						otPcs += item.Pieces;
						otAmt += item.SubtotalButAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						break;
					case "DA":
					case "AD":
						dcPcs += item.Pieces;
						alPcs += item.Pieces;
						dcAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "LA":
					case "AL":
						ldPcs += item.Pieces;
						alPcs += item.Pieces;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							shirtPcs += item.Pieces;
							shirtAmt += item.SubtotalButAL;
						}
						ldAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "PA":
					case "AP":
						prPcs += item.Pieces;
						alPcs += item.Pieces;
						prAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "OA":
					case "AO":
						otPcs += item.Pieces;
						alPcs += item.Pieces;
						otAmt += item.SubtotalButAL;
						alAmt += item.SubtotalAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					}
					if (item.listSlipItemOptions != null)
					{
						string optionText = "";
						foreach (SlipItemOption slipItemOption in item.listSlipItemOptions)
						{
							if (slipItemOption.Comment != "" && slipItemOption.Comment != "PrintPrice" && slipItemOption.Comment != "NoPrintPrice")
							{
								slipItemOption.Description += slipItemOption.Comment;
								optionText = optionText + " " + slipItemOption.Description;
							}
							else
							{
								optionText = optionText + " " + slipItemOption.Description;
							}
						}
						optionText = optionText.TrimStart();
						if (optionText.Contains("Starch") || optionText.Contains("STARCH"))
						{
							if (optionText.ToUpper().Contains("NO STARCH"))
							{
								starchNote = "NO STARCH";
								this.intNoStarch += item.Quantity;
							}
							else if (optionText.ToUpper().Contains("LIGHT STARCH"))
							{
								starchNote = "LGT STARCH";
								this.intLgtStarch += item.Quantity;
							}
							else if (optionText.ToUpper().Contains("MEDIUM STARCH"))
							{
								starchNote = "MED STARCH";
								this.intMedStarch += item.Quantity;
							}
							else if (Regex.IsMatch(optionText.ToUpper(), "EXT(RA)? HEAVY STARCH"))
							{
								starchNote = "EXT HVY STARCH";
								this.intExtHvyStarch += item.Quantity;
							}
							else if (optionText.ToUpper().Contains("HEAVY STARCH"))
							{
								starchNote = "HVY STARCH";
								this.intHvyStarch += item.Quantity;
							}
							if (optionText.Contains("Box") || optionText.Contains("BOX"))
							{
								this.Page_boBox = true;
								starchNote += " - BOX";
							}
						}
					}
				}
				foreach (GridItem gridItem in this.gridItems)
				{
					string lineText = "";
					if (gridItem != null)
					{
						lineText = gridItem.Kinds;
						if (lineText.Length == 1)
						{
							lineText += gridItem.Quantity.ToString().PadLeft(3);
						}
						else
						{
							lineText += gridItem.Quantity.ToString().PadLeft(2);
						}
						lineText += "  ";
						// Only grid lines whose kinds lack an A are re-wrapped. Alteration lines
						// keep their stored row breaks.
						if (!gridItem.Kinds.Contains("A"))
						{
							// Newlines become spaces and runs of spaces are collapsed in a single
							// pass, giving one word stream.
							gridItem.Description = gridItem.Description.Replace('\n', ' ');
							gridItem.Description = gridItem.Description.Replace("  ", " ");
							gridItem.Description = gridItem.Description.Replace("   ", " ");
							gridItem.ItemDescription = gridItem.ItemDescription.Replace("  ", " ");
							gridItem.ItemDescription = gridItem.ItemDescription.Replace("   ", " ");
							// The item's own name inside the upper-cased description is replaced
							// with "item ". Splitting then usually yields "item" at index 0 and an
							// empty word at index 1, which is why the options are taken from index
							// 2.
							gridItem.Description = gridItem.Description.ToUpper().Replace(gridItem.ItemDescription.ToUpper().TrimEnd(new char[0]), "item ");
							string[] descriptionWords = gridItem.Description.Split(' ');
							string wrappedDescription = "";
							string currentLine = "";
							// The item name becomes the first row, and it gets a line break only
							// when option words follow it.
							if (descriptionWords.Length == 1 || (descriptionWords.Length == 2 && descriptionWords[1] == ""))
							{
								wrappedDescription = gridItem.ItemDescription;
							}
							else
							{
								wrappedDescription = gridItem.ItemDescription + "\n";
							}
							for (int i = 1; i < descriptionWords.Length; i++)
							{
								// From index 2, a word without '*' is joined with the words after
								// it up to the first word that contains '*'. The joined text
								// replaces that later word and i jumps to it. Example: words "A"
								// and "B*" at 2 and 3 become "A B*" at index 3. If no '*' follows,
								// the word is left unchanged.
								if (i >= 2 && descriptionWords[i] != "" && !descriptionWords[i].Contains("*"))
								{
									string joinedWords = "";
									for (int j = i; j < descriptionWords.Length; j++)
									{
										joinedWords = joinedWords + " " + descriptionWords[j];
										if (joinedWords.Contains("*"))
										{
											i = j;
											descriptionWords[i] = joinedWords.TrimStart();
											break;
										}
									}
								}
								// The limit is 30 characters, counting currentLine plus the next
								// word without the joining space.
								if ((currentLine + descriptionWords[i]).Length > 30)
								{
									wrappedDescription = wrappedDescription + currentLine.TrimEnd() + "\n";
									currentLine = descriptionWords[i - 1] + " " + descriptionWords[i];
								}
								else
								{
									currentLine = currentLine + " " + descriptionWords[i];
									// Removes the space left at the front when currentLine started
									// empty.
									if (currentLine.Length > 1 && currentLine.Substring(0, 1) == " ")
									{
										currentLine = currentLine.Substring(1);
									}
								}
							}
							if (currentLine.Length > 0)
							{
								wrappedDescription += currentLine;
								currentLine = "";
							}
							gridItem.Description = wrappedDescription;
						}
						string[] descriptionRows = gridItem.Description.Split('\n');
						string[] priceRows = gridItem.Price.Split('\n');
						string[] noPriceRows = gridItem.NoPriceOption.Split('\n');
						int descriptionRowCount = descriptionRows.Count();
						int priceRowCount = priceRows.Count();
						string lastOptionRow = "";
						// This loop runs over the NoPriceOption rows, so Price needs at least as
						// many rows as NoPriceOption.
						for (int i2 = 0; i2 < noPriceRows.Count(); i2++)
						{
							if (noPriceRows[i2] == "True")
							{
								decimal d = Convert.ToDecimal(priceRows[0].Trim().Substring(1)) + Convert.ToDecimal(priceRows[i2].Trim().Substring(1));
								priceRows[0] = "$" + d.ToString("0.00", CultureInfo.InvariantCulture);
							}
						}
						for (int k = 0; k < descriptionRowCount; k++)
						{
							// First row: 6-character prefix + 32 + a price padded to 10 ends at
							// column 48. Option rows: 8-character arrow + 31 = 39, and the price
							// is padded to 48 - 39 = 9. A row longer than 31 characters shrinks
							// that pad.
							if (k == 0)
							{
								lineText += descriptionRows[k].PadRight(32);
							}
							else
							{
								lineText = lineText + "      ->" + descriptionRows[k].PadRight(31);
								lastOptionRow = "      ->" + descriptionRows[k].PadRight(31);
							}
							if (k < priceRowCount)
							{
								if (noPriceRows[k] == "True")
								{
									lineText += "\n";
								}
								else if (priceRows[k].Trim() == "$0.00")
								{
									lineText += "\n";
								}
								else if (k == 0)
								{
									lineText = lineText + priceRows[k].PadLeft(10) + "\n";
								}
								else
								{
									lineText = lineText + priceRows[k].PadLeft(48 - lastOptionRow.Length) + "\n";
								}
							}
							else
							{
								lineText += "\n";
							}
						}
					}
					// Tightens the gap after the arrow, so an option row that begins with spaces
					// starts one space after "->".
					lineText = lineText.Replace("->   ", "-> ");
					lineText = lineText.Replace("->  ", "-> ");
					result += lineText;
					// Unlike getBodyString42, every grid line is copied here once any shirt
					// exists, including the empty text of null entries.
					if (shirtPcs > 0)
					{
						string[] lineParts = lineText.Split('$');
						this.Page_ShirtBodyString = this.Page_ShirtBodyString + lineParts[0] + "\n";
					}
				}
				// Totals and page counts are filled exactly as in getBodyString42.
				this.slip.DCPcs = dcPcs;
				this.slip.LDPcs = ldPcs;
				this.slip.ALPcs = alPcs;
				this.slip.POPcs = prPcs;
				this.slip.OTPcs = otPcs;
				this.slip.ShirtPcs = shirtPcs;
				this.slip.WFPcs = wfPcs;
				this.slip.DCAmt = dcAmt;
				this.slip.LDAmt = ldAmt;
				this.slip.POAmt = prAmt;
				this.slip.ALAmt = alAmt;
				this.slip.OTAmt = otAmt;
				this.slip.ShirtAmt = shirtAmt;
				this.slip.WFAmt = wfAmt;
				this.Page_DryCleaningPcs = dcPcs;
				this.Page_LaundryPcs = ldPcs;
				this.Page_ShirtPcs = shirtPcs;
				this.Page_PressPcs = prPcs;
				this.Page_AlterationPcs = alPcs;
				this.Page_HHPcs = otPcs;
				this.Page_HouseHoldPcs = otPcs;
				this.Page_WashFoldPcs = wfPcs;
				this.Page_DryCleaningPcs += this.Page_HHPcs;
				this.Page_OthersPcs = 0;
			}
			catch (Exception ex)
			{
				// Logs and shows the error, then returns whatever text was built before it.
				GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
				MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
			}
			return result;
		}
	}
}
