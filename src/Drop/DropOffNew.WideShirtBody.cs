/*
 * Formats the item lines of a drop-off slip as fixed-width text, one block per item in slipItems.
 * Each block is a line built from the group code, the quantity and the description. The item's
 * options follow, wrapped into indented lines, with the alteration price in a right-hand column. A
 * starch option is lifted onto the item line as a short label, and box items set Page_boBox. The
 * 42-column method covers only laundry shirts and prints no item price. The other method covers
 * every item, prints its price and writes piece counts and amounts into slip; both set
 * slip.InvoiceStatusCode to 2 when an alteration price is "LATER".
 */
using System;
using System.Linq;
using System.Speech.Synthesis;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using MainModule.Common;
using MainModule.Model;

using System.Data;

using System.Media;
using System.Text.RegularExpressions;

using System.Windows.Forms.VisualStyles;

using System.Windows.Threading;

namespace MainModule.Drop
{
	public  partial class DropOffNew : System.Windows.Controls.UserControl,


    System.Windows.Markup.IComponentConnector
	{
		/// <summary>
		/// Builds the shirt block text: an item is kept only when its ItemCode contains "L" and its
		/// description contains "Shirt" or "SHIRT". Options wrap on 27-character blocks and the
		/// price field is padded to column 32 plus a 10-wide field, giving 42-character lines.
		/// Nothing is written to slip totals here; the piece and amount sums stay in local
		/// variables.
		/// </summary>
		private string getShirtBodyString_42Cols()
		{
			String _strBodyString = "";

			int intDCPcs = 0;
			int intLDPcs = 0;
			int intPOPcs = 0;
			int intALPcs = 0;
			int intOTPcs = 0;
			int intShirtPcs = 0;

			decimal decDC = 0;
			decimal decLD = 0;
			decimal decPO = 0;
			decimal decAL = 0;
			decimal decOT = 0;
			decimal decShirt = 0;
			// Cleared before the loop so the flag reflects only this pass; a box shirt description
			// or a Box option sets it again.
			Page_boBox =false;
			try
			{
				foreach (SlipItem mySlipItem in slipItems)
				{
					// ItemCode.Contains("L") lets both "L" and "AL" codes through, so
					// alteration-priced shirts are handled here too.
					if (mySlipItem.ItemCode.Contains("L"))
					{
				
						// No Starch , LIGHT STARCH , MEDIUM STARCH  , HEAVY STARCH , EXTRA HEAVY STARCH.
						if (mySlipItem.ItemDescription.Contains("Shirt") || mySlipItem.ItemDescription.Contains("SHIRT") ||
						mySlipItem.ItemDescription.Contains("Shirts") || mySlipItem.ItemDescription.Contains("Shirts"))
						{
							String strTemp = "";
							int intStarchLineCount = 1;
							strTemp = getCurrentGroupCode(mySlipItem.GroupID);
							// PadLeft(2) right-aligns quantities up to 99, e.g. 3 becomes " 3";
							// larger quantities widen the line.
							strTemp += mySlipItem.Quantity.ToString().PadLeft(2);
							// The trailing "\n" matters: the starch step splits strTemp on it to
							// get back the item line and measure its width.
							strTemp += "  " + mySlipItem.ItemDescription.PadRight(27) + "           " + "\n";
							switch (mySlipItem.ItemCode)
							{
								case "D":
									intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decDC += mySlipItem.DCAmount;
									break;
								case "L":
									intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decLD += mySlipItem.LDAmount;
									// For Shirt

									if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
									{

										intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
										decShirt += mySlipItem.ShirtAmount;
										// A box shirt sets Page_boBox from its description alone,
										// even when it has no Box option.
										if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
										{
											Page_boBox = true;
										}

									}
									break;
								case "A":
									intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decAL += mySlipItem.ALAmount;
									break;
								case "P":
									intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decPO += mySlipItem.POAmount;
									break;
								case "O":
									intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decOT += mySlipItem.OTAmount;
									break;

								case "AD":
									intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decDC += mySlipItem.DCAmount;
									decAL += mySlipItem.ALAmount;
									break;
								case "AL":
									intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
								
								
									if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
									{
										intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
										decShirt += mySlipItem.ShirtAmount;
										if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
										{
											Page_boBox = true;
										}
									}
									decLD += mySlipItem.LDAmount;
									decAL += mySlipItem.ALAmount;
									break;
								case "AP":
									intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;

									decPO += mySlipItem.POAmount;
									decAL += mySlipItem.ALAmount;
									break;
								case "AO":
									intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
									decOT += mySlipItem.OTAmount;
									decAL += mySlipItem.ALAmount;
									break;


							}
							// A null option list leaves only the item line for this shirt.
							if (mySlipItem.listSlipItemOptions != null)
							{
								int intIndex = 0;
								String strTempItemOptions = "";

								foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
								{
									// The comment goes into a copy made for printing, not into
									// the option object itself.
									string strOptionDescription = mySlipItemOption.Description + mySlipItemOption.Comment;

									// Only the last line built so far is measured, so wrapping
									// restarts after each newline.
									String strLastWordToDisplay = strTempItemOptions.Split('\n').LastOrDefault();
									// Integer division counts whole 27-character blocks; an option
									// wraps when adding it would move the count up. For a
									// 20-character last line and option "1" + a 6-character
									// description, 20 / 27 = 0 before and 29 / 27 = 1 after, so
									// that option goes on a new line.
									int intDescCountBeforeAdding = strLastWordToDisplay.Length / 27;
									int intDescCountIfAdding = (strLastWordToDisplay + ", " + mySlipItemOption.Quantity.ToString() + strOptionDescription).Length / 27;
									// IF Over 1 Line
									if (intIndex == 0)
									{
										// The first option always starts the text fresh with a
										// five-space indent.
										strTempItemOptions = "     " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;

										// if 1 Option only
										if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0, 1) == "A")
										{
											if (mySlipItemOption.isFuturePrice)
											{
												strTempItemOptions = strTempItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
												// A future-priced option marks the whole slip, not
												// just this item.
												slip.InvoiceStatusCode = 2; // Pending
											}
											else
											{
												strTempItemOptions = strTempItemOptions.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
											}
										}
									}
									else if (intDescCountIfAdding > intDescCountBeforeAdding)
									{
										// When the first line is about to wrap on an alteration
										// code, the price column is closed on that first line
										// before the next option starts; any future-priced option
										// in the list shows "A: LATER" instead of the amount.
										if (intStarchLineCount == 1 && mySlipItem.ItemCode.Contains("A"))
										{
											if (mySlipItemOption.isFuturePrice)
											{
												if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
												{
													strTempItemOptions = strTempItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
													slip.InvoiceStatusCode = 2; // Pending
												}
												else
												{
													strTempItemOptions = strTempItemOptions.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
												}
											}
											else
											{
												if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
												{
													strTempItemOptions = strTempItemOptions.PadRight(32) + "A: LATER".PadLeft(10) + Environment.NewLine;
													slip.InvoiceStatusCode = 2; // Pending
												}
												else
												{
													strTempItemOptions = strTempItemOptions.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
												}
											}
										}
										else
										{
											strTempItemOptions += Environment.NewLine; // Add \n For Lines
										}

										strTempItemOptions += "     " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;
										// Counts option lines so the price is added only while
										// still on the first one.
										intStarchLineCount++;
									}
									else if (intStarchLineCount == 1 && mySlipItem.listSlipItemOptions.Count - 1 == intIndex)
									{
										strTempItemOptions += ", " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;

										if (mySlipItem.ItemCode.Contains('A'))
										{
											if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
											{
												strTempItemOptions = strTempItemOptions.PadRight(32) + "A: LATER".PadLeft(10);
												slip.InvoiceStatusCode = 2; // Pending
											}
											else
											{
												strTempItemOptions = strTempItemOptions.PadRight(32) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
											}
										}

									}
									else
									{
										// Otherwise the option joins the current line after a
										// comma.
										strTempItemOptions += ", " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;
									}

									
									intIndex++;
								}

								// Starch handling cuts the starch phrase out of the options and
								// shows it in short form on the item line.
								if (strTempItemOptions.Contains("Starch") || strTempItemOptions.Contains("STARCH"))
								{
									// Splitting on "\n" yields the item line and an empty tail;
									// the untrimmed line length minus one is saved to pad the
									// rebuilt line back to about its old width.
									String[] strArrItemCode = strTemp.Split('\n');
									int intMaxLengthLine1 = strArrItemCode[0].Length - 1;
									strArrItemCode[0] = strArrItemCode[0].TrimEnd();
									strArrItemCode[1] = strArrItemCode[1];

									String _strShirtOptions = "";
									// Upper-case search so either spelling is found; the index is
									// then used on the original text.
									int intIndexOfStarch = strTempItemOptions.ToUpper().IndexOf("STARCH");
									int intStarchOptionStartIndex = 0;
									int intStarchOptionStartIndexCount = 0;

									// This walks back from two characters before "STARCH", past
									// the space in front of it, and looks at most fifteen characters
									// further. It stops at the second space found, or the third for
									// "Ext Heavy" or "Extra Heavy". For "     1
									// Light Starch" the first space is before "Light" and the
									// second is before "1", so the cut below is " 1 Light Starch".
									int intStarchSpacesNeeded = Regex.IsMatch(strTempItemOptions.Substring(0, intIndexOfStarch).ToUpper().TrimEnd(), "EXT(RA)? HEAVY$") ? 3 : 2;
									for (int i = intIndexOfStarch - 2; i > intIndexOfStarch - 17 && i >= 0; i-- )
									{
										if (strTempItemOptions[i] == ' ')
										{
											intStarchOptionStartIndex = i;
											intStarchOptionStartIndexCount += 1;
											if (intStarchOptionStartIndexCount == intStarchSpacesNeeded)
											{
												break;
											}
										}
									}
									// The cut runs from the found space through the six letters of
									// STARCH, and the remaining options are joined around the gap.
									_strShirtOptions = strTempItemOptions.Substring(intStarchOptionStartIndex, intIndexOfStarch - intStarchOptionStartIndex + 6);
									strTempItemOptions = strTempItemOptions.Substring(0, intStarchOptionStartIndex) + strTempItemOptions.Substring(intIndexOfStarch + 6);

									strTempItemOptions = strTempItemOptions.TrimStart();
									strTempItemOptions = strTempItemOptions.TrimEnd();

									// After trimming, PadLeft(38) right-aligns shorter leftovers
									// within 38 characters; longer text is left unchanged.
									strTempItemOptions = strTempItemOptions.PadLeft(38);

									// Digits are removed so " 1 Light Starch" becomes "Light
									// Starch" after the trim.
									_strShirtOptions = Regex.Replace(_strShirtOptions, @"[0-9]", "");
									_strShirtOptions = _strShirtOptions.TrimStart();

									String _strShirtOption1 = _strShirtOptions;

									// Only the first word picks the short label; any other first
									// word, such as "Ext" or an upper-case "NO", keeps the
									// stripped text itself as the label.
									switch (_strShirtOption1.Split(' ')[0])
									{
										case "No":
											_strShirtOption1 = "NO STARCH";
											break;
										case "Light":
											_strShirtOption1 = "LGT STARCH";
											break;
										case "Medium":
											_strShirtOption1 = "MED STARCH";
											break;
										case "Heavy":
											_strShirtOption1 = "HVY STARCH";
											break;
										case "Extra":
											_strShirtOption1 = "EXT HVY STARCH";
											break;
									}

									// A Box option is moved into the label as " - BOX" and removed
									// from the leftover options.
									if (strTempItemOptions.Contains("Box") || strTempItemOptions.Contains("BOX"))
									{
										Page_boBox = true;
										_strShirtOption1 = _strShirtOption1 + " - BOX";

										int intBoxStringStartPosition = 0;
										if (strTempItemOptions.Contains("Box"))
										{
											intBoxStringStartPosition = strTempItemOptions.IndexOf("Box");
										}
										else if (strTempItemOptions.Contains("BOX"))
										{
											intBoxStringStartPosition = strTempItemOptions.IndexOf("BOX");
										}

										// Past index 2, the two characters before "Box" and the
										// word itself are cut, which for a one-digit quantity like
										// "1 Box" removes the whole option; at index 1 the first
										// four characters go, and at index 0 or 2 nothing is cut.
										if (intBoxStringStartPosition > 2)
										{
											strTempItemOptions = strTempItemOptions.Substring(0, intBoxStringStartPosition - 2) + strTempItemOptions.Substring(intBoxStringStartPosition+3);
										}
										else if(strTempItemOptions.Length >= 4 && intBoxStringStartPosition == 1)
										{
											strTempItemOptions = strTempItemOptions.Substring(4);
											
										}

										// A newline within the first three characters is dropped
										// along with what precedes it, so the leftovers don't open
										// with an empty line.
										if (strTempItemOptions.Length > 0 && strTempItemOptions.Substring(0 , 1) == "\n")
										{
											strTempItemOptions = strTempItemOptions.Substring(1);
										}
										else if(strTempItemOptions.Length > 1 && strTempItemOptions.Substring(1, 1) == "\n")
										{
											strTempItemOptions = strTempItemOptions.Substring(2);
										}
										else if (strTempItemOptions.Length >2 && strTempItemOptions.Substring(2, 1) == "\n")
										{
											strTempItemOptions = strTempItemOptions.Substring(3);
										}

										// Whatever remains is given exactly one leading space.
										strTempItemOptions = " " + strTempItemOptions.TrimStart() ;
									}


									// The rebuilt item line is the trimmed text, " / " and the
									// label, padded to the saved width minus one more, i.e. two
									// short of the old line; a long label simply makes it longer.
									strTemp = strArrItemCode[0] + " / " + _strShirtOption1;
									strTemp = strTemp.PadRight(intMaxLengthLine1 - 1);
									strTemp += "\n"; 

									strTempItemOptions = strTempItemOptions.TrimEnd();
									if (strTempItemOptions != "")
									{
										// An "A:" price found past index 15 is blanked when its
										// dollar part has two or three digits. For "A: $12.50" the
										// dot is six past "A:" and nine characters become spaces;
										// for "A: $125.00" it is seven past and ten are blanked.
										// One-digit amounts and "A: LATER" stay.
										int intAstriskCheckPosition = strTempItemOptions.IndexOf("A:");
										if(intAstriskCheckPosition > 15)
										{
											if(strTempItemOptions.Substring(intAstriskCheckPosition + 6, 1) == ".")
											{
												strTempItemOptions = strTempItemOptions.Substring(0, intAstriskCheckPosition) + "         " + strTempItemOptions.Substring(intAstriskCheckPosition + 9);
											}
											if (strTempItemOptions.Substring(intAstriskCheckPosition + 7, 1) == ".")
											{
												strTempItemOptions = strTempItemOptions.Substring(0, intAstriskCheckPosition) + "          " + strTempItemOptions.Substring(intAstriskCheckPosition + 10);
											}
										}
										
										// Leftover options follow the rebuilt line with a
										// four-space indent.
										strTemp = strTemp + "    "  + strTempItemOptions;
									}

								}
								else
								{
									// Without starch the options go straight under the item line,
									// which already ends in "\n".
									strTemp += strTempItemOptions;
								}

								// A closing newline is added only when options left text, so an
								// item whose options were all consumed ends after its own line.
								strTempItemOptions = strTempItemOptions.TrimEnd();
								if (strTempItemOptions != "")
								{
									strTemp += "\n";
								}
							}
							_strBodyString += strTemp;
						}

					}
				}
				
				
			}
			catch (Exception ex)
			{
				// On any exception the error is logged and shown, and the text built before the
				// failing item is still returned.
				GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
				MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
			}


			return _strBodyString;
		}
		/// <summary>
		/// Builds the body for every item: description padded to 33, then SubtotalButAL as "$" plus
		/// two decimals in a 10-wide field. Options wrap on 33-character blocks with the price
		/// padded to 38, giving 48-character lines. Piece and amount totals per code are written
		/// into slip after the loop.
		/// </summary>
		private String getBodyString_0617_2015()
        {
            String _strBodyString = "";

            int intDCPcs = 0;
            int intLDPcs = 0;
            int intPOPcs = 0;
            int intALPcs = 0;
            int intOTPcs = 0;
            int intShirtPcs = 0;

            decimal decDC = 0;
            decimal decLD = 0;
            decimal decPO = 0;
            decimal decAL = 0;
            decimal decOT = 0;
            decimal decShirt = 0;
			// Only Page_boBox is reset here; Page_intLaundryPcs, Page_intShirtPcs and
			// Page_intBoxPcs are added to without being reset first.
			Page_boBox = false;
            try
            {
                foreach (SlipItem mySlipItem in slipItems)
                {
                    String strTemp = "";
					int intStarchLineCount = 1;
					strTemp = getCurrentGroupCode(mySlipItem.GroupID);
					strTemp += mySlipItem.Quantity.ToString().PadLeft(2);
                    strTemp += "  " + mySlipItem.ItemDescription.PadRight(33);
                    // The "$" prefix is also the marker the starch step splits on to separate the
                    // text from the price.
                    strTemp += ("$" + mySlipItem.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                        strTemp += "\n";
                    // Pieces are UnitPieces times Quantity, and combined codes feed both sides: an
                    // "AD" item with UnitPieces 2 and Quantity 3 adds 6 to intDCPcs and to
                    // intALPcs, and its DCAmount and ALAmount to decDC and decAL.
                    switch (mySlipItem.ItemCode)
                    {
                        case "D":
                            intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decDC += mySlipItem.DCAmount;
                            break;
                        case "L":
                            intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decLD += mySlipItem.LDAmount;
                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            // For Shirt
                            if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decShirt += mySlipItem.ShirtAmount;
                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            }
                            break;
                        case "A":
                            intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decAL += mySlipItem.ALAmount;
                            break;
                        case "P":
                            intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decPO += mySlipItem.POAmount;
                            break;
                        case "O":
                            intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decOT += mySlipItem.OTAmount;
                            break;

                        case "AD":
                            intDCPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decDC += mySlipItem.DCAmount;
                            decAL += mySlipItem.ALAmount;
                            break;
                        case "AL":
                            intLDPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            Page_intLaundryPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                           
                            if (mySlipItem.ItemDescription.ToUpper().Contains("SHIRT"))
                            {
                                intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                                decShirt += mySlipItem.ShirtAmount;
                                Page_intShirtPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;

								// Only the "AL" case looks for "BOX" in a shirt description,
								// setting Page_boBox and counting its pieces into Page_intBoxPcs.
								if (mySlipItem.ItemDescription.ToUpper().Contains("BOX"))
								{
									Page_boBox = true;

									Page_intBoxPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;

								}

							}
                            decLD += mySlipItem.LDAmount;
                            decAL += mySlipItem.ALAmount;
                            break;
                        case "AP":
                            intPOPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                              
                            decPO += mySlipItem.POAmount;
                            decAL += mySlipItem.ALAmount;
                            break;
                        case "AO":
                            intOTPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            intALPcs += mySlipItem.UnitPieces * mySlipItem.Quantity;
                            decOT += mySlipItem.OTAmount;
                            decAL += mySlipItem.ALAmount;
                            break;

                       
                    }
                    if (mySlipItem.listSlipItemOptions != null)
                    {
                        int intIndex = 0;
                        String strTempItemOptions = "" ;

						foreach (SlipItemOption mySlipItemOption in mySlipItem.listSlipItemOptions)
                        {
							string strOptionDescription = mySlipItemOption.Description + mySlipItemOption.Comment;

							// Same wrapping rule as the shirt body, but on 33-character blocks:
							// the option moves to a new line when the block count of the last line
							// would go up.
							String strLastWordToDisplay = strTempItemOptions.Split('\n').LastOrDefault();
							int intDescCountBeforeAdding = strLastWordToDisplay.Length / 33;
							int intDescCountIfAdding = (strLastWordToDisplay + ", " + mySlipItemOption.Quantity.ToString() + strOptionDescription).Length / 33;
							// IF Over 1 Line
							if (intIndex == 0)
							{
								strTempItemOptions = "     " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;


								// if 1 Option only
								if (mySlipItem.listSlipItemOptions.Count == 1 && mySlipItem.ItemCode.Substring(0,1) == "A")
								{
									if (mySlipItemOption.isFuturePrice)
									{
										strTempItemOptions = strTempItemOptions.PadRight(38) + "A: LATER".PadLeft(10);
										slip.InvoiceStatusCode = 2; // Pending
									}
									else
									{
										strTempItemOptions = strTempItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
									}
								}
							}
							else if (intDescCountIfAdding > intDescCountBeforeAdding)
							{
								// As in the shirt body, the price is fixed on the first line
								// before that line wraps, with "A: LATER" if any option is
								// future-priced.
								if (intStarchLineCount == 1 && mySlipItem.ItemCode.Contains('A'))
								{
									if (mySlipItemOption.isFuturePrice)
									{
										if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
										{
											strTempItemOptions = strTempItemOptions.PadRight(38) + "A: LATER".PadLeft(10);
											slip.InvoiceStatusCode = 2; // Pending
										}
										else
										{
											strTempItemOptions = strTempItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
										}
									}
									else
									{
										if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
										{
											strTempItemOptions = strTempItemOptions.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
											slip.InvoiceStatusCode = 2; // Pending
										}
										else
										{
											strTempItemOptions = strTempItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
										}
									}
								}
								else
								{
									strTempItemOptions += Environment.NewLine; // Add \n For Lines
								}

								strTempItemOptions += "     " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;
								intStarchLineCount++;
							}
							else if (intStarchLineCount == 1 && mySlipItem.listSlipItemOptions.Count - 1 == intIndex)
							{
								strTempItemOptions += ", " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;

								if (mySlipItem.ItemCode.Contains('A'))
								{
									if (mySlipItem.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
									{
										strTempItemOptions = strTempItemOptions.PadRight(38) + "A: LATER".PadLeft(10);
										slip.InvoiceStatusCode = 2; // Pending
									}
									else
									{
										strTempItemOptions = strTempItemOptions.PadRight(38) + ("A: $" + mySlipItem.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
									}
								}
							}
							else
							{
								strTempItemOptions += ", " + mySlipItemOption.Quantity.ToString() + " " + strOptionDescription;
							}

							intIndex++;
                        }

                        // Only the mixed-case "Starch" starts this step here, and the starch
                        // option is taken to be whatever comes before the first comma.
                        if (strTempItemOptions.Contains("Starch"))
                        {
                            // Splitting on '$' separates the padded item text from the price and
                            // its newline; the length before the '$' is the column the price must
                            // keep.
                            String[] strArrItemCode = strTemp.Split('$');
                            int intMaxLengthLine1 = strArrItemCode[0].Length;
                            strArrItemCode[0] = strArrItemCode[0].TrimEnd();
                            strArrItemCode[1] = strArrItemCode[1];

                            // The first comma piece becomes the starch phrase and the other pieces
                            // are rejoined without their commas; a single piece leaves no other
                            // options.
                            String[] strArrItemOption = strTempItemOptions.Split(',');
                            String strShirtOption = "";
                            if (strArrItemOption.Length >= 2)
                            {
                                strShirtOption = strArrItemOption[0];
                                strTempItemOptions = "";
                                for (intIndex = 1; intIndex < strArrItemOption.Length; intIndex++)
                                {
                                    strTempItemOptions += strArrItemOption[intIndex];
                                }
                            }
                            else
                            {
                                strShirtOption = strArrItemOption[0];
                                strTempItemOptions = "";
                            }
                            // Digits are stripped so "     2 Light Starch" becomes "Light Starch"
                            // after trimming, matching the switch below.
                            strShirtOption = Regex.Replace(strShirtOption, @"[0-9]", "");
                            strShirtOption = strShirtOption.TrimStart();

                            String strShirtOption1 = strShirtOption;

                            switch (strShirtOption1.Split(' ')[0])
                            {
                                case "No":
                                    strShirtOption1 = "NO STARCH";
                                    break;
                                case "Light":
                                    strShirtOption1 = "LGT STARCH";
                                    break;
                                case "Medium":
                                    strShirtOption1 = "MED STARCH";
                                    break;
                                case "Heavy":
                                    strShirtOption1 = "HVY STARCH";
                                    break;
                                case "Extra":
                                    strShirtOption1 = "EXT HVY STARCH";
                                    break;
                            }
							// Box handling matches the shirt body: the label gains " - BOX" and
							// the Box option is cut from the leftovers.
							if (strTempItemOptions.Contains("Box") || strTempItemOptions.Contains("BOX"))
							{
								Page_boBox = true;
								strShirtOption1 = strShirtOption1 + " - BOX";

								int intBoxStringStartPosition = 0;
								if (strTempItemOptions.Contains("Box"))
								{
									intBoxStringStartPosition = strTempItemOptions.IndexOf("Box");
								}
								else if (strTempItemOptions.Contains("BOX"))
								{
									intBoxStringStartPosition = strTempItemOptions.IndexOf("BOX");
								}

								if (intBoxStringStartPosition > 2)
								{
									strTempItemOptions = strTempItemOptions.Substring(0, intBoxStringStartPosition - 2) + strTempItemOptions.Substring(intBoxStringStartPosition + 3);
								}
								else if (strTempItemOptions.Length >= 4 && intBoxStringStartPosition == 1)
								{
									strTempItemOptions = strTempItemOptions.Substring(4);

								}

								if (strTempItemOptions.Length > 0 && strTempItemOptions.Substring(0, 1) == "\n")
								{
									strTempItemOptions = strTempItemOptions.Substring(1);
								}
								else if (strTempItemOptions.Length > 1 && strTempItemOptions.Substring(1, 1) == "\n")
								{
									strTempItemOptions = strTempItemOptions.Substring(2);
								}
								else if (strTempItemOptions.Length > 2 && strTempItemOptions.Substring(2, 1) == "\n")
								{
									strTempItemOptions = strTempItemOptions.Substring(3);
								}

								strTempItemOptions = " " + strTempItemOptions.TrimStart();
							}


							// Padding back to the saved width keeps the '$' in its column unless
							// the label makes the text longer; strArrItemCode[1] still ends in
							// "\n", so leftover options start on the next line.
							strTemp = strArrItemCode[0] + " / " + strShirtOption1;
                            strTemp = strTemp.PadRight(intMaxLengthLine1);
                            strTemp = strTemp + "$" + strArrItemCode[1];
                            strTempItemOptions = strTempItemOptions.TrimEnd();
                            if (strTempItemOptions != "")
                            {
                                strTemp = strTemp + "    " + strTempItemOptions; ;
                            }

                        }
                        else
                        {
                            strTemp += strTempItemOptions;
                        }

                        // A closing newline is added only when options left text behind.
                        strTempItemOptions = strTempItemOptions.TrimEnd();
                        if (strTempItemOptions != "")
                        {
                            strTemp += "\n";
                        }

                    }
                    _strBodyString += strTemp;

                }
				// These totals are assigned only after every item is formatted; an exception
				// inside the loop skips them and leaves slip's previous values.
				slip.DCPcs = intDCPcs;
				slip.LDPcs = intLDPcs;
				slip.ALPcs = intALPcs;
				slip.POPcs = intPOPcs;
				slip.OTPcs = intOTPcs;
				slip.ShirtPcs = intShirtPcs;
				slip.DCAmt = decDC;
				slip.LDAmt = decLD;
				slip.POAmt = decPO;
				slip.ALAmt = decAL;
				slip.OTAmt = decOT;
				slip.ShirtAmt = decShirt;
			}
            catch (Exception ex)
            {
                // The error is logged and shown, and the partial body text is returned.
                GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + ex.Message.ToString());
                MessageBox.Show("Drop-Off : getBodyString() " + ex.Message.ToString());
            }
			
            return _strBodyString;
        }
	}
}
