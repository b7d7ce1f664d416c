/*
 * Runs the item grid, group buttons, upcharge toggle and cancel action of the drop-off screen. The
 * 24 numbered item buttons are wrapped into ItemButton records in itemButtons. Each group handler
 * highlights its toggle button, resets the grid, then fills it from items filtered by category
 * code and sorted by display order. The upcharge handler cycles a panel state kept in
 * Page_intCurrentUpchargePanel. Cancelling asks for confirmation, then reverses each prepay hold
 * invoice in GlobalValue.PrepayHoldList through SQL statements, and leaves for the login or drop
 * main window only if that reversal fully succeeded.
 */
using AuthorizeNet;
using MainModule.Common;
using MainModule.Model;
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MainModule.Drop
{
    public partial class DropOffNew : UserControl
    {
        /// <summary>
        /// Clears the 24 picture, name and price cells, then pairs each numbered button with its
        /// image, name and price controls in an ItemButton and appends it to itemButtons. In an
        /// empty list the position is the button number minus one, so btnItem1 is at index 0 and
        /// btnItem24 at 23; displayItems relies on this when it fills slots by index. Each call
        /// appends 24 more entries and does not replace existing ones, so this mapping holds only
        /// when itemButtons starts empty.
        /// </summary>
        private void addItemButtonControls()
        {
            try
            {
                //image
                img1.Source = null;
                img2.Source = null;
                img3.Source = null;
                img4.Source = null;
                img5.Source = null;
                img6.Source = null;
                img7.Source = null;
                img8.Source = null;
                img9.Source = null;
                img10.Source = null;
                img11.Source = null;
                img12.Source = null;
                img13.Source = null;
                img14.Source = null;
                img15.Source = null;
                img16.Source = null;
                img17.Source = null;
                img18.Source = null;
                img19.Source = null;
                img20.Source = null;
                img21.Source = null;
                img22.Source = null;
                img23.Source = null;
                img24.Source = null;

                //text
                itemName1.Text = "";
                itemName2.Text = "";
                itemName3.Text = "";
                itemName4.Text = "";
                itemName5.Text = "";
                itemName6.Text = "";
                itemName7.Text = "";
                itemName8.Text = "";
                itemName9.Text = "";
                itemName10.Text = "";
                itemName11.Text = "";
                itemName12.Text = "";
                itemName13.Text = "";
                itemName14.Text = "";
                itemName15.Text = "";
                itemName16.Text = "";
                itemName17.Text = "";
                itemName18.Text = "";
                itemName19.Text = "";
                itemName20.Text = "";
                itemName21.Text = "";
                itemName22.Text = "";
                itemName23.Text = "";
                itemName24.Text = "";

                //price
                itemPrice1.Content = "";
                itemPrice2.Content = "";
                itemPrice3.Content = "";
                itemPrice4.Content = "";
                itemPrice5.Content = "";
                itemPrice6.Content = "";
                itemPrice7.Content = "";
                itemPrice8.Content = "";
                itemPrice9.Content = "";
                itemPrice10.Content = "";
                itemPrice11.Content = "";
                itemPrice12.Content = "";
                itemPrice13.Content = "";
                itemPrice14.Content = "";
                itemPrice15.Content = "";
                itemPrice16.Content = "";
                itemPrice17.Content = "";
                itemPrice18.Content = "";
                itemPrice19.Content = "";
                itemPrice20.Content = "";
                itemPrice21.Content = "";
                itemPrice22.Content = "";
                itemPrice23.Content = "";
                itemPrice24.Content = "";

                //control
                ItemButton itBtn1 = new ItemButton();
                // Each wrapper holds references to the existing controls, so later writes through
                // itemButtons change what is shown on screen.
                itBtn1.ButtonControl = btnItem1;
                itBtn1.ButtonImage = img1;
                itBtn1.LabelDescription = itemName1;
                itBtn1.LabelPrice = itemPrice1;
                itBtn1.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn1);


                ItemButton itBtn2 = new ItemButton();
                itBtn2.ButtonControl = btnItem2;
                itBtn2.ButtonImage = img2;
                itBtn2.LabelDescription = itemName2;
                itBtn2.LabelPrice = itemPrice2;
                itBtn2.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn2);

                ItemButton itBtn3 = new ItemButton();
                itBtn3.ButtonControl = btnItem3;
                itBtn3.ButtonImage = img3;
                itBtn3.LabelDescription = itemName3;
                itBtn3.LabelPrice = itemPrice3;
                itBtn3.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn3);

                ItemButton itBtn4 = new ItemButton();
                itBtn4.ButtonControl = btnItem4;
                itBtn4.ButtonImage = img4;
                itBtn4.LabelDescription = itemName4;
                itBtn4.LabelPrice = itemPrice4;
                itBtn4.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn4);

                ItemButton itBtn5 = new ItemButton();
                itBtn5.ButtonControl = btnItem5;
                itBtn5.ButtonImage = img5;
                itBtn5.LabelDescription = itemName5;
                itBtn5.LabelPrice = itemPrice5;
                itBtn5.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn5);

                ItemButton itBtn6 = new ItemButton();
                itBtn6.ButtonControl = btnItem6;
                itBtn6.ButtonImage = img6;
                itBtn6.LabelDescription = itemName6;
                itBtn6.LabelPrice = itemPrice6;
                itBtn6.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn6);

                ItemButton itBtn7 = new ItemButton();
                itBtn7.ButtonControl = btnItem7;
                itBtn7.ButtonImage = img7;
                itBtn7.LabelDescription = itemName7;
                itBtn7.LabelPrice = itemPrice7;
                itBtn7.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn7);

                ItemButton itBtn8 = new ItemButton();
                itBtn8.ButtonControl = btnItem8;
                itBtn8.ButtonImage = img8;
                itBtn8.LabelDescription = itemName8;
                itBtn8.LabelPrice = itemPrice8;
                itBtn8.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn8);

                ItemButton itBtn9 = new ItemButton();
                itBtn9.ButtonControl = btnItem9;
                itBtn9.ButtonImage = img9;
                itBtn9.LabelDescription = itemName9;
                itBtn9.LabelPrice = itemPrice9;
                itBtn9.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn9);

                ItemButton itBtn10 = new ItemButton();
                itBtn10.ButtonControl = btnItem10;
                itBtn10.ButtonImage = img10;
                itBtn10.LabelDescription = itemName10;
                itBtn10.LabelPrice = itemPrice10;
                itBtn10.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn10);

                ItemButton itBtn11 = new ItemButton();
                itBtn11.ButtonControl = btnItem11;
                itBtn11.ButtonImage = img11;
                itBtn11.LabelDescription = itemName11;
                itBtn11.LabelPrice = itemPrice11;
                itBtn11.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn11);

                ItemButton itBtn12 = new ItemButton();
                itBtn12.ButtonControl = btnItem12;
                itBtn12.ButtonImage = img12;
                itBtn12.LabelDescription = itemName12;
                itBtn12.LabelPrice = itemPrice12;
                itBtn12.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn12);

                ItemButton itBtn13 = new ItemButton();
                itBtn13.ButtonControl = btnItem13;
                itBtn13.ButtonImage = img13;
                itBtn13.LabelDescription = itemName13;
                itBtn13.LabelPrice = itemPrice13;
                itBtn13.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn13);

                ItemButton itBtn14 = new ItemButton();
                itBtn14.ButtonControl = btnItem14;
                itBtn14.ButtonImage = img14;
                itBtn14.LabelDescription = itemName14;
                itBtn14.LabelPrice = itemPrice14;
                itBtn14.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn14);

                ItemButton itBtn15 = new ItemButton();
                itBtn15.ButtonControl = btnItem15;
                itBtn15.ButtonImage = img15;
                itBtn15.LabelDescription = itemName15;
                itBtn15.LabelPrice = itemPrice15;
                itBtn15.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn15);

                ItemButton itBtn16 = new ItemButton();
                itBtn16.ButtonControl = btnItem16;
                itBtn16.ButtonImage = img16;
                itBtn16.LabelDescription = itemName16;
                itBtn16.LabelPrice = itemPrice16;
                itBtn16.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn16);

                ItemButton itBtn17 = new ItemButton();
                itBtn17.ButtonControl = btnItem17;
                itBtn17.ButtonImage = img17;
                itBtn17.LabelDescription = itemName17;
                itBtn17.LabelPrice = itemPrice17;
                itBtn17.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn17);

                ItemButton itBtn18 = new ItemButton();
                itBtn18.ButtonControl = btnItem18;
                itBtn18.ButtonImage = img18;
                itBtn18.LabelDescription = itemName18;
                itBtn18.LabelPrice = itemPrice18;
                itBtn18.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn18);

                ItemButton itBtn19 = new ItemButton();
                itBtn19.ButtonControl = btnItem19;
                itBtn19.ButtonImage = img19;
                itBtn19.LabelDescription = itemName19;
                itBtn19.LabelPrice = itemPrice19;
                itBtn19.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn19);

                ItemButton itBtn20 = new ItemButton();
                itBtn20.ButtonControl = btnItem20;
                itBtn20.ButtonImage = img20;
                itBtn20.LabelDescription = itemName20;
                itBtn20.LabelPrice = itemPrice20;
                itBtn20.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn20);

                ItemButton itBtn21 = new ItemButton();
                itBtn21.ButtonControl = btnItem21;
                itBtn21.ButtonImage = img21;
                itBtn21.LabelDescription = itemName21;
                itBtn21.LabelPrice = itemPrice21;
                itBtn21.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn21);

                ItemButton itBtn22 = new ItemButton();
                itBtn22.ButtonControl = btnItem22;
                itBtn22.ButtonImage = img22;
                itBtn22.LabelDescription = itemName22;
                itBtn22.LabelPrice = itemPrice22;
                itBtn22.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn22);

                ItemButton itBtn23 = new ItemButton();
                itBtn23.ButtonControl = btnItem23;
                itBtn23.ButtonImage = img23;
                itBtn23.LabelDescription = itemName23;
                itBtn23.LabelPrice = itemPrice23;
                itBtn23.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn23);

                ItemButton itBtn24 = new ItemButton();
                itBtn24.ButtonControl = btnItem24;
                itBtn24.ButtonImage = img24;
                itBtn24.LabelDescription = itemName24;
                itBtn24.LabelPrice = itemPrice24;
                itBtn24.ItemID = -1;  //set default value, means disable
                itemButtons.Add(itBtn24);
            }
            catch (Exception ex)
            {
                // Failures are both logged to file and shown in a box; wrappers added before the
                // failure stay in itemButtons.
                GlobalModules.writeMessageToFile("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - initializeItemButtonControls : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the upcharge panel and relabels btnItemUpcharge from the current
        /// Page_intCurrentUpchargePanel value. With DefaultUpchargePanel "0" the clicks alternate:
        /// from state 0 the label becomes "Basic Upcharge" and the state becomes 1; from any state
        /// 1 to 5 the label becomes "Item Upcharge" and the state returns to 0. With any other
        /// option value every click ends in state 1 with the label "Collapse -".
        /// </summary>
        private void btnItemUpcharge_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Set before the switch runs, so this happens on every click; a state outside 0 to
                // 5 matches no case and leaves this as the only change.
                grdItemUpcharge.Visibility = Visibility.Visible;
                (sender as Button).Content.ToString();
                
                // The option is compared as a string, so only the exact text "0" selects this
                // branch; values such as "00" or " 0" take the else branch.
                if(MainModule.Common.Options.DefaultUpchargePanel == "0")
                {
                    switch(Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            // In each case hideCurrentUpchargePanel is called before the new
                            // margin, label and state are applied.
                            hideCurrentUpchargePanel();

                            // Fixed offsets of 499 from the left and 292 from the top; every
                            // branch uses the same offsets.
                            grdItemUpcharge.Margin = new Thickness(499, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Basic Upcharge", TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
                            Page_intCurrentUpchargePanel = 1;
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            hideCurrentUpchargePanel();

                            grdUpchargeBoth.Margin = new Thickness(499, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Item Upcharge", TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
                            Page_intCurrentUpchargePanel = 0; //0=> No Panel; 1=> "Basic Upcharge" show; 2=> "Item Upcharge" show;  3=> "Both Upcharge" show;
                           break;
                    }
                }
                else
                {
                    // In this mode the result does not depend on the starting state: case 0 and
                    // cases 1 to 5 run the same steps, so repeated clicks keep state 1.
                    switch (Page_intCurrentUpchargePanel)
                    {
                        case 0:
                            hideCurrentUpchargePanel();

                            grdItemUpcharge.Margin = new Thickness(499, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Collapse -", TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
                            Page_intCurrentUpchargePanel = 1;
                            break;

                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                            hideCurrentUpchargePanel();

                            grdItemUpcharge.Margin = new Thickness(499, 292, 0, 0);
                            btnItemUpcharge.Content = new TextBlock { Text = "Collapse -", TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center };
                            Page_intCurrentUpchargePanel = 1;
                            break;
                    }                    
                }

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reverses the prepay taken for each hold invoice: deletes its Income rows, clears the
        /// deposit fields and sets Balance back to Amount on its Invoice row, and zeroes Payment on
        /// its InvoiceItem rows. The outcome is reported through _prepayReverseOk rather than a
        /// return value. It is true only when the connection succeeded, no exception was raised and
        /// every statement reported success. An empty hold list leaves it true with no statements
        /// sent.
        /// </summary>
        private void reversePrepayHoldInvoices()
        {
            SqlServerDB sql = new SqlServerDB();
            // Cleared first so that the early return on a failed connection and the exception path
            // both leave the flag false.
            _prepayReverseOk = false;
            // A failed statement sets this to false but does not stop the loop, so the later
            // statements and the later invoices are still attempted.
            bool allOk = true;

            try
            {
                string sqlCmd = "";

                // When the connection cannot be made the error is shown and the method returns
                // without changing anything. DbClose in the finally block still runs on this path.
                if (!sql.DbConnect())
                {
                    MessageBox.Show(sql.ErrorMessage);
                    return;
                }

                sql.DbOpen();

                // Enumerating a null list throws, which the catch turns into a message with the
                // flag left false; btnReturn_Click checks for null before calling.
                foreach (PrepayHold item in MainModule.Common.GlobalValue.PrepayHoldList)
                {
                    // HoldInvoice is placed into the statement text unquoted, so the database
                    // reads it as a numeric value.
                    sqlCmd = " Delete From Income Where InvoiceNo = " + item.HoldInvoice;
                    if (!sql.DbCommand(sqlCmd))
                    {
                        allOk = false;
                        MessageBox.Show(sql.ErrorMessage);
                    }

                    // Example: an invoice with Amount 40 and a cash deposit of 15 ends with
                    // DepositType 0, all three deposit amounts 0 and Balance 40.
                    sqlCmd = "Update Invoice Set DepositType = 0 , DepositCash=0 , DepositCheck=0 , DepositCredit=0 , Balance = Amount Where InvoiceNo = " + item.HoldInvoice;
                    if (!sql.DbCommand(sqlCmd))
                    {
                        allOk = false;
                        MessageBox.Show(sql.ErrorMessage);
                    }

                    sqlCmd = "Update InvoiceItem Set Payment = 0 Where InvoiceNo = " + item.HoldInvoice;
                    if (!sql.DbCommand(sqlCmd))
                    {
                        allOk = false;
                        MessageBox.Show(sql.ErrorMessage);
                    }
                }
                // Reached only when the loop finished without an exception.
                _prepayReverseOk = allOk;
            }
            catch (Exception ex)
            {
                // The flag keeps the false value set at the start of the method; this return only
                // passes control to the finally block.
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                // Also runs after a thrown exception, so the connection is closed whether or not
                // the loop finished.
                sql.DbClose();
            }
        }

        /// <summary>
        /// Outcome of the most recent reversePrepayHoldInvoices call; btnReturn_Click reads it
        /// right after that call to decide whether the cancel may continue.
        /// </summary>
        private bool _prepayReverseOk;

        /// <summary>
        /// Cancels the drop-off after a yes/no confirmation; any answer other than "Yes" leaves the
        /// screen as it is. On yes, pending prepay holds are reversed first. The screen then moves
        /// to the login window when SettingInfo.checkPassword is set, otherwise to DropMain.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo winYesNo = new WindowYesNo();
                winYesNo.MyQuestion = "Do you want to cancel DROP OFF?";
                winYesNo.ShowDialog();

                // The dialog result is compared with the string "Yes", so the dialog must report
                // exactly that text.
                if(winYesNo.DialogResult == "Yes")
                {
                    //This is for returning back Prepay Hold transaction by reversing Prepay Hold transaction
                    if (MainModule.Common.GlobalValue.PrepayHoldList != null)
                    {
                        // The reversal must run before the list is set to null. The list is cleared
                        // only when every reversal succeeded; otherwise the screen stays so the
                        // cancel can be retried.
                        reversePrepayHoldInvoices();
                        if (!_prepayReverseOk)
                            return;
                        MainModule.Common.GlobalValue.PrepayHoldList = null;
                    }

                    // Navigation is reached only after the hold list was reversed and cleared, or
                    // was already null.
                    if (MainModule.Common.SettingInfo.checkPassword)
                    {
                        Login login = new Login(1);
                        GlobalModules.JumpToWindow(this, login);
                    }
                    else
                    {
                        // Page_customerID is passed on, so DropMain receives the customer this
                        // screen was handling.
                        DropMain packageCleaners = new DropMain(Page_customerID, 1);
                        GlobalModules.JumpToWindow(this, packageCleaners);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this handler is logged to file and shown with this text.
                GlobalModules.writeMessageToFile("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnItemUpcharge_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects item group 1 and redraws the grid. The group number is stored before
        /// displayItems receives it, and the toggle highlight and control reset happen before the
        /// grid is refilled. The handlers for btnLD, btnAL, btnPO and btnOT repeat these steps with
        /// group numbers 2 to 5.
        /// </summary>
        private void btnDC_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 1;

                reorganizeToggleButton(1);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                // displayItems also sets this to 1, but only after it reaches its counter reset;
                // setting it here keeps the page at 1 even when displayItems failed before that
                // point.
                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnDC_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnDC_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same steps for group 2, which displayItems maps to category code "20", the only group
        /// where the shirt discount price can apply.
        /// </summary>
        private void btnLD_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 2;

                reorganizeToggleButton(2);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnLD_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnLD_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same steps for group 3, which displayItems maps to category code "30".
        /// </summary>
        private void btnAL_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 3;

                reorganizeToggleButton(3);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnAL_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnAL_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same steps for group 4, which displayItems maps to category code "40".
        /// </summary>
        private void btnPO_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 4;

                reorganizeToggleButton(4);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnPO_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnPO_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same steps for group 5, which displayItems maps to category code "50".
        /// </summary>
        private void btnOT_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Page_intCurrentGroup = 5;

                reorganizeToggleButton(5);
                initializeItemButtonControls();
                displayItems(Page_intCurrentGroup);

                intCurrentItemPageNo = 1;
                resetCount();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-btnOT_Click() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-btnOT_Click() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Highlights one of the five group toggle buttons and clears the rest. Every background is
        /// set transparent first, so only the chosen button ends up pink. Indexes 1 to 5 map to
        /// btnDC, btnLD, btnAL, btnPO and btnOT in that order. Any other index leaves all five
        /// transparent and their IsChecked values unchanged.
        /// </summary>
        private void reorganizeToggleButton(int intButtonIndex)
        {
            try
            {
                btnDC.Background = new SolidColorBrush(Colors.Transparent);
                btnLD.Background = new SolidColorBrush(Colors.Transparent);
                btnAL.Background = new SolidColorBrush(Colors.Transparent);
                btnPO.Background = new SolidColorBrush(Colors.Transparent);
                btnOT.Background = new SolidColorBrush(Colors.Transparent);

                // IsChecked is set on all five buttons, so a toggle that the click itself checked
                // or unchecked is brought back in line with the chosen index.
                switch(intButtonIndex)
                {
                    case 1: //"btnDC":
                        btnDC.IsChecked = true;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        btnDC.Background = new SolidColorBrush(Colors.Pink);
                        break;

                    case 2://"btnLD":
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = true;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        btnLD.Background = new SolidColorBrush(Colors.Pink);
                        break;
                        
                    case 3://"btnAL":
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = true;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = false;
                        btnAL.Background = new SolidColorBrush(Colors.Pink);
                        break;

                    case 4://"btnPO":
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = true;
                        btnOT.IsChecked = false;
                        btnPO.Background = new SolidColorBrush(Colors.Pink);
                        break;

                    case 5://"btnOT":
                        btnDC.IsChecked = false;
                        btnLD.IsChecked = false;
                        btnAL.IsChecked = false;
                        btnPO.IsChecked = false;
                        btnOT.IsChecked = true;
                        btnOT.Background = new SolidColorBrush(Colors.Pink);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Drop Off-reorganizeToggleButton() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off-reorganizeToggleButton() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills the item grid with the items of one group. The group number picks a category code,
        /// the items list is filtered to that code and sorted by DisplayOrder, and the result is
        /// kept in _itemsByGroup. Each item goes into the next slot of itemButtons from slot 0, and
        /// at most 24 are written. Slots past the last item are not touched here, so they keep
        /// earlier content unless the controls were reset first.
        /// </summary>
        private void displayItems(int intItemGroup)
        {
            try
            {
                string strGroupID = "";
                // Groups 1 to 5 map to "10", "20", "30", "40" and "50"; any other number leaves
                // strGroupID without one of these codes.
                switch(intItemGroup)
                {
                    case 1:
                        strGroupID = "10";
                        break;
                    case 2:
                        strGroupID = "20";
                        break;
                    case 3:
                        strGroupID = "30";
                        break;
                    case 4:
                        strGroupID = "40";
                        break;
                    case 5:
                        strGroupID = "50";
                        break;
                }

                // CategoryID must match the code text exactly, so "20" matches but "20 " does not.
                // Items with equal DisplayOrder keep their order from items, because LINQ ordering
                // is stable.
                var itemQuerList = from item in items
                               where item.CategoryID == strGroupID
                               orderby item.DisplayOrder
                               select item;

                _itemsByGroup = itemQuerList.ToList();

                // Serves as the slot index for the next item and, once the loop ends, as the
                // number of slots filled.
                intCurrentItemMaxNum = 0;
                intCurrentItemPageNo = 1;

                foreach (Model.Item item in _itemsByGroup)
                {
                    itemButtons[intCurrentItemMaxNum].ItemID = item.ItemID;
                    itemButtons[intCurrentItemMaxNum].LabelDescription.Text = item.Description.ToString();
                    // Thickness is a struct, so the margin is copied, edited and assigned back;
                    // changing descriptionMargin alone would not move the label.
                    Thickness descriptionMargin = itemButtons[intCurrentItemMaxNum].LabelDescription.Margin;
                    // Names longer than 12 characters get a top margin of -17: "Leather Jacket"
                    // (14 characters) is raised, while "Pants" (5) stays at 0.
                    if(item.Description.Length > 12)
                        descriptionMargin.Top = -17;
                    else
                        descriptionMargin.Top = 0;
                    itemButtons[intCurrentItemMaxNum].LabelDescription.Margin = descriptionMargin;

                    // Outside group "20" the button shows the item's own price.
                    if (strGroupID != "20")
                    {
                        itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                    }
                    else
                    {
                        // In group "20" an item named SHIRT or SHIRTS, in any letter case, may
                        // show the customer's shirt price instead.
                        if (item.Description.ToString().ToUpper() != "SHIRT" && item.Description.ToString().ToUpper() != "SHIRTS") //Sub Item Group: Shirt
                        {
                            itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                        }
                        else  //Sub Item Group Shirt ()
                        {
                            // The customer's shirt amount replaces the list price only when it is
                            // above zero; zero or a negative value keeps item.Price. It is shown
                            // with two decimals and a dot separator, so 1.5 displays as "1.50".
                            if (Convert.ToDecimal(customer.DiscountShirtAmt) > 0)
                            {
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = customer.DiscountShirtAmt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                itemButtons[intCurrentItemMaxNum].LabelPrice.Content = item.Price.ToString();
                            }
                        }
                    }

                    // Convert.ToInt16 throws when Pieces is outside -32768 to 32767; the catch
                    // then ends the filling and leaves later slots as they were.
                    itemButtons[intCurrentItemMaxNum].Pieces = Convert.ToInt16(item.Pieces);
                    itemButtons[intCurrentItemMaxNum].TaxRate = item.TaxRate;

                    // The path starts from the process's current working directory, so a changed
                    // working directory changes where images are looked up. For example, ImagePath
                    // "shirt.png" resolves to the current directory followed by
                    // \Images\items\shirt.png.
                    string appPath = Directory.GetCurrentDirectory();
                    appPath += "\\Images\\items\\";
                    appPath += item.ImagePath.ToString();

                    // A missing file clears both the image and the stored path, so a slot reused
                    // from an earlier group does not keep that group's picture.
                    if (File.Exists(appPath))
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = new BitmapImage(new Uri(appPath));
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = appPath;
                    }
                    else
                    {
                        itemButtons[intCurrentItemMaxNum].ButtonImage.Source = null;
                        itemButtons[intCurrentItemMaxNum].ButtonImagePath = null;
                    }

                    intCurrentItemMaxNum += 1;

                    // Stops once the count reaches 24, matching the 24 slots; further items stay
                    // in _itemsByGroup but are not shown by this method.
                    if(intCurrentItemMaxNum > 23)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex) {

                // An exception stops the loop, so slots before the failing item stay filled and
                // later ones keep their earlier content.
                GlobalModules.writeMessageToFile("Drop Off - displayItems() : " + ex.Message.ToString());
                MessageBox.Show("Drop Off - displayItems() : " + ex.Message.ToString());
            }
        }
    }
}
