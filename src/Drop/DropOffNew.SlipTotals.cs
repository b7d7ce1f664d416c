/*
 * Builds the shirt section of a printed drop-off ticket and rolls the slip's line items up into
 * the totals kept on the shared slip object. getShirtBodyString_0617_2015 walks slipItems and
 * writes a fixed-width header line for each shirt item. It follows each header with the item's
 * options wrapped in 33-character bands and folds a starch option into the header. While doing so
 * it tallies pieces and amounts per service code and writes them to slip. reOrganizeSlipObject and
 * reOrganizeSlipObject_OLD fill slip's money fields from the on-screen total labels and, in edit
 * mode, spread the page's prepaid amount across items in list order. All three read and write page
 * state and report failures by logging and a message box instead of throwing.
 */
using MainModule.Common;
using MainModule.Model;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DropOffNew.xaml
    /// </summary>
    public partial class DropOffNew : UserControl
    {
        #region SHIRT
        /// <summary>
        /// Returns the ticket text for all shirt items joined together. Along the way it resets and
        /// may set Page_boBox, may set slip.InvoiceStatusCode to 2 when an option is priced later,
        /// and overwrites slip's per-code piece and amount totals. If an exception is raised, the
        /// text built so far is returned and the totals are not written.
        /// </summary>
        private string getShirtBodyString_0617_2015()
        {
            string getStr = "";

            // Running per-code tallies. Pieces count UnitPieces times Quantity, so 3 units of 5
            // shirts add 15.
            int DCQty = 0;
            int LDQty = 0;
            int ALQty = 0;
            int POQty = 0;
            int OTQty = 0;
            int ShirtQty = 0;

            decimal DCAmt = 0;
            decimal LDAmt = 0;
            decimal POAmt = 0;
            decimal ALAmt = 0;
            decimal OTAmt = 0;
            decimal ShirtAmt = 0;


            // Cleared on every call so the flag reflects only this build. A description or option
            // containing box sets it again below.
            Page_boBox = false;

            try
            {
                foreach (SlipItem s in slipItems)
                {
                    // Only items whose code contains L and whose description contains one of the
                    // listed spellings of Shirt reach the ticket and the tallies. These text
                    // checks are case-sensitive.
                    if (s.ItemCode.Contains("L"))
                    {
                        if (s.ItemDescription.Contains("Shirt") || s.ItemDescription.Contains("SHIRT") || s.ItemDescription.Contains("Shirts") || s.ItemDescription.Contains("Shirts"))
                        {
                            string printStr = "";
                            // Counts the lines this item's options take up. The A price column is
                            // placed only while it is still 1, so the price appears once per item.
                            var pagecount = 1;

                            // The header is the group code, then the quantity right-aligned in 2
                            // columns, two spaces, the description padded to 33, and 11 spaces. It
                            // always ends with a newline, so splitting it later yields an empty
                            // second part.
                            printStr = getCurrentGroupCode(s.GroupID);

                            printStr += s.Quantity.ToString().PadLeft(2);
                            printStr += "  ";
                            printStr += s.ItemDescription.PadRight(33);
                            printStr += "           " + "\n";

                            //Slip count object
                            switch (s.ItemCode)
                            {
                                case "D":
                                    DCQty += s.UnitPieces * s.Quantity;
                                    DCAmt += s.DCAmount;
                                    break;
                                case "L":
                                    LDQty += s.UnitPieces * s.Quantity;
                                    LDAmt += s.LDAmount;

                                    // Shirt totals are a subset of the laundry totals, so a shirt
                                    // item adds to both LDQty and ShirtQty. The description is
                                    // upper-cased here, so any capitalization of box marks the
                                    // ticket as boxed.
                                    if (s.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        ShirtQty += s.UnitPieces * s.Quantity;
                                        ShirtAmt += s.ShirtAmount;

                                        if (s.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }

                                    break;
                                case "A":
                                    ALQty += s.UnitPieces * s.Quantity;
                                    ALAmt += s.ALAmount;
                                    break;
                                case "P":
                                    POQty += s.UnitPieces * s.Quantity;
                                    POAmt += s.POAmount;
                                    break;
                                case "O":
                                    OTQty += s.UnitPieces * s.Quantity;
                                    OTAmt += s.OTAmount;
                                    break;
                                case "AD":
                                    DCQty += s.UnitPieces * s.Quantity;
                                    ALQty += s.UnitPieces * s.Quantity;
                                    DCAmt += s.DCAmount;
                                    ALAmt += s.ALAmount;
                                    break;
                                case "AL":
                                    // An AL item counts in both the laundry and the A totals, and
                                    // its shirt share is tallied as in the L case.
                                    LDQty += s.UnitPieces * s.Quantity;
                                    ALQty += s.UnitPieces * s.Quantity;

                                    if (s.ItemDescription.ToUpper().Contains("SHIRT"))
                                    {
                                        ShirtQty += s.UnitPieces * s.Quantity;
                                        ShirtAmt += s.ShirtAmount;
                                        if (s.ItemDescription.ToUpper().Contains("BOX"))
                                        {
                                            Page_boBox = true;
                                        }
                                    }

                                    LDAmt += s.LDAmount;
                                    ALAmt += s.ALAmount;
                                    break;
                                case "AP":
                                    POQty += s.UnitPieces * s.Quantity;
                                    ALQty += s.UnitPieces * s.Quantity;
                                    POAmt += s.POAmount;
                                    ALAmt += s.ALAmount;
                                    break;
                                case "AO":
                                    OTQty += s.UnitPieces * s.Quantity;
                                    ALQty += s.UnitPieces * s.Quantity;
                                    OTAmt += s.OTAmount;
                                    ALAmt += s.ALAmount;
                                    break;
                            }

                            // Options are printed only when the list exists. A null list leaves
                            // just the header line.
                            if (s.listSlipItemOptions != null)
                            {
                                int i = 0;
                                string allOption = "";

                                foreach (SlipItemOption o in s.listSlipItemOptions)
                                {
                                    // The comment is added to a local copy, so the option object
                                    // itself is left unchanged when the ticket is rebuilt.
                                    var optionDescription = o.Description + o.Comment;

                                    // Slip option
                                    if (i == 0)
                                    {
                                        allOption = "     " + o.Quantity.ToString() + " " + optionDescription;

                                        // With exactly one option and a code starting with A, the
                                        // option line is padded to 38 columns and given a
                                        // 10-column right-aligned price. A future-priced option
                                        // shows 'A: LATER' and marks the invoice status as 2.
                                        // Otherwise the AL subtotal is shown, so 12.5 prints as '
                                        // A: $12.50'.
                                        if (s.listSlipItemOptions.Count == 1 && s.ItemCode.Substring(0, 1) == "A")
                                        {
                                            if (o.isFuturePrice)
                                            {
                                                allOption = allOption.PadRight(38) + "A: LATER".PadLeft(10);
                                                slip.InvoiceStatusCode = 2;
                                            }
                                            else
                                            {
                                                allOption = allOption.PadRight(38) + ("A: $" +
                                                    s.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                            }

                                        }
                                    }
                                    else
                                    {
                                        //Auto new line
                                        var currentLastLine = allOption.Split('\n').LastOrDefault();
                                        // An option overflows when the last line plus the new text
                                        // crosses into a later 33-character band. Example: a
                                        // 30-character line is in band 0, and adding 15 characters
                                        // gives 45, which is band 1, so the option starts a new
                                        // line.
                                        var firstPartNextLine = currentLastLine.Length / 33;
                                        var nextLineTotalChar = (currentLastLine + ", " + o.Quantity.ToString() + optionDescription).Length;
                                        var totalLineNeedToPrint = nextLineTotalChar / 33;

                                        if (totalLineNeedToPrint > firstPartNextLine)
                                        {
                                            // On the first wrap of an item with an A in its code,
                                            // the price column is attached to the line being
                                            // closed. It shows LATER if any option of the item has
                                            // a future price and the AL subtotal otherwise. Later
                                            // wraps only add a line break.
                                            if (pagecount == 1)
                                            {
                                                if (s.ItemCode.Contains('A'))
                                                {

                                                    if (o.isFuturePrice)
                                                    {
                                                        if (s.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                        {
                                                            allOption = allOption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                            slip.InvoiceStatusCode = 2;
                                                        }
                                                        else
                                                        {
                                                            allOption = allOption.PadRight(38) + ("A: $" +
                                                            s.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                        }
                                                    }                                        
                                                    else if (s.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                    {
                                                        allOption = allOption.PadRight(38) + "A: LATER".PadLeft(10) + Environment.NewLine;
                                                        slip.InvoiceStatusCode = 2;
                                                    }
                                                    else
                                                    {
                                                        allOption = allOption.PadRight(38) + ("A: $" +
                                                        s.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10) + Environment.NewLine;
                                                    }
                                                }
                                                else
                                                {
                                                    allOption += Environment.NewLine;
                                                }
                                            }
                                            else
                                            {
                                                allOption += Environment.NewLine;
                                            }

                                            // The wrapped option starts its own line with the same
                                            // 5-space indent as the first option.
                                            allOption += "     " + o.Quantity.ToString() + " " + optionDescription;

                                            pagecount++;
                                        }
                                        else if (pagecount == 1 && s.listSlipItemOptions.Count - 1 == i)
                                        {
                                            allOption += ", " + o.Quantity.ToString() + " " + optionDescription;

                                            if (s.ItemCode.Contains('A'))
                                            {
                                                if (s.listSlipItemOptions.Where(mySlipItemOption => mySlipItemOption.isFuturePrice).Count() > 0)
                                                {
                                                    allOption = allOption.PadRight(38) + "A: LATER".PadLeft(10);
                                                    slip.InvoiceStatusCode = 2;
                                                }
                                                else
                                                {
                                                    allOption = allOption.PadRight(38) + ("A: $" +
                                                    s.SubtotalAL.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).PadLeft(10);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            allOption += ", " + o.Quantity.ToString() + " " + optionDescription;
                                        }
                                    }
                                    i++;
                                }
                                // Starch handling treats the starch choice as the first option.
                                // The text before the first comma becomes the starch label shown
                                // in the header, and the rest stays as the option line. The match
                                // on Starch is case-sensitive.
                                if (allOption.Contains("Starch"))
                                {
                                    var header = printStr.Split('\n');
                                    // header[0] is the item line and header[1] is the empty text
                                    // after its trailing newline. The original width less one is
                                    // kept so the rebuilt header can be padded back out.
                                    var headerLength = header[0].Length - 1;
                                    // An empty character array makes TrimEnd remove white space,
                                    // dropping the padding so the starch label follows the
                                    // description directly.
                                    header[0] = header[0].TrimEnd(new char[0]);
                                    header[1] = header[1];
                                    var Starch = allOption.Split(',');
                                    var ShirtStarch = "";

                                    if (Starch.Length >= 2)
                                    {
                                        ShirtStarch = Starch[0];
                                        allOption = "";
                                        // Joining the remaining parts drops the commas between
                                        // them, but each part keeps its leading space.
                                        for (var j = 1; j < Starch.Length; j++)
                                        {
                                            allOption += Starch[j];
                                            
                                        }
                                    }
                                    else
                                    {
                                        ShirtStarch = Starch[0];
                                        allOption = "";
                                    }

                                    #region STARCH
                                    // Digits are stripped and the first word picks a short
                                    // upper-case label, so '     1 Light Starch' becomes 'LGT
                                    // STARCH'. A first word outside the five cases leaves the
                                    // stripped text unchanged.
                                    ShirtStarch = Regex.Replace(ShirtStarch, "[0-9]", "");
                                    ShirtStarch = ShirtStarch.TrimStart(new char[0]);
                                    switch (ShirtStarch.Split(' ')[0])
                                    {
                                        case "No":
                                            ShirtStarch = "NO STARCH";
                                            break;
                                        case "Light":
                                            ShirtStarch = "LGT STARCH";
                                            break;
                                        case "Medium":
                                            ShirtStarch = "MED STARCH";
                                            break;
                                        case "Heavy":
                                            ShirtStarch = "HVY STARCH";
                                            break;
                                        case "Extra":
                                            ShirtStarch = "EXT HVY STARCH";
                                            break;
                                    }
                                    #endregion

                                    // A box option moves into the header as ' - BOX' and is cut
                                    // from the option text together with the two characters before
                                    // it, normally the quantity and its space. For example, ' 1
                                    // Box' has Box at index 3 and leaves ' '. Leading line breaks
                                    // left by the cut are then removed and a single space is
                                    // restored.
                                    if (allOption.Contains("Box") || allOption.Contains("BOX"))
                                    {
                                        
                                        Page_boBox = true;
                                        ShirtStarch += " - BOX";
                                        var indexLocation = 0;

                                        if (allOption.Contains("Box"))
                                        {
                                            indexLocation = allOption.IndexOf("Box");
                                        }
                                        else if (allOption.Contains("BOX"))
                                        {
                                            indexLocation = allOption.IndexOf("BOX");
                                        }

                                        if (indexLocation > 2)
                                        {
                                            allOption = allOption.Substring(0, indexLocation - 2) + allOption.Substring(indexLocation + 3); ;
                                        }
                                        else if (allOption.Length >= 4 && indexLocation == 1)
                                        {
                                            // When Box sits at index 1, the first four characters,
                                            // the leading space and the word, are dropped.
                                            allOption = allOption.Substring(4);
                                        }


                                        // Only the first three characters are checked, which
                                        // covers a break right after the cut or behind one or two
                                        // leftover characters.
                                        if (allOption.Length > 0 && allOption.Substring(0, 1) == "\n")
                                        {
                                            allOption = allOption.Substring(1);
                                        }
                                        else if (allOption.Length > 1 && allOption.Substring(1, 1) == "\n")
                                        {
                                            allOption = allOption.Substring(2);
                                        }
                                        else if (allOption.Length > 2 && allOption.Substring(2, 1) == "\n")
                                        {
                                            allOption = allOption.Substring(3);
                                        }

                                        allOption = " " + allOption.TrimStart(new char[0]);
                                    }

                                    // The header is rebuilt as the description, ' / ' and the
                                    // starch label, padded back to about its original width. The
                                    // newline and any remaining options follow, with the options
                                    // indented by 4 spaces.
                                    printStr = header[0] + " / " + ShirtStarch;
                                    printStr = printStr.PadRight(headerLength);
                                    printStr += "\n" + header[1];

                                    allOption = allOption.TrimEnd(new char[0]);

                                    if (allOption != "")
                                    {
                                        printStr += "    " + allOption;
                                    }
                                }
                                else
                                {
                                    printStr += allOption;
                                }
                                // A trailing newline is added only when some option text was
                                // printed, so an item with no remaining options ends right after
                                // its header.
                                allOption = allOption.TrimEnd(new char[0]);

                                if (allOption != "")
                                {
                                    printStr += "\n";
                                }

                            }

                            getStr += printStr;
                        }
                    }
                }


                // These fields are written only after every item has been processed, so an
                // exception in the loop leaves them untouched by this call.
                slip.DCPcs = DCQty;
                slip.LDPcs = LDQty;
                slip.ALPcs = ALQty;
                slip.POPcs = POQty;
                slip.OTPcs = OTQty;
                slip.ShirtPcs = ShirtQty;

                slip.DCAmt = DCAmt;
                slip.LDAmt = LDAmt;
                slip.POAmt = POAmt;
                slip.ALAmt = ALAmt;
                slip.OTAmt = OTAmt;
                slip.ShirtAmt = ShirtAmt;
            }
            catch (Exception ex)
            {
                // Failures are logged and shown to the user rather than rethrown, and the caller
                // still receives the partial text.
                GlobalModules.writeMessageToFile("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : getShirtBodyString() " + ex.Message.ToString());
            }

            return getStr;
        }
        #endregion

        /// <summary>
        /// Recomputes the slip's money fields and, in edit mode, each item's Payment. Subtotal,
        /// Discount and Tax are first summed from the items but then replaced by the label values,
        /// so the labels decide them. Only Upcharge keeps the item sum.
        /// </summary>
        private void reOrganizeSlipObject()
        {
            try
            {
                // Amount and Balance are zeroed first. If a later conversion throws, they stay
                // zero and the summed fields keep their partial values.
                slip.Subtotal = decimal.Zero;
                slip.Discount = decimal.Zero;
                slip.Upcharge = decimal.Zero;
                slip.Tax = decimal.Zero;
                slip.Amount = decimal.Zero;
                slip.Balance = decimal.Zero;

                // A local copy is drawn down so Page_PrepaidAmount itself is not changed.
                decimal Page_PrepaidAmountTemp = Page_PrepaidAmount;
                foreach (SlipItem s in slipItems)
                {
                    slip.Subtotal += s.Subtotal;
                    slip.Discount += s.Discount;
                    slip.Tax += s.Tax;
                    slip.Upcharge += s.Upcharge;

                    if (Page_boEditMode)
                    {
                        // Prepaid money is applied in list order. Each item is paid in full while
                        // enough remains, the first item that cannot be covered gets the
                        // remainder, and every later item gets 0. Example: 30 prepaid over final
                        // prices 20, 15 and 10 gives payments 20, 10 and 0.
                        if (Page_PrepaidAmountTemp >= s.FinalPrice)
                        {
                            Page_PrepaidAmountTemp -= s.FinalPrice;
                            s.Payment = s.FinalPrice;
                        }
                        else
                        {
                            s.Payment = Page_PrepaidAmountTemp;
                            Page_PrepaidAmountTemp = decimal.Zero;
                        }
                    }

                }


                // Convert.ToInt16 throws for a count above 32767 or non-numeric text, which ends
                // in the catch below.
                slip.Pieces = Convert.ToInt16(lblTotalPcs.Content.ToString());
                // Label values are parsed with the invariant culture, so they need a period as the
                // decimal separator.
                slip.Subtotal = Convert.ToDecimal(lblSubtotal.Content, System.Globalization.CultureInfo.InvariantCulture);
                slip.Upcharge = Math.Round(slip.Upcharge, 2, MidpointRounding.AwayFromZero);
                slip.Discount = Convert.ToDecimal(lblDiscount.Content, System.Globalization.CultureInfo.InvariantCulture);
                slip.Tax = Convert.ToDecimal(lblTax.Content, System.Globalization.CultureInfo.InvariantCulture);
                slip.Credit = Math.Round(slip.Credit, 2, MidpointRounding.AwayFromZero);
                // Example: subtotal 50, upcharge 2, discount 5, tax 3.76 and no Zeropay deposit
                // give an amount of 50.76. The Zeropay deposit is added here and subtracted again
                // below, so it raises Amount without changing Balance.
                slip.Amount = (slip.Subtotal + slip.Upcharge - slip.Discount + slip.Tax + slip.DepositZeropay);
                slip.Balance = (slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit - slip.DepositZeropay );
                // Payments already taken are deducted after deposits and credit. With a 20 cash
                // deposit and nothing else, the 50.76 above leaves a balance of 30.76.
                slip.Balance = slip.Balance - slip.PaymentCash - slip.PaymentCredit - slip.PaymentCheck;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Earlier form of the same computation. It takes Subtotal, Discount, Tax, Pieces and
        /// Amount straight from the labels using the current culture and sets EnvCharge to 0. It
        /// spreads the prepaid amount only in edit mode and only when that amount is positive.
        /// </summary>
        private void reOrganizeSlipObject_OLD()
        {
            try
            {
                slip.Subtotal = Convert.ToDecimal(lblSubtotal.Content.ToString());
                slip.Discount = Convert.ToDecimal(lblDiscount.Content.ToString());
                slip.Tax = Convert.ToDecimal(lblTax.Content.ToString());
                slip.EnvCharge = 0;
                slip.Pieces = Convert.ToInt16(lblTotalPcs.Content.ToString());

                // Both branches set Amount and Balance the same way. Edit mode adds only the
                // prepaid distribution below.
                if (!Page_boEditMode)
                {
                    // The first character of the total label is skipped, so the number is read
                    // from the second character onward.
                    slip.Amount = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1));
                    slip.Balance = slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit;
                }
                else
                {
                    slip.Amount = Convert.ToDecimal(lblTotalAmt.Content.ToString().Substring(1));
                    slip.Balance = slip.Amount - slip.DepositCash - slip.DepositCheck - slip.DepositCredit - slip.Credit;

                    decimal prePrePaid = Page_PrepaidAmount;

                    // Uses the same in-order allocation as reOrganizeSlipObject, but Balance here
                    // leaves out Zeropay and payments and is not reduced by the amounts allocated.
                    if (prePrePaid > 0)
                    {
                        foreach (SlipItem s in slipItems)
                        {
                            if (prePrePaid >= s.FinalPrice)
                            {
                                prePrePaid -= s.FinalPrice;
                                s.Payment = s.FinalPrice;
                            }
                            else
                            {
                                s.Payment = prePrePaid;
                                prePrePaid = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
                System.Windows.MessageBox.Show("Drop-Off : reOrganizeSlipObject() " + ex.Message.ToString());
            }
        }
    }
}
