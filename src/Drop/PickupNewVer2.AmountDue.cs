/*
 * Runs the amount-due part of a pickup screen. Choosing invoices in grdInventory lists their
 * unpaid items in grdDetails and selects them all. grdDetails_SelectionChanged then sets decTotal
 * from the selected rows, rebuilds the amount due and deselects any invoice with no selected items
 * left. The amount due and the tenders live in shared decimal fields (decAmountDue, decCash,
 * decCreditcard, decCheck, decAccount, decZeroPay and others); resetAmountDue must run before
 * anything that copies decAmountDue into a tender, and reCalculatePay redraws the panel last. The
 * tender buttons assign or split payment and add a card surcharge, and updateCredit writes the
 * customer's use of store credit to the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Data.SqlClient;
using System.Data;

using System.Globalization;


using POSLink;
using AuthorizeNet;

using MainModule.Common;
using MainModule.Model;
using MainModule.View;


namespace MainModule.Drop
{
	/// <summary>
	/// Interaction logic for PickupNewVer2.xaml
	/// </summary>
	public partial class PickupNewVer2 : UserControl
	{
        #region UI-PickupInvoice - Control Event

        /// <summary>
        /// Lets a plain click add or remove one invoice row from the selection, so several invoices
        /// can be picked without holding a key. With Ctrl held, the event is left to the grid's own
        /// handling.
        /// </summary>
        private void grdInventory_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The row is found by hit-testing the click point in grid coordinates. A click on
                // a header or an empty area gives null and is left alone.
                DataGridRow row = CommonModule.TryFindFromPoint<DataGridRow>(grdInventory, e.GetPosition(grdInventory));

                ModifierKeys keys = System.Windows.Input.Keyboard.PrimaryDevice.Modifiers;

                if ((row != null) && (keys & ModifierKeys.Control) == 0 && (keys & ModifierKeys.Control) == 0)
                {
                    // If CTRL is not pressed then toggle the IsSelected flag.
                    // This preserves other item selections.
                    row.IsSelected = !row.IsSelected;

                    //***** Don't let the base method to clear the selection
                    e.Handled = true;
                }
            }
            catch (Exception ee)
            {
                // The error is logged with a timestamp and shown. If it was raised before Handled
                // was set, the click goes on to the grid's default handling.
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  Pickup - grdInventory_PreviewMouseLeftButtonDown() : " + ee.Message.ToString());
                MessageBox.Show(ee.Message.ToString());
            }
        }

        /// <summary>
        /// Lists the items (slipItems, read from InvoiceItem) of the selected invoices in SerialNo
        /// order, each priced at what is still owed on it, and selects them all, so their total
        /// becomes the subtotal of the amount due. With no invoice selected the subtotal is 0.
        /// </summary>
        private void grdInventory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The subtotal and the lower list are rebuilt from scratch each time, so
                // deselecting every invoice leaves the list empty and decTotal at 0.
                decTotal = 0;
                gridItems.Clear();
                foreach (GridPickupInvoice invoice in grdInventory.SelectedItems)
                {
                    // Items are matched to the invoice by its Guid and kept in SerialNo order
                    // within each invoice. The invoices themselves follow the order of
                    // SelectedItems.
                    foreach (SlipItem slipItem in slipItems.Where(x => x.InvoiceID == invoice.InvoiceGuid).OrderBy(x => x.SerialNo))
                    {
                        // Example: description 'Shirt' with option (2, 'Starch', comment ' light
                        // ') gives 'Shirt', a newline, then '2 Starch[light]'. Pieces 3 with 2
                        // remaining gives ' 3\n2/2', and a two-digit count gets two leading
                        // spaces. FinalPrice 25 with Payment 10 gives Price '   15.00', padded to
                        // 8 characters.
                        gridItems.Add(new GridItem
                        {
                            ItemID = slipItem.ID,
                            ItemCode = slipItem.ItemCode,
                            Description = slipItem.ItemDescription + System.Environment.NewLine + string.Join(", ", slipItem.listSlipItemOptions.Select(o => o.Quantity + " " + o.Description + (o.Comment == "" ? "" : "[" + o.Comment.Trim() + "]"))),
                            // "pieces\ntaken/remaining", the form the pay and pickup code reads.
                            Pieces = (slipItem.Pieces.ToString().Length == 1 ? " " : "  ") + slipItem.Pieces + "\n" + slipItem.RemainPieces + "/" + slipItem.RemainPieces,
                            Quantity = slipItem.RemainPieces.ToString(),
                            Price = (slipItem.FinalPrice - slipItem.Payment).ToString("0.00", CultureInfo.InvariantCulture).PadLeft(8),
                            InvoiceNo = slipItem.InvoiceNo,
                            InvoiceID = slipItem.InvoiceID,
                            InvoiceBalance = invoice.Balance,
                            InvoiceRemainPieces = invoice.RemainPieces
                        });
                    }
                }
                // Selecting every listed item makes the whole remaining balance of the chosen
                // invoices the starting subtotal. The lower grid's selection handler then works
                // out the totals.
                grdDetails.SelectAll();
            }
            catch (Exception ee)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - grdInventory_SelectionChanged() : " + ee.Message.ToString());
                MessageBox.Show(ee.Message.ToString());
            }
        }

        private void grdDetails_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With an empty list the row sums are skipped, and decTotal keeps its current
                // value. That value is 0 right after grdInventory_SelectionChanged has cleared the
                // list.
                if (grdDetails.Items.Count > 0)
                    setTotalPcsTotalAmount();

                // The amount due is rebuilt even when nothing is selected. Only after that are
                // invoices with no selected item removed from the upper selection.
                reCalculateAmountDue();
                uncheckInvoiceGrid();
            }
            catch (Exception ee)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - grdDetails_SelectionChanged() : " + ee.Message.ToString());
                MessageBox.Show(ee.Message.ToString());
            }
        }

        /// <summary>
        /// Walks the lower grid's rows for prices and piece counts. Only the price sum of the
        /// selected rows leaves the method, as decTotal, and compensationAmountDue is called after
        /// it is set.
        /// </summary>
        private void setTotalPcsTotalAmount()
        {
            try
            {
                decimal decTotAmount = 0, decTotAmount2 = 0;

                int intTotPcs = 0, intTotPcs2 = 0;

                //*****Display total pieces & total amount of invoice(s) 

                foreach (GridItem item in grdDetails.Items)
                {
                    // Price is either a plain number or two amounts joined by 'A:', in which case
                    // both amounts are added. The leading spaces from PadLeft are accepted by the
                    // decimal parse.
                    if (!item.Price.Contains("A:"))
                    {
                        decTotAmount += Convert.ToDecimal(item.Price);
                    }
                    else
                    {
                        // Example: '10.00 A:5.00' splits on 'A' into '10.00 ' and ':5.00'. The
                        // last character of the first part and the colon of the second are
                        // dropped, and leading whitespace is trimmed, giving 10.00 + 5.00 = 15.00.
                        string[] splitPrice = item.Price.Split('A');

                        splitPrice[0] = splitPrice[0].Remove(splitPrice[0].Length - 1).TrimStart(new Char[] { });
                        splitPrice[1] = splitPrice[1].Remove(0, 1);

                        decTotAmount += Convert.ToDecimal(splitPrice[0]) + Convert.ToDecimal(splitPrice[1]);
                    }

                    // For ' 3\n2/2' the part after the slash, 2, is added to the piece count of
                    // all rows.
                    string[] splitPieces = item.Pieces.Split('/');

                    intTotPcs += Convert.ToInt16(splitPieces[1]);
                }

                //******Findout selected invoice
                foreach (GridItem item in grdDetails.SelectedItems)
                {
                    if (!item.Price.Contains("A:"))
                    {
                        decTotAmount2 += Convert.ToDecimal(item.Price);
                    }
                    else
                    {
                        string[] splitPrice = item.Price.Split('A');

                        splitPrice[0] = splitPrice[0].Remove(splitPrice[0].Length - 1).TrimStart(new Char[] { });
                        splitPrice[1] = splitPrice[1].Remove(0, 1);

                        decTotAmount2 += Convert.ToDecimal(splitPrice[0]) + Convert.ToDecimal(splitPrice[1]);
                    }

                    // For selected rows the part before the slash is used instead: ' 3\n2' is
                    // split at the newline, and the last piece, 2, is counted.
                    string[] splitPieces = item.Pieces.Split('/');

                    splitPieces[0] = splitPieces[0].Split('\n').LastOrDefault();

                    intTotPcs2 += Convert.ToInt16(splitPieces[0]);
                }

                // decTotal is replaced, not added to, so repeated selection changes don't
                // accumulate.
                decTotal = decTotAmount2;
                compensationAmountDue();
            } 
        catch (Exception ee)
            {
                GlobalModules.writeMessageToFile(DateTime.Now.ToString() + " :  PickupNewVer2 - grdDetails_SelectionChanged() : " + ee.Message.ToString());
                System.Windows.Forms.MessageBox.Show(ee.Message.ToString());
            }
        }

        /// <summary>
        /// Deselects in the upper grid each invoice that has no selected row left in the lower
        /// grid. Dropping all of an invoice's items from the payment therefore drops the invoice
        /// too.
        /// </summary>
        private void uncheckInvoiceGrid()
        {
            for (int row = 0; row < grdDetails.Items.Count; row++)
            {
                // Rows outside the viewport may have no container while the grid virtualizes them.
                // Scrolling the item into view creates one; if it is still missing, the whole pass
                // stops and later rows are not checked.
                DataGridRow dRow = (DataGridRow)grdDetails.ItemContainerGenerator.ContainerFromIndex(row);

                if (dRow == null)
                {
                    var detailItem = grdDetails.Items[row];
                    grdDetails.ScrollIntoView(detailItem);

                    dRow = (DataGridRow)grdDetails.ItemContainerGenerator.ContainerFromIndex(row);

                    if (dRow == null)
                    {
                        return;
                    }
                }

                // Only unselected rows are examined, so an invoice with at least one selected item
                // stays selected above.
                if (dRow.IsSelected == false)
                {
                    GridItem item = (GridItem)grdDetails.Items[row];

                    Boolean bFind = false;

                    //******check selected invoice nos
                    for (int row2 = 0; row2 < grdDetails.SelectedItems.Count; row2++)
                    {
                        GridItem item2 = (GridItem)grdDetails.SelectedItems[row2];

                        if (item.InvoiceNo == item2.InvoiceNo)
                        {
                            bFind = true;

                            break;
                        }
                    }

                    //******if not found then check same invoice in uppergrid
                    if (bFind == false)
                    {
                        // The upper invoice is found by InvoiceNo, while the lower list was built
                        // by InvoiceID.
                        for (int row2 = 0; row2 < grdInventory.SelectedItems.Count; row2++)
                        {
                            GridPickupInvoice item3 = (GridPickupInvoice)grdInventory.SelectedItems[row2];
                            if (item.InvoiceNo == item3.InvoiceNo)
                            {
                                // The same scroll-and-retry as for the lower grid; a row that
                                // still has no container ends the pass.
                                DataGridRow uRow = (DataGridRow)grdInventory.ItemContainerGenerator.ContainerFromItem(item3);

                                if (uRow == null)
                                {

                                    var youritem = grdInventory.SelectedItems[row2];
                                    grdInventory.ScrollIntoView(youritem);

                                    uRow = (DataGridRow)grdInventory.ItemContainerGenerator.ContainerFromItem(youritem);

                                    if (uRow == null)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        uRow.IsSelected = false;
                                    }
                                }
                                else
                                {
                                    uRow.IsSelected = false;
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Example: dropoff 0, subtotal 50.00, surcharge 1.50, credit 10.00, discount 5.00 and
        /// reward 0 give 36.50. The result is zero or negative when the deductions reach the
        /// charges.
        /// </summary>
        private void resetAmountDue()
        {
            decAmountDue = decDropoffPay + decTotal + decZeroPay - decCredit - decDiscount - decReward;
        }

        /// <summary>
        /// Moves the whole amount due onto the first positive tender among cash, card and check,
        /// and zeroes the other two. The checks run in that order, so cash wins if several were set
        /// and a split tender collapses into one. A due of zero or less leaves that tender
        /// non-positive, so later checks still see the others. Account is left to the caller.
        /// </summary>
        private void adjustCashCardCheck()
        {
            if (decCash > 0)
            {
                decCash = decAmountDue;
                decCreditcard = decCheck = 0;
            }

            if (decCreditcard > 0)
            {
                decCreditcard = decAmountDue;
                decCash = decCheck = 0;
            }

            if (decCheck > 0)
            {
                decCheck = decAmountDue;
                decCash = decCreditcard = 0;
            }

        }

        /// <summary>
        /// Rebuilds the amount due from its parts, hands it to the tender already in use (an
        /// account always takes the full amount), then refreshes the pay figures.
        /// </summary>
        private void reCalculateAmountDue()
        {
            // The due must be rebuilt first, because the tender adjustment copies it.
            resetAmountDue();
            adjustCashCardCheck();
            if (decAccount > 0)
                decAccount = decAmountDue;
            reCalculatePay();
        }

        /// <summary>
        /// The tendered total is the sum of the four tenders; the panel is redrawn from the fields.
        /// </summary>
        private void reCalculatePay()
        {
            // Example: due 36.50 and cash 40.00 give change 3.50. A negative change means the
            // tenders fall short.
            decTendered = decCash + decCreditcard + decCheck + decAccount;
            decChange = decTendered - decAmountDue;

            displayAmountsToTextbox();
        }

        /// <summary>
        /// Handles the four tender buttons by caption, which must be 'Cash', 'Creditcard', 'Check'
        /// or 'Account'. Any other caption only drops the surcharge and refreshes the totals.
        /// </summary>
        private void CashCreditCheck_Clicked(object sender, RoutedEventArgs e)
        {
            bFirstClickPayType = true;

            string strName = (sender as Button).Content.ToString();

            // The base amount is read back from the amount-due text box with the dollar sign
            // stripped, so it includes any surcharge shown there.
            decimal decPayMoney = Convert.ToDecimal(txtAmountDue.Text.ToString().Replace("$", ""));

            // A card surcharge is taken out before a tender is chosen. With '$51.50' shown and a
            // 1.50 surcharge, the base becomes 50.00 and the card tender drops by 1.50; Creditcard
            // adds a fresh surcharge below.
            if (decZeroPay > 0)
            {
                decAmountDue = decPayMoney = decPayMoney - decZeroPay;

                decCreditcard -= decZeroPay;

                decZeroPay = 0;

                txtAmountDue.Text = decPayMoney.ToString("C", GlobalValue.minusFormat);

                txtZeropay.Text = "$0.00";

            }

            switch (strName)
            {
                case "Cash":
                    
                    // If the card already covers the amount, or check or account matches it
                    // exactly, cash replaces every other tender and takes the full amount.
                    if (decPayMoney <= decCreditcard || decPayMoney == decCheck || decPayMoney == decAccount)
                    {
                        PayType = 1;
                        resetButtonColor();
                        btnCash.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decPayMoney.ToString("0.00", CultureInfo.InvariantCulture);
                        // The tender is parsed back from the two-decimal text, so it equals the
                        // amount shown.
                        decCash = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCreditcard = decCheck = decAccount = 0;
                        lblCheckNo.Content = Page_CheckNo = "";
                    }
                    else
                        if (decPayMoney > (decCreditcard + decCheck + decAccount))
                        {
                            PayType = 1;
                            resetButtonColor();
                            btnCash.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                            // Otherwise cash covers only the remainder beside the existing
                            // tenders: due 50.00 with card 20.00 gives cash 30.00. If neither case
                            // holds, the tenders stay as they were.
                            txtPay.Text = "$" + (decPayMoney - decCreditcard - decCheck - decAccount).ToString("0.00", CultureInfo.InvariantCulture);
                            decCash = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        }

                    btnZeropay.Content = "Remove Surcharge";
                    break;

                case "Creditcard":

                    //removing ZeroPay if Zeropay was on
                    decZeroPay = 0;


                    // Same choice as for cash: the card takes the full amount or only the
                    // remainder beside the other tenders.
                    if (decPayMoney <= decCash || decPayMoney == decCheck || decPayMoney == decAccount)
                    {
                        PayType = 2;
                        resetButtonColor();
                        btnCreditcard.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decPayMoney.ToString("0.00", CultureInfo.InvariantCulture);
                        decCreditcard = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCash = decCheck = decAccount = 0;
                        lblCheckNo.Content = Page_CheckNo = "";
                    }
                    else
                        if (decPayMoney > (decCash + decCheck + decAccount))
                        {
                            PayType = 2;
                            resetButtonColor();
                            btnCreditcard.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                            txtPay.Text = "$" + (decPayMoney - decCash - decCheck - decAccount).ToString("0.00", CultureInfo.InvariantCulture);
                            decCreditcard = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        }

                    // ZeroPayRate is a percentage: '3' gives 0.03, so a 50.00 card tender gets a
                    // 1.50 surcharge, rounded to cents with halves going away from zero. An empty
                    // or '0' rate means no surcharge.
                    if (MainModule.Common.Options.ZeroPayRate != "" && MainModule.Common.Options.ZeroPayRate != "0")
                    {
                        decimal decZeroPayEnable;

                        decZeroPayEnable = Convert.ToDecimal(MainModule.Common.Options.ZeroPayRate) * 0.01m;

                        if (decZeroPayEnable > 0)
                        {
                            decZeroPay = Math.Round(decCreditcard * decZeroPayEnable, 2, MidpointRounding.AwayFromZero);
                        }
                    }
                    else
                    {
                        decZeroPay = 0;
                    }

                    // The surcharge is added to both the card tender and the due, so the card pays
                    // it. The spoken amount below already includes it, and resetAmountDue at the
                    // end counts decZeroPay again when it rebuilds the due.
                    decCreditcard = decCreditcard + decZeroPay;
                    decAmountDue = decAmountDue + decZeroPay;

                    break;
                case "Check":

                    // The check number is asked for first, pre-filled with the current one. A
                    // dialog that returns false keeps the old number.
                    PopupKeyboardWindow keyboardWindow = new PopupKeyboardWindow();
                    keyboardWindow.inputText = lblCheckNo.Content.ToString();
                    keyboardWindow.inputTitle = "Check Number";
                    keyboardWindow.Options = 1;

                    keyboardWindow.ShowDialog();

                    if (keyboardWindow.ReturnValue)
                    {
                        lblCheckNo.Content = Page_CheckNo = keyboardWindow.inputText.ToString();
                    }

                    // Same tender choice as for cash, with the check taking the full amount or the
                    // remainder.
                    if (decPayMoney <= decCash || decPayMoney == decCreditcard || decPayMoney == decAccount)
                    {
                        PayType = 3;
                        resetButtonColor();
                        btnCheck.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                        txtPay.Text = "$" + decPayMoney.ToString("0.00", CultureInfo.InvariantCulture);
                        decCheck = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        decCreditcard = decCash = decAccount = 0;
                    }
                    else
                        if (decPayMoney > (decCash + decCreditcard + decAccount))
                        {
                            PayType = 3;
                            resetButtonColor();
                            btnCheck.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                            txtPay.Text = "$" + (decPayMoney - decCash - decCreditcard - decAccount).ToString("0.00", CultureInfo.InvariantCulture);
                            decCheck = Convert.ToDecimal(txtPay.Text.Replace("$", ""));
                        }

                    btnZeropay.Content = "Remove Surcharge";
                    break;
                case "Account":
                    // An account always takes the whole amount and clears the other tenders, with
                    // no split.
                    PayType = 4;
                    resetButtonColor();
                    btnCharge.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonPressedColor);
                    txtPay.Text = "$" + decPayMoney.ToString("0.00", CultureInfo.InvariantCulture);
                    decCheck = decCreditcard = decCash = 0;
                    decAccount = decPayMoney;
                    lblCheckNo.Content = Page_CheckNo = "";
                    break;
                default:
                    break;
            }
           
            // The amount is spoken when voiceFunction is 1 and something is due, or always when
            // voiceFunction is 6.
            if ((Convert.ToDecimal(decAmountDue) > 0 && MainModule.Common.Options.voiceFunction == 1) || MainModule.Common.Options.voiceFunction == 6)
            {
                System.Speech.Synthesis.SpeechSynthesizer synth = new System.Speech.Synthesis.SpeechSynthesizer();

                synth.Volume = 100;
                synth.Rate = -1;

                // Example: 36.05 splits into '36' and '05', whose cents parse to 5, giving
                // '36Dollars5Cents Please.'. 36.00 gives '36Dollars Please'.
                string strAmountTobeSpeeched = decAmountDue.ToString("0.00", CultureInfo.InvariantCulture);
                string[] arr = new string[2];
                arr = strAmountTobeSpeeched.Split('.');

                string strMSG;

                if (Convert.ToInt16(arr[1]) == 0)
                {
                    strMSG = arr[0] + "Dollars Please";
                }
                else
                {
                    string str = System.Convert.ToString(Convert.ToInt16(arr[1]));

                    strMSG = arr[0] + "Dollars" + str + "Cents Please.";
                }

                synth.SpeakAsync(strMSG);
            }

            // The due is rebuilt from its parts, but the tenders are not reassigned, so a split
            // chosen above is kept.
            resetAmountDue();
            reCalculatePay();
        }

        /// <summary>
        /// Every pay button goes back to the normal colour before the chosen one is highlighted.
        /// </summary>
        private void resetButtonColor()
        {
            btnCash.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonNormalColor);
            btnCreditcard.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonNormalColor);
            btnCheck.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonNormalColor);
            btnCharge.Background = (Brush)(new BrushConverter()).ConvertFrom(buttonNormalColor);
        }

        #endregion

        #region UI Functions

        /// <summary>
        /// Records the customer's use of store credit and sets their stored credit to the unused
        /// part.
        /// </summary>
        private void updateCredit()
        {
            try
            {
                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                conn.Open();

                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = "insert into Credit ( CustomerID, Amount, Used, Balance, Reason, CreatedDate, EmpID, Type, StrCom1 ) " +
                    " values (@CustomerID, @Amount, @Used, @Balance, @Reason, @CreatedDate, @EmpID, @Type, @StrCom1 ) ";

                cmd.Parameters.Add("@CustomerID", SqlDbType.Int);
                cmd.Parameters.Add("@Amount", SqlDbType.Money);
                cmd.Parameters.Add("@Used", SqlDbType.Money);
                cmd.Parameters.Add("@Balance", SqlDbType.Money);
                cmd.Parameters.Add("@Reason", SqlDbType.VarChar, 50);
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime);
                cmd.Parameters.Add("@EmpID", SqlDbType.Int);
                cmd.Parameters.Add("@Type", SqlDbType.Int);
                cmd.Parameters.Add("@StrCom1", SqlDbType.VarChar, 40);

                cmd.Parameters["@CustomerID"].Value = customerID;
                // Example: 30.00 of credit with 10.00 used writes Amount 30.00, Used 10.00 and
                // Balance 20.00, and the customer's Credit becomes 20.00.
                cmd.Parameters["@Amount"].Value = decCreditOriginal;
                cmd.Parameters["@Used"].Value = decCredit;
                cmd.Parameters["@Balance"].Value = decCreditOriginal - decCredit;
                cmd.Parameters["@Reason"].Value = "Used in pickup";
                cmd.Parameters["@CreatedDate"].Value = DateTime.Now;
                cmd.Parameters["@EmpID"].Value = MainModule.Common.SettingInfo.EmployeeID;
                cmd.Parameters["@Type"].Value = 10; //type 10=Used during pickup
                // The invoice numbers are cut to their first 40 characters to fit the size
                // declared for this parameter.
                cmd.Parameters["@StrCom1"].Value = strInvoiceNos.Length > 40 ? strInvoiceNos.Substring(0, 40) : strInvoiceNos;

                cmd.ExecuteNonQuery();

                // The insert's command is reused. Its earlier parameters stay attached, but the
                // update text refers only to the two added here.
                cmd.CommandText = "Update Customer set Credit=@Credit Where ID = @CustID ";
                cmd.Parameters.Add("@Credit", SqlDbType.Money);
                cmd.Parameters.Add("@CustID", SqlDbType.Int);

                cmd.Parameters["@Credit"].Value = (decCreditOriginal - decCredit);
                cmd.Parameters["@CustID"].Value = customerID;

                cmd.ExecuteNonQuery();

                conn.Close();
            }
            catch (Exception Ex)
            {
                // The error is logged and shown, and the caller gets no sign that the write
                // failed.
                GlobalModules.writeMessageToFile("dlgPickupPayment-updateCredit() : " + Ex.Message.ToString());
                System.Windows.Forms.MessageBox.Show("dlgPickupPayment-updateCredit() : " + Ex.Message.ToString());
            }
        }

        #endregion
	}
}
