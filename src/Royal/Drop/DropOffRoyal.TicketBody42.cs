using MainModule.Common;
using MainModule.Model;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Drop
{
	public partial class DropOffRoyal : UserControl
	{
		/// <summary>
		/// Builds the printed item lines of the ticket and stores per-service piece and amount
		/// totals on each item, on the slip and on the page. All counters are reset first, so
		/// repeated calls do not accumulate.
		/// </summary>
		private string getBodyString42()
		{
			string result = "";
			this.Page_ShirtBodyString = "";
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			int num7 = 0;
			decimal num8 = 0m;
			decimal num9 = 0m;
			decimal num10 = 0m;
			decimal num11 = 0m;
			decimal num12 = 0m;
			decimal num13 = 0m;
			decimal num14 = 0m;
			string text = "";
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
						num += item.Pieces;
						num8 += item.SubtotalButAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						break;
					// Wash-and-fold counts one per line, not by pieces, and uses the full
					// Subtotal.
					case "W":
						num7++;
						num14 += item.Subtotal;
						item.WFPcs = 1;
						item.WFAmount = item.Subtotal;
						break;
					case "L":
						num2 += item.Pieces;
						num9 += item.SubtotalButAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							num6 += item.Pieces;
							num13 += item.SubtotalButAL;
							item.ShirtPcs = item.Pieces;
							item.ShirtAmount = item.SubtotalButAL;
						}
						break;
					case "A":
						num4 += item.Pieces;
						num11 += item.SubtotalAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "P":
						num3 += item.Pieces;
						num10 += item.SubtotalButAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						break;
					case "O":
						num5 += item.Pieces;
						num12 += item.SubtotalButAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						break;
					// Combined codes count the same pieces in both services. The base service
					// takes SubtotalButAL and alterations take SubtotalAL, so the amount is split
					// while the piece count is doubled.
					case "DA":
					case "AD":
						num += item.Pieces;
						num4 += item.Pieces;
						num8 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					// Unlike case "L", a shirt in a combined laundry-and-alteration line adds to
					// the shirt totals but does not set ShirtPcs or ShirtAmount on the item.
					case "LA":
					case "AL":
						num2 += item.Pieces;
						num4 += item.Pieces;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							num6 += item.Pieces;
							num13 += item.SubtotalButAL;
						}
						num9 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "PA":
					case "AP":
						num3 += item.Pieces;
						num4 += item.Pieces;
						num10 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "OA":
					case "AO":
						num5 += item.Pieces;
						num4 += item.Pieces;
						num12 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					}
					if (item.listSlipItemOptions != null)
					{
						string text2 = "";
						foreach (SlipItemOption listSlipItemOption in item.listSlipItemOptions)
						{
							if (listSlipItemOption.Comment != "" && listSlipItemOption.Comment != "PrintPrice" && listSlipItemOption.Comment != "NoPrintPrice")
							{
								// Appends the comment to the option's Description on the shared
								// object itself, so calling this method twice on the same items
								// adds the comment twice.
								listSlipItemOption.Description += listSlipItemOption.Comment;
								text2 = text2 + " " + listSlipItemOption.Description;
							}
							else
							{
								text2 = text2 + " " + listSlipItemOption.Description;
							}
							// Sets the delivery flag but never clears it here, so once set it
							// stays true for later calls.
							if (listSlipItemOption.Description.ToUpper().Contains("PICKUP/DEL") || listSlipItemOption.Description.ToUpper().Contains("PICK/DEL") || listSlipItemOption.Description.ToUpper().Contains("DELIVERY"))
							{
								this.boDelivery = true;
							}
						}
						text2 = text2.TrimStart();
						if (text2.Contains("Starch") || text2.Contains("STARCH"))
						{
							// Only the first matching level is counted per item, in this order,
							// and each count adds Quantity, not Pieces.
							if (text2.ToUpper().Contains("NO STARCH"))
							{
								text = "NO STARCH";
								this.intNoStarch += item.Quantity;
							}
							else if (text2.ToUpper().Contains("LIGHT STARCH"))
							{
								text = "LGT STARCH";
								this.intLgtStarch += item.Quantity;
								text2 = text2.Replace("LIGHT STARCH", "LGT STARCH");
							}
							else if (text2.ToUpper().Contains("MEDIUM STARCH"))
							{
								text = "MED STARCH";
								this.intMedStarch += item.Quantity;
								text2 = text2.Replace("MEDIUM STARCH", "MED STARCH");
							}
							else if (text2.ToUpper().Contains("EXT HEAVY STARCH"))
							{
								text = "EX-HVY STARCH";
								this.intExtHvyStarch += item.Quantity;
								// Only this branch upper-cases the option text before replacing;
								// the other branches replace on the text as typed, so mixed-case
								// input stays unabbreviated.
								text2 = text2.ToUpper().Replace("EXT HEAVY STARCH", "X-HVY STARCH");
							}
							else if (text2.ToUpper().Contains("HEAVY STARCH"))
							{
								text = "HVY STARCH";
								this.intHvyStarch += item.Quantity;
								text2 = text2.Replace("HEAVY STARCH", "HVY STARCH");
							}
							// The box flag is only looked for inside the starch check, so a box
							// request on an item with no starch option is never noticed.
							if (text2.Contains("Box") || text2.Contains("BOX"))
							{
								this.Page_boBox = true;
								text += " - BOX";
							}
						}
					}
				}
				foreach (GridItem gridItem in this.gridItems)
				{
					string text3 = "";
					if (gridItem != null)
					{
						text3 = gridItem.Kinds;
						// Pads so that code plus quantity is four characters wide: "D" with 5
						// gives "D  5", and "DA" with 12 gives "DA12".
						if (text3.Length == 1)
						{
							text3 += gridItem.Quantity.ToString().PadLeft(3);
						}
						else
						{
							text3 += gridItem.Quantity.ToString().PadLeft(2);
						}
						text3 += "  ";
						gridItem.Description = gridItem.Description.Replace("\n \n", "\n");
						gridItem.Description = gridItem.Description.Replace("\n\n \n", "\n");
						gridItem.Description = gridItem.Description.Replace("\n\n", "\n");
						// Replacements run in this order, so a triple newline is already reduced
						// by the earlier double-newline pass before this line sees it.
						gridItem.Description = gridItem.Description.Replace("\n\n\n", "\n");
						// ToUpper runs before the starch abbreviations, so the description is
						// printed fully upper-case. EXT HEAVY must be shortened before HEAVY, or
						// it would become "EXT HVY STARCH".
						gridItem.Description = gridItem.Description.ToUpper().Replace("EXT HEAVY STARCH", "X-HVY STARCH");
						gridItem.Description = gridItem.Description.Replace("HEAVY STARCH", "HVY STARCH");
						gridItem.Description = gridItem.Description.Replace("MEDIUM STARCH", "MED STARCH");
						gridItem.Description = gridItem.Description.Replace("LIGHT STARCH", "LGT STARCH");
						string[] array = gridItem.Description.Split('\n');
						string[] array2 = gridItem.Price.Split('\n');
						string[] array3 = gridItem.NoPriceOption.Split('\n');
						int num15 = array.Count();
						int num16 = array2.Count();
						for (int i = 0; i < num15; i++)
						{
							// Indexes NoPriceOption by the description row count, so a
							// NoPriceOption with fewer lines than the description throws
							// IndexOutOfRange, which the catch below reports.
							if (array3[i] == "True")
							{
								// When an option row is flagged "True" in NoPriceOption, its price
								// is folded into the first row's price, e.g. "$12.50" + "$2.00"
								// makes row 0 read "$14.00". Each price must start with one symbol
								// character, since Substring(1) drops it before parsing; an empty
								// or unparsable price throws and ends the whole body.
								decimal d = Convert.ToDecimal(array2[0].Trim().Substring(1)) + Convert.ToDecimal(array2[i].Trim().Substring(1));
								array2[0] = "$" + d.ToString("0.00", CultureInfo.InvariantCulture);
							}
						}
						for (int j = 0; j < num15; j++)
						{
							if (j == 0)
							{
								// The first row is padded to 28 characters and later rows to 4 +
								// 30, so an 8-wide price lines up in the same column.
								text3 += array[j].PadRight(28);
							}
							else
							{
								text3 = text3 + "    " + array[j].PadRight(30);
							}
							if (j < num16)
							{
								if (array3[j] == "True")
								{
									text3 += "\n";
								}
								else if (array2[j].Trim() == "$0.00")
								{
									text3 += "\n";
								}
								else
								{
									text3 = text3 + array2[j].PadLeft(8) + "\n";
								}
							}
							else
							{
								text3 += "\n";
							}
						}
					}
					result += text3;
					// Keeps only the text before the first '$' of laundry lines, so the shirt copy
					// carries no prices.
					if (num6 > 0 && gridItem != null && gridItem.Kinds.Contains("L"))
					{
						string[] array4 = text3.Split('$');
						this.Page_ShirtBodyString = this.Page_ShirtBodyString + array4[0] + "\n";
					}
				}
				this.slip.DCPcs = num;
				this.slip.LDPcs = num2;
				this.slip.ALPcs = num4;
				this.slip.POPcs = num3;
				this.slip.OTPcs = num5;
				this.slip.ShirtPcs = num6;
				this.slip.WFPcs = num7;
				this.slip.DCAmt = num8;
				this.slip.LDAmt = num9;
				this.slip.POAmt = num10;
				this.slip.ALAmt = num11;
				this.slip.OTAmt = num12;
				this.slip.ShirtAmt = num13;
				this.slip.WFAmt = num14;
				this.Page_DryCleaningPcs = num;
				this.Page_LaundryPcs = num2;
				this.Page_ShirtPcs = num6;
				this.Page_PressPcs = num3;
				this.Page_AlterationPcs = num4;
				// HHPcs and HouseHoldPcs both take the "O" count, and that count is then added
				// into dry-cleaning pieces as well.
				this.Page_HHPcs = num5;
				this.Page_HouseHoldPcs = num5;
				this.Page_WashFoldPcs = num7;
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
		/// Same totals as getBodyString42, but with wider lines. Descriptions of lines other than
		/// alterations are re-wrapped to about 30 characters, and option rows are prefixed with
		/// "-&gt;".
		/// </summary>
		private string getBodyString_GBS()
		{
			string result = "";
			this.Page_ShirtBodyString = "";
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			int num7 = 0;
			decimal num8 = 0m;
			decimal num9 = 0m;
			decimal num10 = 0m;
			decimal num11 = 0m;
			decimal num12 = 0m;
			decimal num13 = 0m;
			decimal num14 = 0m;
			string text = "";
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
						num += item.Pieces;
						num8 += item.SubtotalButAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						break;
					case "W":
						num7++;
						num14 += item.Subtotal;
						item.WFPcs = 1;
						item.WFAmount = item.Subtotal;
						break;
					case "L":
						num2 += item.Pieces;
						num9 += item.SubtotalButAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							num6 += item.Pieces;
							num13 += item.SubtotalButAL;
							item.ShirtPcs = item.Pieces;
							item.ShirtAmount = item.SubtotalButAL;
						}
						break;
					case "A":
						num4 += item.Pieces;
						num11 += item.SubtotalAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "P":
						num3 += item.Pieces;
						num10 += item.SubtotalButAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						break;
					case "O":
						num5 += item.Pieces;
						num12 += item.SubtotalButAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						break;
					case "DA":
					case "AD":
						num += item.Pieces;
						num4 += item.Pieces;
						num8 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.DCPcs = item.Pieces;
						item.DCAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "LA":
					case "AL":
						num2 += item.Pieces;
						num4 += item.Pieces;
						if (item.ItemDescription.Contains("Shirt") || item.ItemDescription.Contains("SHIRT"))
						{
							num6 += item.Pieces;
							num13 += item.SubtotalButAL;
						}
						num9 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.LDPcs = item.Pieces;
						item.LDAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "PA":
					case "AP":
						num3 += item.Pieces;
						num4 += item.Pieces;
						num10 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.POPcs = item.Pieces;
						item.POAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					case "OA":
					case "AO":
						num5 += item.Pieces;
						num4 += item.Pieces;
						num12 += item.SubtotalButAL;
						num11 += item.SubtotalAL;
						item.OTPcs = item.Pieces;
						item.OTAmount = item.SubtotalButAL;
						item.ALPcs = item.Pieces;
						item.ALAmount = item.SubtotalAL;
						break;
					}
					if (item.listSlipItemOptions != null)
					{
						string text2 = "";
						foreach (SlipItemOption listSlipItemOption in item.listSlipItemOptions)
						{
							if (listSlipItemOption.Comment != "" && listSlipItemOption.Comment != "PrintPrice" && listSlipItemOption.Comment != "NoPrintPrice")
							{
								listSlipItemOption.Description += listSlipItemOption.Comment;
								text2 = text2 + " " + listSlipItemOption.Description;
							}
							else
							{
								text2 = text2 + " " + listSlipItemOption.Description;
							}
						}
						text2 = text2.TrimStart();
						if (text2.Contains("Starch") || text2.Contains("STARCH"))
						{
							if (text2.ToUpper().Contains("NO STARCH"))
							{
								text = "NO STARCH";
								this.intNoStarch += item.Quantity;
							}
							else if (text2.ToUpper().Contains("LIGHT STARCH"))
							{
								text = "LGT STARCH";
								this.intLgtStarch += item.Quantity;
							}
							else if (text2.ToUpper().Contains("MEDIUM STARCH"))
							{
								text = "MED STARCH";
								this.intMedStarch += item.Quantity;
							}
							else if (text2.ToUpper().Contains("EXTRA HEAVY STARCH"))
							{
								text = "EXT HVY STARCH";
								this.intExtHvyStarch += item.Quantity;
							}
							else if (text2.ToUpper().Contains("HEAVY STARCH"))
							{
								text = "HVY STARCH";
								this.intHvyStarch += item.Quantity;
							}
							if (text2.Contains("Box") || text2.Contains("BOX"))
							{
								this.Page_boBox = true;
								text += " - BOX";
							}
						}
					}
				}
				foreach (GridItem gridItem in this.gridItems)
				{
					string text3 = "";
					if (gridItem != null)
					{
						text3 = gridItem.Kinds;
						if (text3.Length == 1)
						{
							text3 += gridItem.Quantity.ToString().PadLeft(3);
						}
						else
						{
							text3 += gridItem.Quantity.ToString().PadLeft(2);
						}
						text3 += "  ";
						if (!gridItem.Kinds.Contains("A"))
						{
							gridItem.Description = gridItem.Description.Replace('\n', ' ');
							gridItem.Description = gridItem.Description.Replace("  ", " ");
							gridItem.Description = gridItem.Description.Replace("   ", " ");
							gridItem.ItemDescription = gridItem.ItemDescription.Replace("  ", " ");
							gridItem.ItemDescription = gridItem.ItemDescription.Replace("   ", " ");
							// Replaces the item name inside the upper-cased description with "item
							// ", so that the split yields the name as token 0 and the options
							// after it. If the name is not found, the first word is treated as the
							// name.
							gridItem.Description = gridItem.Description.ToUpper().Replace(gridItem.ItemDescription.ToUpper().TrimEnd(new char[0]), "item ");
							string[] array = gridItem.Description.Split(' ');
							string text4 = "";
							string text5 = "";
							if (array.Length == 1 || (array.Length == 2 && array[1] == ""))
							{
								text4 = gridItem.ItemDescription;
							}
							else
							{
								text4 = gridItem.ItemDescription + "\n";
							}
							for (int i = 1; i < array.Length; i++)
							{
								// Joins words from here up to the next word containing '*' into
								// one token, so that text ending at a '*' marker stays on one
								// line. Without a later '*', the tokens are left as they are.
								if (i >= 2 && array[i] != "" && !array[i].Contains("*"))
								{
									string text6 = "";
									for (int j = i; j < array.Length; j++)
									{
										text6 = text6 + " " + array[j];
										if (text6.Contains("*"))
										{
											i = j;
											array[i] = text6.TrimStart();
											break;
										}
									}
								}
								if ((text5 + array[i]).Length > 30)
								{
									text4 = text4 + text5.TrimEnd() + "\n";
									// On overflow the previous word is carried onto the new line
									// together with the current one.
									text5 = array[i - 1] + " " + array[i];
								}
								else
								{
									text5 = text5 + " " + array[i];
									if (text5.Length > 1 && text5.Substring(0, 1) == " ")
									{
										text5 = text5.Substring(1);
									}
								}
							}
							if (text5.Length > 0)
							{
								text4 += text5;
								text5 = "";
							}
							gridItem.Description = text4;
						}
						string[] array2 = gridItem.Description.Split('\n');
						string[] array3 = gridItem.Price.Split('\n');
						string[] array4 = gridItem.NoPriceOption.Split('\n');
						int num15 = array2.Count();
						int num16 = array3.Count();
						string text8 = "";
						// Here the loop runs over the NoPriceOption rows, so a Price with fewer
						// lines than NoPriceOption throws.
						for (int i2 = 0; i2 < array4.Count(); i2++)
						{
							if (array4[i2] == "True")
							{
								decimal d = Convert.ToDecimal(array3[0].Trim().Substring(1)) + Convert.ToDecimal(array3[i2].Trim().Substring(1));
								array3[0] = "$" + d.ToString("0.00", CultureInfo.InvariantCulture);
							}
						}
						for (int k = 0; k < num15; k++)
						{
							if (k == 0)
							{
								text3 += array2[k].PadRight(32);
							}
							else
							{
								text3 = text3 + "      ->" + array2[k].PadRight(31);
								text8 = "      ->" + array2[k].PadRight(31);
							}
							if (k < num16)
							{
								if (array4[k] == "True")
								{
									text3 += "\n";
								}
								else if (array3[k].Trim() == "$0.00")
								{
									text3 += "\n";
								}
								else if (k == 0)
								{
									text3 = text3 + array3[k].PadLeft(10) + "\n";
								}
								else
								{
									// Pads so that the price ends at column 48 after the
									// 39-character "->" row.
									text3 = text3 + array3[k].PadLeft(48 - text8.Length) + "\n";
								}
							}
							else
							{
								text3 += "\n";
							}
						}
					}
					// Squeezes the spaces after "->" once the padded rows are built. Any padding
					// lost this way is not put back.
					text3 = text3.Replace("->   ", "-> ");
					text3 = text3.Replace("->  ", "-> ");
					result += text3;
					// Unlike getBodyString42, every line is copied to the shirt text whenever any
					// shirt exists, not only laundry lines.
					if (num6 > 0)
					{
						string[] array5 = text3.Split('$');
						this.Page_ShirtBodyString = this.Page_ShirtBodyString + array5[0] + "\n";
					}
				}
				this.slip.DCPcs = num;
				this.slip.LDPcs = num2;
				this.slip.ALPcs = num4;
				this.slip.POPcs = num3;
				this.slip.OTPcs = num5;
				this.slip.ShirtPcs = num6;
				this.slip.WFPcs = num7;
				this.slip.DCAmt = num8;
				this.slip.LDAmt = num9;
				this.slip.POAmt = num10;
				this.slip.ALAmt = num11;
				this.slip.OTAmt = num12;
				this.slip.ShirtAmt = num13;
				this.slip.WFAmt = num14;
				this.Page_DryCleaningPcs = num;
				this.Page_LaundryPcs = num2;
				this.Page_ShirtPcs = num6;
				this.Page_PressPcs = num3;
				this.Page_AlterationPcs = num4;
				this.Page_HHPcs = num5;
				this.Page_HouseHoldPcs = num5;
				this.Page_WashFoldPcs = num7;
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
	}
}
