/*
 * Renders the item body of a drop-off ticket as fixed-width text, in two forms. The priced body
 * walks slipItems once. For each item it writes a header line with quantity, description and a
 * right-aligned subtotal, and tallies pieces and amounts by item code into locals and into
 * page-level starch, box and piece counters. It then lays out the item's options beneath the
 * header, lifting any starch phrase onto the header as an abbreviated tag and placing the
 * SubtotalAL price tagged "A:" at a fixed column, and copies the totals onto slip at the end. The
 * shirt body builds an unpriced listing of shirt items from the same list, with starch and box
 * options on the header and other options on indented lines below. Both log and show any exception
 * and return the text built up to that point.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using MessageBox = System.Windows.MessageBox;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOff2.xaml
    /// </summary>
    public partial class DropOff2 : System.Windows.Controls.UserControl
    {
      /// <summary>
      /// Builds the priced body by concatenating one text block per slip item. Along the way it
      /// fills slip's piece and amount totals, resets and then refills the starch and box counters,
      /// and adds to the Page_ piece counters. It also sets slip.InvoiceStatusCode to 2 when an
      /// "A"-coded item has a future-priced option.
      /// </summary>
      private string getBodyString_07072016()
      {
          string _strRes = "";
          // Category piece counts and amounts live only in these locals and are copied onto slip
          // after the loop, so each call recomputes them from scratch.
          int intDC = 0, intLD = 0, intAL = 0, intPO = 0, intOT = 0, intShirt = 0;
          decimal dcAmount = 0, ldAmount = 0, poAmount = 0, alAmount = 0, otAmount = 0, shirtAmount = 0;

          // The starch and box counters are reset on every render. Page_intLaundryPcs,
          // Page_intShirtPcs, Page_intBoxPcs and Page_intHHPcs are only added to here and keep
          // whatever value they had before the call.
          intNoStarch = 0; intLgtStarch = 0; intMedStarch = 0; intHvyStarch = 0; intExtHvyStarch = 0;

          intNoBox = 0; intLgtBox = 0; intMedBox = 0; intHvyBox = 0; intExtHvyBox = 0;

          // Turns true as soon as any item is found boxed: through a shirt description, its first
          // option, or a BOX left in the starch text further down.
          Page_boBox = false;

          try
          {
              foreach (SlipItem si in slipItems)
              {
                  string _strSlipItem = "";
                  // Counts the option lines written for this item. It stays 1 until the options
                  // first wrap, and that is how the code decides where the "A:" price tag goes.
                  int _intstrcounter = 1;

                  _strSlipItem += getCurrentGroupCode(si.GroupID);
                  _strSlipItem += si.Quantity.ToString().PadLeft(2);
                  _strSlipItem += "  ";
                  // The description is padded to 33 minus the length of strBlankSpace. A longer
                  // description is not cut, so it pushes the price to the right.
                  _strSlipItem += si.ItemDescription.PadRight(33 - strBlankSpace.Length);
                  // Invariant culture keeps a dot as the decimal separator on any locale, so 12.5
                  // prints as "$12.50", padded left to ten columns so that prices line up. This
                  // '$' is later the split point when a starch tag is inserted into the header.
                  _strSlipItem += ("$" + si.SubtotalButAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                  _strSlipItem += "\n";

                  // Each code adds its pieces (UnitPieces times Quantity) to one or two
                  // categories. The two-letter codes starting with A count the same pieces under
                  // their base category and under AL, with SubtotalButAL going to the base amount
                  // and SubtotalAL to the AL amount. Any other code is printed but counted
                  // nowhere.
                  switch (si.ItemCode)
                  {
                      case "D":
                          intDC += si.UnitPieces * si.Quantity;
                          dcAmount = dcAmount + si.DCAmount;
                          break;
                      case "L":
                          // A description containing LBS adds one to the laundry count regardless
                          // of quantity, while Page_intLaundryPcs still grows by the full
                          // UnitPieces times Quantity.
                          if (si.ItemDescription.ToUpper().Contains("LBS"))
                          {
                              intLD++;
                          }
                          else
                          {
                              intLD += si.UnitPieces * si.Quantity;
                          }
                          ldAmount = ldAmount + si.LDAmount;
                          Page_intLaundryPcs += si.UnitPieces * si.Quantity;

                          // Shirts are laundry items whose description contains SHIRT. They are
                          // counted both in the laundry totals and in the separate shirt totals.
                          if (si.ItemDescription.ToUpper().Contains("SHIRT"))
                          {
                              intShirt += si.UnitPieces * si.Quantity;
                              shirtAmount = shirtAmount + si.ShirtAmount;

                              Page_intShirtPcs += si.UnitPieces * si.Quantity;

                              // add the box amount and pcs if the shirt is boxed
                              if (si.ItemDescription.ToUpper().Contains("BOX"))
                              {
                                  // For a boxed shirt, the starch level is read from the first
                                  // option only. The box starch counter grows by that option's
                                  // Quantity, not by the item's pieces.
                                  Page_boBox = true;
                                  Page_intBoxPcs += si.UnitPieces * si.Quantity;

                                  if (si.listSlipItemOptions != null)
                                  {
                                    if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                    {
                                        intNoBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                    else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                    {
                                        intLgtBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                    else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                    {
                                        intMedBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                    else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                    {
                                        // Reached only when the text has HEAVY STARCH but not EXT
                                        // or EXTRA HEAVY STARCH. "EXTRA HEAVY STARCH" also
                                        // contains "HEAVY STARCH", so without the regex test it
                                        // would be counted here instead of in the extra heavy
                                        // branch.
                                        intHvyBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                    else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                    {
                                        intExtHvyBox += si.listSlipItemOptions[0].Quantity;
                                    }
                                }
                              }
                              else
                              {
                                  // add the box amount and pcs if the first option asks for a box
                                  if (si.listSlipItemOptions != null)
                                  {
                                      // An unboxed shirt description still counts as boxed when
                                      // its first option mentions BOX, and the same first-option
                                      // starch tally then applies.
                                      if (si.listSlipItemOptions[0].Description.ToUpper().Contains("BOX"))
                                      {
                                          Page_boBox = true;
                                          Page_intBoxPcs += si.UnitPieces * si.Quantity;

                                          if (si.listSlipItemOptions[0].Description.ToUpper().Contains("NO STARCH"))
                                          {
                                              intNoBox += si.listSlipItemOptions[0].Quantity;
                                          }
                                          else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("LIGHT STARCH"))
                                          {
                                              intLgtBox += si.listSlipItemOptions[0].Quantity;
                                          }
                                          else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("MEDIUM STARCH"))
                                          {
                                              intMedBox += si.listSlipItemOptions[0].Quantity;
                                          }
                                          else if (si.listSlipItemOptions[0].Description.ToUpper().Contains("HEAVY STARCH") && !Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                          {
                                              intHvyBox += si.listSlipItemOptions[0].Quantity;
                                          }
                                          else if (Regex.IsMatch(si.listSlipItemOptions[0].Description.ToUpper(), "EXT(RA)? HEAVY STARCH"))
                                          {
                                              intExtHvyBox += si.listSlipItemOptions[0].Quantity;
                                          }
                                      }
                                  }
                              }
                          }
                          break;
                      // Code "A" alone adds only to the AL pieces and amount, not to any base
                      // category.
                      case "A":
                          intAL += si.UnitPieces * si.Quantity;
                          alAmount = alAmount + si.ALAmount;

                          break;
                      case "P":
                          intPO += si.UnitPieces * si.Quantity;
                          poAmount = poAmount + si.POAmount;
                          break;
                      // Pieces under "O" also count toward Page_intHHPcs, as do "AO" pieces below.
                      case "O":
                          intOT += si.UnitPieces * si.Quantity;
                          otAmount = otAmount + si.OTAmount;
                          Page_intHHPcs += si.UnitPieces * si.Quantity;
                          break;
                      // "AD" counts the same pieces under both DC and AL; SubtotalButAL goes to
                      // the DC amount and SubtotalAL to the AL amount.
                      case "AD":
                          intDC += si.UnitPieces * si.Quantity;
                          intAL += si.UnitPieces * si.Quantity;
                          dcAmount = dcAmount + si.SubtotalButAL;
                          alAmount = alAmount + si.SubtotalAL;
                          break;
                      // Like "L" but without the LBS rule. Pieces count toward laundry and AL, and
                      // a shirt takes SubtotalButAL as its shirt amount. A boxed shirt here sets
                      // the flag and box pieces but leaves the per-starch box counters as they
                      // are.
                      case "AL":
                          intLD += si.UnitPieces * si.Quantity;
                          intAL += si.UnitPieces * si.Quantity;
                          Page_intLaundryPcs += si.UnitPieces * si.Quantity;

                          if (si.ItemDescription.ToUpper().Contains("SHIRT"))
                          {
                              intShirt += si.UnitPieces * si.Quantity;
                              shirtAmount = shirtAmount + si.SubtotalButAL;
                              Page_intShirtPcs += si.UnitPieces * si.Quantity;

                              // add the box pcs if the shirt is boxed
                              if (si.ItemDescription.ToUpper().Contains("BOX"))
                              {
                                  Page_boBox = true;
                                  Page_intBoxPcs += si.UnitPieces * si.Quantity;
                              }
                          }
                          // add the subtotal but AL to laundry amount
                          ldAmount = ldAmount + si.SubtotalButAL;
                          alAmount = alAmount + si.SubtotalAL;
                          break;
                      case "AP":
                          intPO += si.UnitPieces * si.Quantity;
                          intAL += si.UnitPieces * si.Quantity;
                          poAmount = poAmount + si.SubtotalButAL;
                          alAmount = alAmount + si.SubtotalAL;
                          break;
                      case "AO":
                          intOT += si.UnitPieces * si.Quantity;
                          intAL += si.UnitPieces * si.Quantity;
                          otAmount = otAmount + si.SubtotalButAL;
                          alAmount = alAmount + si.SubtotalAL;
                          Page_intHHPcs += si.UnitPieces * si.Quantity;
                          break;
                  }

                  // Options are laid out under the header as lines indented five spaces. oString
                  // starts as strBlankSpace, or as empty when that is null, and the first option
                  // replaces it.
                  if (si.listSlipItemOptions != null)
                  {
                      int opCnt = 0;
                      string oString = strBlankSpace == null ? "" : strBlankSpace;
                      // Descriptions are changed on the option objects themselves, so the EndsWith
                      // check stops a later render of the same option from appending its comment a
                      // second time.
                      foreach (SlipItemOption op in si.listSlipItemOptions)
                      {
                          // add the comment to the description
                          if (op.Comment != "" && !op.Description.EndsWith(op.Comment ?? "", StringComparison.Ordinal))
                              op.Description = op.Description + op.Comment;
                          // siCurLine and opCurLine are the 33-column bands the last line ends in
                          // before and after appending ", qty desc". A 30-character line plus ", 1
                          // Light Starch" reaches 46 characters; 46/33 = 1 exceeds 30/33 = 0, so
                          // that option starts a new line.
                          int siCurLine = 0;
                          int opCurLine = 0;
                          string lastLine = oString.Split('\n').LastOrDefault();
                          siCurLine = lastLine.Length / 33;
                          opCurLine = (lastLine + ", " + op.Quantity + " " + op.Description).Length / 33;

                          // The first option always opens the block with a five-space indent. For
                          // a single-option item whose code starts with A, the line is padded to
                          // 38 columns and the price tag, right-aligned in ten, ends at column 48.
                          if (opCnt == 0)
                          {
                              oString = "     " + op.Quantity + " " + op.Description;
                              if (si.listSlipItemOptions.Count == 1 && si.ItemCode.Substring(0, 1) == "A")
                              {
                                  // A future-priced option prints "A: LATER" instead of an amount
                                  // and sets the invoice status code to 2. The same pairing
                                  // repeats in each price branch below.
                                  if(op.isFuturePrice)
                                  {
                                      oString = oString.PadRight(38) + "A: LATER".PadLeft(10);
                                      this.slip.InvoiceStatusCode = 2;
                                  }
                                  else
                                  {
                                      oString = oString.PadRight(38) + ("A: $" + si.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                  }
                                  
                              }
                          }
                          else if (opCurLine > siCurLine)
                          {
                              // On the first wrap of an item whose code contains A, the price tag
                              // is attached to the end of the line being closed, so it sits on the
                              // first option line. Later wraps only break the line. Any
                              // future-priced option on the item turns the tag into "A: LATER".
                              if (_intstrcounter == 1 && si.ItemCode.Contains('A'))
                              {
                                  if (op.isFuturePrice)
                                  {
                                      if (si.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                      {
                                          oString = oString.PadRight(38) + "A: LATER".PadLeft(10);
                                          this.slip.InvoiceStatusCode = 2;
                                      }
                                      else
                                      {
                                          oString = oString.PadRight(38) + ("A: $" + si.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                      }
                                  }
                                  else
                                  {
                                      if (si.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                      {
                                          oString = oString.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                          this.slip.InvoiceStatusCode = 2;
                                      }
                                      else
                                      {
                                          // Ending the price line with Environment.NewLine leaves
                                          // a '\r' right after the amount. The realignment below
                                          // uses that '\r' to measure the width of the amount.
                                          oString = oString.PadRight(38) + ("A: $" + si.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                      }
                                  }
                              }
                              else
                              {
                                  oString += Environment.NewLine;
                              }
                              oString += "     " + op.Quantity + " " + op.Description;                              
                              _intstrcounter++;
                          }
                          else if (_intstrcounter == 1 && si.listSlipItemOptions.Count - 1 == opCnt) // last
                          {
                              oString += ", " + op.Quantity + " " + op.Description;
                              if (si.ItemCode.Contains('A'))
                              {
                                  if (si.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                  {
                                      oString = oString.PadRight(38) + "A: LATER".PadLeft(10);
                                      this.slip.InvoiceStatusCode = 2;
                                  }
                                  else
                                  {
                                      oString = oString.PadRight(38) + ("A: $" + si.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                  }
                              }
                          }
                          else
                          {
                              oString += ", " + op.Quantity + " " + op.Description;
                          }

                          opCnt++;
                      }
                      //**********
                      if (oString.Contains("Starch") || oString.Contains("STARCH"))
                      {
                          // Splitting on '$' separates the padded header text from the price. The
                          // original width of the left part is kept so the rebuilt header can be
                          // padded back to it.
                          string[] pTotalAmount = _strSlipItem.Split('$');
                          int pTotalAmount_Length = pTotalAmount[0].Length;
                          pTotalAmount[0] = pTotalAmount[0].TrimEnd();
                          pTotalAmount[1] = pTotalAmount[1];
                          string[] ts = oString.Split(',');
                          string rt = "";

                          // find the starch and box
                          int intStarchInd = oString.ToUpper().IndexOf("STARCH");
                          int intQtyInd = 0;
                          int intSpcCount = 0;
                          string strFront;

                          // Scans back at most ten characters, starting two before "STARCH" to
                          // skip its own leading space, and stops at the second space found. For "
                          // 2 Light Starch" this lands on the space before "2", so rt becomes " 2
                          // Light Starch". A two-word level ("Ext Heavy", "Extra Heavy") takes a
                          // third space and five more characters.
                          int intStarchSpaces = Regex.IsMatch(oString.Substring(0, intStarchInd).ToUpper(), "EXT(RA)? HEAVY *$") ? 3 : 2;
                          for (int i = intStarchInd - 2; i > intStarchInd - 2 - 5 * intStarchSpaces; i--)
                          {
                              if (oString[i] == 32)
                              {
                                  intQtyInd = i;
                                  intSpcCount++;

                                  if (intSpcCount == intStarchSpaces)
                                      break;
                              }
                          }
                          strFront = "";

                          // rt runs from the space before the quantity through the end of "STARCH"
                          // (hence the +6), and strFront keeps what came before, minus its
                          // indentation. For "     2 Light Starch, 1 Hanger", rt is " 2 Light
                          // Starch" and strFront is empty.
                          rt = oString.Substring(intQtyInd, intStarchInd - intQtyInd + 6);
                          strFront = oString.Substring(0, intQtyInd).TrimStart();

                          // just remove the starch (and box if it is) on the description line
                          if ((oString.Substring(intStarchInd + 6).Length > 1) && (oString.Substring(intStarchInd + 6, 1) == ","))
                          {
                              oString = strFront + oString.Substring(intStarchInd + 7);
                          }
                          else
                              oString = strFront + oString.Substring(intStarchInd + 6);

                          // If the remainder still begins with a comma, that comma is dropped.
                          // When the first line is then under 20 characters and more lines follow,
                          // the next line is pulled up onto it after ", ".
                          if (oString.Length > 1)
                          {
                              if (oString.Substring(0, 1) == ",")
                              {
                                  oString = oString.Substring(1);

                                  string[] oSArray = oString.Split('\n');
                                  if (oSArray.Count() >= 2)
                                  {
                                      if (oSArray[0].Length < 20)
                                      {
                                          oString = oSArray[0] + ", " + oString.Substring(oSArray[0].Length + 1).TrimStart();
                                      }
                                  }
                              }
                          }
                          
                          // place the blank line and the price
                          if (oString.Contains("A: $"))
                          {
                              // The text is split around the price tag so the tag can be re-placed
                              // with its amount ending at column 43.
                              string[] alString = oString.Split(new string[] { "A: $" }, StringSplitOptions.None);
                              int alLength = alString[1].Length + 4; //2 space and $ sign and A:
                              // A short tail means the amount ends the text. With "12.50" after
                              // the tag, alLength is 9, the front is padded to 34, and the line
                              // ends at 34 + 4 + 5 = 43.
                              if (alString[1].TrimEnd().Length < 12)
                              {
                                  oString = alString[0].PadRight(43 - alLength);
                                  oString = oString + "A: $" + alString[1];
                              }
                              else
                              {
                                  // When more lines follow, blankline is the amount's width up to
                                  // its '\r'. For "12.50\r\n…" that is 5, so the front pads to 34
                                  // and the amount again ends at column 43. Lines two and three
                                  // are then merged after ", " when together they are under 42
                                  // characters.
                                  int blankline = alString[1].IndexOf('\r');

                                  oString = alString[0].PadRight(39 - blankline);
                                  oString = oString + "A: $" + alString[1];

                                  string[] oSArray = oString.Split('\n');
                                  if (oSArray.Count() > 2)
                                  {
                                      if (oSArray[1].Length + oSArray[2].Length < 42)
                                      {
                                          oSArray[1] = oSArray[1].TrimEnd() + ", " + oSArray[2].TrimStart();
                                          oSArray[2] = "";
                                      }

                                      oString = "";
                                      // Rejoining with '\n' keeps any '\r' inside the pieces, and
                                      // a line emptied by the merge remains as a blank line.
                                      for (int i = 0; i < oSArray.Count(); i++)
                                      {
                                          if (i == 0)
                                              oString = oSArray[i];
                                          else
                                              oString = oString + "\n" + oSArray[i];
                                      }
                                  }
                                }
                          }
                          else
                          {
                              // Without a price tag, the first two lines are merged when they
                              // total under 42 characters. The result is then left-trimmed and
                              // padded to 43 columns.
                              string[] oSArray = oString.Split('\n');
                              if (oSArray.Count() > 1)
                              {
                                  if (oSArray[0].Length + oSArray[1].Length < 42)
                                  {
                                      oSArray[0] = oSArray[0].TrimEnd() + ", " + oSArray[1].TrimStart();
                                      oSArray[1] = "";
                                  }

                                  oString = "";
                                  for (int i = 0; i < oSArray.Count(); i++)
                                  {
                                      if (i == 0)
                                          oString = oSArray[i];
                                      else
                                          oString = oString + "\n" + oSArray[i];
                                  }
                              }

                              oString = oString.TrimStart().PadRight(43);
                          }

                          // Digits are removed so that the first word of rt selects the starch
                          // level. "2 Extra Heavy Starch" gives "Extra" and "2 Ext Heavy Starch"
                          // gives "Ext", both printed as extra heavy.
                          rt = Regex.Replace(rt, @"[0-9]", "");
                          rt = rt.TrimStart();
                          string[] Starchs = rt.Split(' ');
                          // The first word picks the tag and the matching page counter, but the
                          // amount added is the first option's Quantity, whichever option held the
                          // starch. A word outside these cases leaves rt as the digit-free phrase
                          // and counts nothing.
                          switch (Starchs[0].ToUpper())
                          {
                              case "NO":
                                  rt = "NO STARCH";
                                  intNoStarch += si.listSlipItemOptions[0].Quantity;
                                  break;
                              case "LIGHT":
                                  rt = "LGT STARCH";
                                  intLgtStarch += si.listSlipItemOptions[0].Quantity;
                                  break;
                              case "MEDIUM":
                                  rt = "MED STARCH";
                                  intMedStarch += si.listSlipItemOptions[0].Quantity;
                                  break;
                              case "HEAVY":
                                  rt = "HVY STARCH";
                                  intHvyStarch += si.listSlipItemOptions[0].Quantity;
                                  break;
                              case "EXTRA":
                              case "EXT":
                                  rt = "EXT HVY STARCH";
                                  intExtHvyStarch += si.listSlipItemOptions[0].Quantity;
                                  break;
                          }


                          // add the box to the tkt string
                          if (oString.Contains("Box") || oString.Contains("BOX"))
                          {
                              Page_boBox = true;

                              rt = rt + " - BOX";

                              int intBoxInd = oString.ToUpper().IndexOf("BOX");
                              oString = oString.Remove(intBoxInd, 3);

                              //refine the string when the Box is in the middle
                              if (intBoxInd > 2)
                                  oString = oString.Substring(0, intBoxInd - 2) + oString.Substring(intBoxInd);
                              else if (oString.Length >= (4) && (intBoxInd == 1))
                                  oString = oString.Substring(4);
                              
                              //refine the string head if there is a leftover line break near the starting spot
                              if (oString.Length > 0 && oString.Substring(0, 1) == "\n") { oString = oString.Substring(1); }
                              else if (oString.Length > 1 && oString.Substring(1, 1) == "\n") { oString = oString.Substring(2); }
                              else if (oString.Length > 2 && oString.Substring(2, 1) == "\n") { oString = oString.Substring(3); }
                              
                              oString = " " + oString.TrimStart();
                          }

                          // The header becomes text, " / ", and tag, padded back to the left
                          // part's original width, so the '$' stays in its column unless the tag
                          // makes the text longer. The price part still ends in "\n", so any
                          // leftover option text goes on the next line after five spaces.
                          _strSlipItem = pTotalAmount[0] + " / " + rt;
                          _strSlipItem = _strSlipItem.PadRight(pTotalAmount_Length);
                          _strSlipItem = _strSlipItem + "$" + pTotalAmount[1];
                          oString = oString.TrimEnd();
                          if (oString != "")
                              _strSlipItem = _strSlipItem + "     " + oString;
                      }
                      else
                      {
                          // Without starch, the option text is appended as built, below the
                          // header's own newline.
                          _strSlipItem += oString;
                      }
                      // trim the extra blank line at the end of description
                      oString = oString.TrimEnd();

                      // A closing newline is added only when visible option text remains. For a
                      // starch item whose only option moved to the tag, the header's newline ends
                      // the block.
                      if (oString != "")
                          _strSlipItem += "\n";                    
                  }
                  _strRes += _strSlipItem;
              }

              // Totals reach slip only after every item has been processed; an exception skips
              // these assignments, leaving slip's earlier totals in place.
              slip.DCPcs = intDC;
              slip.LDPcs = intLD;
              slip.ALPcs = intAL;
              slip.POPcs = intPO;
              slip.OTPcs = intOT;
              slip.ShirtPcs = intShirt;
              slip.DCAmt = dcAmount;
              slip.LDAmt = ldAmount;
              slip.POAmt = poAmount;
              slip.ALAmt = alAmount;
              slip.OTAmt = otAmount;
              slip.ShirtAmt = shirtAmount;
          }
          catch (Exception e)
          {
              // The error is logged to file and shown in a message box, and the text built so far
              // is returned.
              GlobalModules.writeMessageToFile("Drop-Off : getBodyString() " + e.Message.ToString());
              MessageBox.Show("Drop-Off : getBodyString() " + e.Message.ToString());
          }

          return _strRes;
      }

      /// <summary>
      /// Builds an unpriced listing of shirt items: those whose code contains L (such as "L" and
      /// "AL") and whose description contains Shirt or SHIRT. Each block is a header with starch
      /// and box options tagged after " / ", then one line per IsAlteration option, then the other
      /// options wrapped at 33 columns, every option line indented five spaces. It sets Page_boBox
      /// to false, never sets it again, and updates no totals.
      /// </summary>
      private string getShirtBodyString()
    {
        string _strRes = "";
        Page_boBox = false;
        try
        {
            foreach (SlipItem si in slipItems)
            {
                if (si.ItemCode.Contains("L"))
                {
                    if (si.ItemDescription.Contains("Shirt") || si.ItemDescription.Contains("SHIRT") || si.ItemDescription.Contains("Shirts") || si.ItemDescription.Contains("Shirts"))
                    {

                        string _strSlipItem = "";

                        // Same header layout as the priced body, except the description is padded
                        // to the full 33 columns and six spaces stand in for the price.
                        _strSlipItem += getCurrentGroupCode(si.GroupID);
                        _strSlipItem += si.Quantity.ToString().PadLeft(2);
                        _strSlipItem += "  ";
                        _strSlipItem += si.ItemDescription.PadRight(33);
                        _strSlipItem += "      " + "\n";

                        // A block is appended to the result only inside this branch, so a shirt
                        // item whose option list is null adds nothing to the listing.
                        if (si.listSlipItemOptions != null)
                        {
                            string starches = "";
                            foreach (SlipItemOption op in si.listSlipItemOptions)
                            {
                                // Every option mentioning STARCH or BOX goes through
                                // convertStarchTerms and is gathered into one list, each entry
                                // prefixed with ", ".
                                if (op.Description.ToUpper().Contains("STARCH") || op.Description.ToUpper().Contains("BOX"))
                                {
                                    starches = starches + ", " + convertStarchTerms(op.Description);
                                }
                            }

                            // Dropping the leading comma leaves a leading space, so only a list
                            // longer than three characters is attached to the header, upper-cased
                            // after " / ". In both branches TrimEnd strips the header's padding
                            // and newline, so the newline is added back.
                            if (starches.Length > 2)
                            {
                                if (starches.Substring(0, 1) == ",") { starches = starches.Substring(1); }
                            }

                            if (starches.Length > 3)
                            {
                                _strSlipItem = _strSlipItem.TrimEnd() + " / " + starches.TrimStart().ToUpper() + "\n";
                            }
                            else
                            {
                                _strSlipItem = _strSlipItem.TrimEnd() + "\n";
                            }
                            
                            string oString = "";
                            foreach (SlipItemOption op in si.listSlipItemOptions)
                            {
                                // add the alteration display here
                                if (op.IsAlteration)
                                {
                                    // Each alteration is prefixed with a newline so it gets its
                                    // own line; the first of these newlines is stripped below.
                                    oString = oString + "\n" + op.Quantity + " " + op.Description + op.Comment;
                                }
                            }

                            // display alteration
                            if (oString.Length > 2)
                            {
                                // Alteration text of two characters or fewer is left out.
                                // Otherwise each line is trimmed and re-indented with five spaces,
                                // and a trailing newline closes the group.
                                if (oString.Substring(0, 1) == "\n")
                                    oString = oString.Substring(1);

                                var aString = oString.Split('\n');

                                for (int i = 0; i < aString.Count(); i++)
                                {
                                    aString[i] = "     " + aString[i].TrimStart();
                                }

                                oString = "";
                                for (int i = 0; i < aString.Count(); i++)
                                {
                                    if (i == 0)
                                        oString = aString[i];
                                    else
                                        oString = oString + "\n" + aString[i];
                                }
                                oString += "\n";
                            }
                            string oString1 = "";
                            foreach (SlipItemOption op in si.listSlipItemOptions)
                            {
                                // Only options that are neither starch, box nor alteration reach
                                // the wrapped group. They use the same 33-column band test as the
                                // priced body.
                                if (!op.Description.ToUpper().Contains("STARCH") 
                                    && !op.Description.ToUpper().Contains("BOX") 
                                    && !op.IsAlteration)
                                {
                                    int siCurLine = 0;
                                    int opCurLine = 0;
                                    string lastLine = oString1.Split('\n').LastOrDefault();
                                    siCurLine = lastLine.Length / 33;
                                    opCurLine = (lastLine + ", " + op.Quantity + op.Description).Length / 33;

                                    // Starting from an empty string, the first option normally
                                    // joins with ", ", giving a leading comma that is removed
                                    // below; crossing into a new band starts a new line instead.
                                    if (opCurLine > siCurLine)
                                    {
                                        oString1 = oString1 + "\n" + op.Quantity + " " + op.Description;
                                    }
                                    else
                                    {
                                        oString1 = oString1 + ", " + op.Quantity + " " + op.Description;
                                    }
                                }
                            }

                            // Same re-indent and closing newline as the alteration group, after
                            // the leading comma is removed.
                            if (oString1.Length > 2)
                            {
                                if (oString1.Substring(0, 1) == ",")
                                    oString1 = oString1.Substring(1);

                                var aString1 = oString1.Split('\n');

                                for (int i = 0; i < aString1.Count(); i++)
                                {
                                    aString1[i] = "     " + aString1[i].TrimStart();
                                }

                                oString1 = "";
                                for (int i = 0; i < aString1.Count(); i++)
                                {
                                    if (i == 0)
                                        oString1 = aString1[i];
                                    else
                                        oString1 = oString1 + "\n" + aString1[i];
                                }
                                oString1 += "\n";
                            }

                            // add the alteration display
                            _strRes = _strRes + _strSlipItem + oString + oString1;
                        }
                    }
                }
            }

        }
        catch (Exception e)
        {
            // As in the priced body, the error is logged and shown, and the listing built so far
            // is returned.
            GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + e.Message.ToString());
            MessageBox.Show("Drop-Off : getShirtBodyString() " + e.Message.ToString());
        }

        return _strRes;
    }
    }
}
