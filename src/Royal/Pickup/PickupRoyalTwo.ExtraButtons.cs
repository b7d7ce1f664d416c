/*
 * Records payments and handles the extra buttons on the pickup screen. payOnlySimple writes the
 * payment for the selected invoices and their selected items to the Invoice and InvoiceItem
 * tables. It spreads the page discount across those rows, records the deposit and can open the
 * cash drawer. The discount, piece-count, print and key handlers read and write the shared
 * Page_Cash, Page_Card, Page_Check, Page_Discount and Page_AmountDue values. The cash, card and
 * check key handlers fire btnPay's Click on Return, so typed amounts are stored before payment
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MainModule.Common;

namespace MainModule.Royal.Pickup
{
public partial class PickupRoyalTwo : UserControl, INotifyPropertyChanged
{
 /// <summary>
 /// Pays every selected invoice in full with one tender type (1 cash, 2 credit, 3 check; other
 /// values add no deposit). It returns early when no invoice row is selected, or when all four
 /// tender amounts are zero while an amount is still due.
 /// </summary>
 private void payOnlySimple(decimal parAmountDue, decimal parPayment, int parPayType, decimal parCash, decimal parCard, decimal parCheck, decimal parCredit)
 {
 // 0. 예외 처리. 
 if (grdInventory.SelectedItems.Count == 0) return;
 try
 {
 // Step 0. initialize
 decimal blDiscount = Page_Discount;  // 할인을 계산하기 위하여 필요. 
 // InvoiceNoStatus of Grid_1
 String PaidInvoiceStatus = "";
 // 0. 예외 처리. 
 if (parCash + parCard + parCheck + parCredit == 0 && parAmountDue > 0) return;
 // 1. Invoice 테이블에서 total을 결정하기 위한 것이다. 
 if (blDiscount >= 0) parPayment = parAmountDue - blDiscount;
 // 2. 그리드  grdInventory 에서 선택된 항목들만 보관, ID와 name을 추출하기 위해 보관한다.
 List<MainModule.Model.GridPickupInvoice> ItemCollected = new List<MainModule.Model.GridPickupInvoice>();
 // The selection is copied into a list so rows can be read by index while the database is updated.
 foreach (MainModule.Model.GridPickupInvoice item in grdInventory.SelectedItems)
 {
 ItemCollected.Add(item);
 }
 // Step 1. Update discount and deposit in the "Invoice" table
 int count = ItemCollected.Count();
 SqlConnection conn = new SqlConnection(connectionString);
 conn.Open();
 for (int i = 0; i < count; i++)
 {
 // Only the first line of InvoiceNoStatus is taken as the invoice number; the numbers are appended
 // with no separator and trimmed once before saving the deposit.
 string[] InvoiceNoStatusSplit = ItemCollected[i].InvoiceNoStatus.Split('\n');
 PaidInvoiceStatus += InvoiceNoStatusSplit[0];
 SqlCommand cmd2 = conn.CreateCommand();
 // Discount, the three deposit columns and StrCom4 are added to the stored values, while Amount,
 // DepositType and Balance are overwritten, and Balance is set to zero.
 cmd2.CommandText = "update Invoice SET Discount=Discount+@Discount, Amount=@Amount, DepositType=@DepositType, DepositCash=DepositCash+@DepositCash, DepositCheck=DepositCheck+@DepositCheck, Balance=@Balance,   DepositCredit= DepositCredit+@DepositCredit, StrCom4=StrCom4+@StrCom4   WHERE ID = @ID;";
 cmd2.Parameters.Add("@DepositType", SqlDbType.SmallInt);
 cmd2.Parameters.Add("@DepositCash", SqlDbType.Money);
 cmd2.Parameters.Add("@DepositCheck", SqlDbType.Money);
 cmd2.Parameters.Add("@DepositCredit", SqlDbType.Money);
 cmd2.Parameters.Add("@Discount", SqlDbType.Money);
 cmd2.Parameters.Add("@Amount", SqlDbType.Money);
 cmd2.Parameters.Add("@Balance", SqlDbType.Money);
 cmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
 cmd2.Parameters.Add("@StrCom4", SqlDbType.VarChar, 20);
 cmd2.Parameters["@ID"].Value = ItemCollected[i].InvoiceGuid;
 cmd2.Parameters["@DepositType"].Value = parPayType;
 // All three deposit columns start at zero so that only the column chosen by parPayType below
 // receives this row's payment.
 cmd2.Parameters["@DepositCash"].Value = 0;
 cmd2.Parameters["@DepositCheck"].Value = 0;
 cmd2.Parameters["@DepositCredit"].Value = 0;
 decimal cutting = 0;
 // The page discount is used up greedily in selection order, capped at each invoice's Subtotal.
 // For example, a 15.00 discount over subtotals 10.00 and 20.00 cuts 10.00 from the first and 5.00
 // from the second. A subtotal equal to the remaining discount takes all of it through the else
 // branch.
 if (blDiscount > 0)
 {
 if (blDiscount > ItemCollected[i].Subtotal)
 {
 cutting = ItemCollected[i].Subtotal; // Subtotal
 blDiscount = blDiscount - ItemCollected[i].Subtotal;
 }
 else
 {
 cutting = blDiscount;
 blDiscount = 0;
 }
 }
 cmd2.Parameters["@Discount"].Value = cutting;
 cmd2.Parameters["@Amount"].Value = ItemCollected[i].Amount - cutting;
 cmd2.Parameters["@Balance"].Value = 0;
 switch (parPayType)
 {
 // The deposit is the invoice's remaining balance less its share of the discount, which matches
 // the zero Balance written above.
 case 1: cmd2.Parameters["@DepositCash"].Value = ItemCollected[i].Balance - cutting; break;
 case 2: cmd2.Parameters["@DepositCredit"].Value = ItemCollected[i].Balance - cutting; break;
 case 3: cmd2.Parameters["@DepositCheck"].Value = ItemCollected[i].Balance - cutting; break;
 }
 // For checks the number from lblCheckNo is appended to StrCom4 after " C#"; the parameter is
 // declared VarChar(20).
 if (parPayType == 3) cmd2.Parameters["@StrCom4"].Value = " C#" + lblCheckNo.Content.ToString();
 else cmd2.Parameters["@StrCom4"].Value = "";
 cmd2.ExecuteNonQuery();
 }
 conn.Close();
 // Step 2. Update discount and payment in the "InvoiceItem" table
 blDiscount = Page_Discount; decimal cutting1 = 0;
 List<MainModule.Model.GridItem> Item_Collected = new List<MainModule.Model.GridItem>();
 foreach (MainModule.Model.GridItem item in grdDetails.SelectedItems)
 {
 Item_Collected.Add(item);
 }
 SqlConnection conn2 = new SqlConnection(connectionString);
 conn2.Open();
 for (int ii = 0; ii < Item_Collected.Count(); ii++)
 {
 SqlCommand cmd2 = conn2.CreateCommand();
 cmd2.CommandText = "update InvoiceItem SET  Discount=Discount+@DiscountItem, Payment= Payment + @Payment  WHERE ID = @ID;";
 cmd2.Parameters.Add("@DiscountItem", SqlDbType.Money);
 cmd2.Parameters.Add("@Payment", SqlDbType.Money);
 cmd2.Parameters.Add("@ID", SqlDbType.UniqueIdentifier);
 cmd2.Parameters["@ID"].Value = Item_Collected[ii].ItemID;
 cutting1 = 0;
 // Price is converted with Convert.ToDecimal, so text that is not a number throws here and ends in
 // the catch below.
 decimal ItemPrice = Convert.ToDecimal(Item_Collected[ii].Price);
 if (blDiscount > 0)
 {
 if (blDiscount > ItemPrice)
 {
 cutting1 = ItemPrice;
 blDiscount = blDiscount - ItemPrice;
 }
 else
 {
 cutting1 = blDiscount;
 blDiscount = 0;
 }
 }
 cmd2.Parameters["@DiscountItem"].Value = cutting1;
 // Each item's Payment grows by its price minus its share of the discount.
 cmd2.Parameters["@Payment"].Value = ItemPrice - cutting1;
 cmd2.ExecuteNonQuery();
 }
 conn2.Close();
 // Step 3. Manage money - cashdrawer, credit, two
 if (!(Page_Card > 0 && SettingInfo.CCIntegration == "1"))
 {
 // Change is the cash tendered beyond what card, check, credit and discount leave due. For
 // example, due 50.00, discount 5.00 and cash 60.00 give change 15.00, so parCash drops by 15.00
 // to the cash actually kept.
 decimal Page_Change = Page_Cash - (Page_AmountDue - Page_Card - Page_Check - Page_Credit - Page_Discount);
 if (Page_Change > 0) parCash = parCash - Page_Change;
 // Credit is not counted here, so a credit-only payment saves no deposit row and opens no drawer.
 if (parCash + parCard + parCheck > 0)
 {
 saveDepositToIncomTB(Page_AmountDue - Page_Discount, PaidInvoiceStatus.Trim(), parPayType, parCash, parCard, parCheck, CardAuthCode, 1);
 // The drawer kick code goes to PrinterName only when REmployeeCashdrawer is 0 and checkPassword
 // is set; otherwise it goes to the employee cash-drawer printer.
 if (Page_AmountDue > 0)
 {
 string escControl = "";
 escControl += RawPrinterHelper.escDrawer;
 if (Options.REmployeeCashdrawer == 0 && SettingInfo.checkPassword)
 RawPrinterHelper.SendStringToPrinter(PrinterName, escControl);
 else
 RawPrinterHelper.SendStringToPrinter(SettingInfo.EmployeeCashdrawer, escControl);
 }
 }
 }
 }
 catch (Exception e1)
 {
 GlobalModules.writeMessageToFile(" Pickup - PayOnlySimple() : " + e1.Message.ToString());
 MessageBox.Show(" Pickup - PayOnlySimple() : " + e1.Message.ToString());
 }
 }
 /// <summary>
 /// Sets a dollar-amount discount from the typed text and shows the current Page_Discount. Unlike
 /// the percent button, it does not compute Page_Discount itself.
 /// </summary>
 private void btnDollarOff_Click(object sender, RoutedEventArgs e)
 {
 pickupDiscount.Kinds = 2;
 pickupDiscount.Value = txtDiscount.Text;
 lblDiscount.Text = string.Format("{0:C2}", Page_Discount);
 txtDiscount.Text = "";
 txtPay.Text = "";
 // The discount panel is moved down by its margin and hidden, and the discount and pay inputs are
 // cleared.
 grdDiscount.Margin = new Thickness(574, 815, 0, -265);
 grdDiscount.Visibility = System.Windows.Visibility.Hidden;
 }
 /// <summary>
 /// Switches the discount panel to discount mode, with a thick red border on the active button and
 /// a thin black one on the other, and sets Group 1. The coupon button mirrors this with Group 2.
 /// </summary>
 private void btnDiscountS_Click(object sender, RoutedEventArgs e)
 {
 lblDisContent.Content = "DISCOUNT";
 btnDiscountS.BorderBrush = Brushes.Red;
 btnDiscountS.BorderThickness = new Thickness(5, 5, 5, 5);
 btnCouponS.BorderBrush = Brushes.Black;
 btnCouponS.BorderThickness = new Thickness(1, 1, 1, 1);
 Page_Cursor = 10;
 pickupDiscount.Group = 1;
 }
 private void btnCouponS_Click(object sender, RoutedEventArgs e)
 {
 lblDisContent.Content = "COUPON";
 btnCouponS.BorderBrush = Brushes.Red;
 btnCouponS.BorderThickness = new Thickness(5, 5, 5, 5);
 btnDiscountS.BorderBrush = Brushes.Black;
 btnDiscountS.BorderThickness = new Thickness(1, 1, 1, 1);
 Page_Cursor = 10;
 pickupDiscount.Group = 2;
 }
 /// <summary>
 /// Sets a percentage discount of the amount due. For example, 12.5 percent of 80.00 gives 10.00.
 /// Kinds and Value are set before parsing, so text that is not a number returns with the panel
 /// still open.
 /// </summary>
 private void btnPercentOff_Click(object sender, RoutedEventArgs e)
 {
 pickupDiscount.Kinds = 1;
 pickupDiscount.Value = txtDiscount.Text;
 decimal percent;
 if (!decimal.TryParse(txtDiscount.Text, out percent)) return;
 decimal discount = Page_AmountDue * percent * 0.01M;
 Page_Discount = Math.Round(discount, 2);
 // The invariant culture keeps a period as the decimal mark, whatever the machine's regional
 // settings.
 txtDiscount.Text = Page_Discount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
 lblDiscount.Text = txtDiscount.Text;
 txtDiscount.Text = "";
 txtPay.Text = "";
 grdDiscount.Margin = new Thickness(574, 815, 0, -265);
 grdDiscount.Visibility = System.Windows.Visibility.Hidden;
 }
 private void btnSelectAll_Details_Click(object sender, RoutedEventArgs e)
 {
 try
 {
 // Selecting every detail row changes what setTotalPcsTotalAmount counts, so totals are
 // recalculated right after.
 this.grdDetails.SelectAll();
 setTotalPcsTotalAmount();
 }
 catch (Exception ex)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnSelectAll_Details_Click() : " + ex.Message.ToString());
 MessageBox.Show(" Pickup - btnSelectAll_Details_Click() : " + ex.Message.ToString());
 }
 }
 private void btnPlusDetails_Click(object sender, RoutedEventArgs e)
 {
 try
 {
 // Works only when exactly one detail row is selected.
 if (grdDetails.SelectedItems.Count > 1 || grdDetails.SelectedItems.Count == 0) return;
 MainModule.Model.GridItem gtd = (MainModule.Model.GridItem)this.grdDetails.SelectedItem;
 // Pieces holds "count/total", possibly after a line break; the last line of the left part is the
 // current count. For example, "2/5" becomes "3/5", and no change is made once the count equals
 // the total. A value without '/' or with a count that is not a number throws and is caught below.
 string[] temp = gtd.Pieces.Split('/');
 temp[0] = temp[0].Split('\n').LastOrDefault();
 if (temp[0] != temp[1])
 {
 if ((Convert.ToInt16(temp[0]) + 1).ToString().Length == 1)
 gtd.Pieces = ((Convert.ToInt16(temp[0]) + 1).ToString() + "/" + temp[1]);
 else
 gtd.Pieces = ((Convert.ToInt16(temp[0]) + 1).ToString() + "/" + temp[1]);
 }
 setTotalPcsTotalAmount();
 }
 catch (Exception ex)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnPlusDetails_Click() : " + ex.Message.ToString());
 MessageBox.Show(" Pickup - btnPlusDetails_Click() : " + ex.Message.ToString());
 }
 }
 private void btnPlusDetails_Click_2016_0426(object sender, RoutedEventArgs e)
 {
 try
 {
 if (grdDetails.SelectedItems.Count > 1 || grdDetails.SelectedItems.Count == 0) return;
 MainModule.Model.GridItem gtd = (MainModule.Model.GridItem)this.grdDetails.SelectedItem;
 string[] temp = gtd.Pieces.Split('/');
 temp[0] = temp[0].Split('\n').LastOrDefault();
 if (temp[0] != temp[1])
 {
 // This handler writes a two-line form: the total with leading spaces, a line break, then
 // "count/total". For example, "3/5" becomes " 5\n4/5". One space is used when the new count has
 // one digit, two spaces otherwise.
 if ((Convert.ToInt16(temp[0]) + 1).ToString().Length == 1)
 gtd.Pieces = " " +temp[1] +"\n"+ (Convert.ToInt16(temp[0]) + 1).ToString() + "/" + temp[1];
 else
 gtd.Pieces = "  " + temp[1] + "\n" + (Convert.ToInt16(temp[0]) + 1).ToString() + "/" + temp[1];
 }
 setTotalPcsTotalAmount();
 }
 catch (Exception ex)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnPlusDetails_Click() : " + ex.Message.ToString());
 MessageBox.Show(" Pickup - btnPlusDetails_Click() : " + ex.Message.ToString());
 }
 }
 private void btnMinusDetails_Click(object sender, RoutedEventArgs e)
 {
 try
 {
 // Same single-row rule as the plus button. The count is lowered by one but never below 1; for
 // example, "3/5" becomes "2/5".
 if (grdDetails.SelectedItems.Count > 1 || grdDetails.SelectedItems.Count == 0) return;
 MainModule.Model.GridItem gtd = (MainModule.Model.GridItem)this.grdDetails.SelectedItem;
 string[] temp = gtd.Pieces.Split('/');
 temp[0] = temp[0].Split('\n').LastOrDefault(); if (temp[0] != "1")
 {
 if ((Convert.ToInt16(temp[0]) - 1).ToString().Length == 1)
 gtd.Pieces = (Convert.ToInt16(temp[0]) - 1).ToString() + "/" + temp[1];
 else
 gtd.Pieces = (Convert.ToInt16(temp[0]) - 1).ToString() + "/" + temp[1];
 }
 setTotalPcsTotalAmount();
 }
 catch (Exception ex)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnMinusDetails_Click() : " + ex.Message.ToString());
 MessageBox.Show(" Pickup - btnMinusDetails_Click() : " + ex.Message.ToString());
 }
 }
 private void btnMinusDetails_Click_2016_0426(object sender, RoutedEventArgs e)
 {
 try
 {
 if (grdDetails.SelectedItems.Count > 1 || grdDetails.SelectedItems.Count == 0) return;
 MainModule.Model.GridItem gtd = (MainModule.Model.GridItem)this.grdDetails.SelectedItem;
 string[] temp = gtd.Pieces.Split('/');
 temp[0] = temp[0].Split('\n').LastOrDefault(); if (temp[0] != "1")
 {
 // Writes the same two-line form as the matching plus handler, for example "3/5" becomes "
 // 5\n2/5".
 if ((Convert.ToInt16(temp[0]) - 1).ToString().Length == 1)
 gtd.Pieces = " " + temp[1] + "\n" + (Convert.ToInt16(temp[0]) - 1).ToString() + "/" + temp[1];
 else
 gtd.Pieces = "  " + temp[1] + "\n" + (Convert.ToInt16(temp[0]) - 1).ToString() + "/" + temp[1];
 }
 setTotalPcsTotalAmount();
 }
 catch (Exception ex)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnMinusDetails_Click() : " + ex.Message.ToString());
 MessageBox.Show(" Pickup - btnMinusDetails_Click() : " + ex.Message.ToString());
 }
 }
 private void lblAmount_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
 {
 }
 private void copyAmountToChargeField()
 {
 // Reads the second character of StrCustomerInfo, so the string must be at least two characters
 // long. When the charge toggle is on, the whole amount is copied into the charge field and
 // Page_Charge.
 if (StrCustomerInfo.Substring(1, 1) == "1" || StrCustomerInfo.Substring(1, 1) == "2") // if credit or wholesale
 {
 if (btnCharge.IsChecked == true)
 {
 lblCharge.Text = lblAmount.Text;
 Page_Charge = Convert.ToDecimal(lblCharge.Text);
 }
 }
 }
 /// <summary>
 /// Prints the selected invoices to the invoice printer as fixed-width rows: invoice number 9, rack
 /// number 9 (cut to 9 characters), pieces 5, amount 11 and balance 11.
 /// </summary>
 private void btnPrintPickupList_Click(object sender, RoutedEventArgs e)
 {
 try
 {
 if (grdInventory.SelectedItems.Count == 0)
 {
 return;
 }
 string PrinterName = SettingInfo.InvoicePrinterName;
 string escPickupList = "";
 escPickupList = RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + "Pickup List\n";
 // The heading line shows the customer name and phone as "(area)mid-last".
 escPickupList += RawPrinterHelper.escClear + CustomerName + "  (" + customer.PhoneArea + ")" + customer.PhoneMid + "-" + customer.PhoneLast;
 escPickupList += "\n\n";
 escPickupList += RawPrinterHelper.escLeft + "Inv No   Rack No     Pcs    Amount    Balance\n";
 escPickupList += RawPrinterHelper.escLeft + "----------------------------------------------\n";
 for (int nRow = 0; nRow < grdInventory.SelectedItems.Count; nRow++)
 {
 MainModule.Model.GridPickupInvoice item = (MainModule.Model.GridPickupInvoice)grdInventory.SelectedItems[nRow];
 string[] InvoiceNoStatusSplit = item.InvoiceNoStatus.Split('\n');
 escPickupList += InvoiceNoStatusSplit[0].PadRight(9);
 if (item.RackNo.Length < 9)
 escPickupList += item.RackNo.PadRight(9);
 else
 escPickupList += item.RackNo.Substring(0, 9).PadRight(9);
 escPickupList += item.PiecesRemaining.PadLeft(5);
 escPickupList += item.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
 escPickupList += item.Balance.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).PadLeft(11);
 escPickupList += "\n";
 }
 escPickupList += "\n";
 // The cut command is sent after the last row, followed by extra line feeds.
 escPickupList += RawPrinterHelper.escCutPaperAfterFeed;
 escPickupList += "\n\n";
 RawPrinterHelper.PrintString(PrinterName, escPickupList);
 }
 catch (Exception e1)
 {
 GlobalModules.writeMessageToFile(" Pickup - btnPrintPickupList_Click() : " + e1.Message.ToString());
 MessageBox.Show(" Pickup - btnPrintPickupList_Click() : " + e1.Message.ToString());
 }
 }
 /// <summary>
 /// Every key release re-parses the cash text into Page_Cash, dropping a leading "$"; empty text
 /// means 0. Return also clicks btnPay. Text that is not a number shows the exception and leaves
 /// Page_Cash as it was.
 /// </summary>
 private void lblCash_PreviewKeyUp(object sender, KeyEventArgs e)
 {
 try
 {
 if (e.Key == Key.Return)
 {
 if (lblCash.Text != "")
 {
 if (lblCash.Text.Substring(0, 1) == "$") Page_Cash = Convert.ToDecimal(lblCash.Text.Substring(1));
 else Page_Cash = Convert.ToDecimal(lblCash.Text);
 }
 else Page_Cash = 0;
 btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
 }
 else
 {
 if (lblCash.Text != "")
 {
 if (lblCash.Text.Substring(0, 1) == "$") Page_Cash = Convert.ToDecimal(lblCash.Text.Substring(1));
 else Page_Cash = Convert.ToDecimal(lblCash.Text);
 }
 else Page_Cash = 0;
 }
 }
 catch (Exception x)
 {
 MessageBox.Show(x.ToString());
 }
 }
 /// <summary>
 /// Card and check amounts are parsed only when Return is pressed, and then btnPay is clicked.
 /// </summary>
 private void btnCard_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
 {
 try
 {
 if (e.Key == Key.Return)
 {
 if (lblCard.Text != "")
 {
 if (lblCard.Text.Substring(0, 1) == "$") Page_Card = Convert.ToDecimal(lblCard.Text.Substring(1));
 else Page_Card = Convert.ToDecimal(lblCard.Text);
 }
 else Page_Card = 0;
 btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
 }
 }
 catch (Exception x)
 {
 MessageBox.Show(x.ToString());
 }
 }
 private void btnCheck_PreviewKeyUp(object sender, KeyEventArgs e)
 {
 try
 {
 if (e.Key == Key.Return)
 {
 if (lblCheck.Text != "")
 {
 if (lblCheck.Text.Substring(0, 1) == "$") Page_Check = Convert.ToDecimal(lblCheck.Text.Substring(1));
 else Page_Check = Convert.ToDecimal(lblCheck.Text);
 }
 else Page_Check = 0;
 btnPay.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
 }
 }
 catch (Exception x)
 {
 MessageBox.Show(x.ToString());
 }
 }
 /// <summary>
 /// Finishes a pickup with no payment. It runs processDebit, refreshes the customer's pickup list,
 /// clears the slip items and reloads the invoice details. It then resets the card auth code to "0"
 /// and the payment fields before the final return option.
 /// </summary>
 private void btnPickupWithoutPay_Click(object sender, RoutedEventArgs e)
 {
 try
 {
 processDebit();
 findPickupList_Display(customerID);
 slipItems = new List<MainModule.Model.SlipItem>();
 getInvoiceDetailsFromDB();
 CardAuthCode = "0";
 resetPayment();
 finalReturnOption();
 }
 catch (Exception ee)
 {
 MessageBox.Show(ee.ToString());
 }
 }
}
}
