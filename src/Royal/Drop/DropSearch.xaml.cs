/*
 * Runs the search screen that starts a drop-off. The user types into txtDropSearch, directly or
 * through one of two on-screen keyboard layouts. Enter or the enter button calls do_EnterProcess,
 * which picks an invoice, phone, first-name or last-name lookup from the text's content and
 * length. Each lookup replaces the shared customers list and returns its row count. That count
 * chooses the next page: one match opens DropOffRoyal for customers[0], several open
 * SearchedCustomer with the list, and none (for phone or last name) offers NewCustomer. The screen
 * also lists today's hold files, today's search history and a one-second clock, and warms the
 * database on a BackgroundWorker once typing starts.
 */
namespace MainModule.Royal.Drop
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Common;
    using Button = System.Windows.Controls.Button;
    using DataGrid = System.Windows.Controls.DataGrid;
    using Label = System.Windows.Controls.Label;
    using MessageBox = System.Windows.MessageBox;
    using TextBox = System.Windows.Controls.TextBox;
    using UserControl = System.Windows.Controls.UserControl;
    using Model;

    public partial class DropSearch : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Result of the most recent findCustomerWith* call, replaced on every call.
        /// do_EnterProcess reads customers[0].ID only after a lookup has returned exactly 1, and
        /// passes the whole list to SearchedCustomer when the count is higher.
        /// </summary>
        private List<CustomerSimply> customers;

        private int Page_CurrentCustomersPageIndex;
        /// <summary>
        /// Drives the clock label. startClock sets and starts it on Loaded, and the Unloaded
        /// handler stops it. Because it is a DispatcherTimer, Tick runs on the UI thread, so
        /// tickevent can write lblTime directly.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        public DropSearch()
        {
            this.InitializeComponent();
            // Stops the clock when the control leaves the tree, so the timer no longer raises Tick
            // for a page that is gone.
            this.Unloaded += (s, a) => timer.Stop();
        }

        /// <summary>
        /// Runs wakeHDD off the UI thread. txtDropSearch_PreviewTextInput starts it, and IsBusy
        /// keeps a second run from starting while one is still going.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Runs once the control is in the tree. It attaches the worker's job, hides buttons and
        /// picks a keyboard layout from Options, fills the hold list, then starts the clock and
        /// hides the history grid.
        /// </summary>
        private void UserControl_Loaded_1(object sender, RoutedEventArgs e)
        {
            // The handler is attached here rather than in the constructor, so the worker has a job
            // only after Loaded has fired. A RunWorkerAsync call before that would do nothing.
            this.worker.DoWork += this.wakeHDD;
            // In wash-and-fold mode the quick and pickup buttons are hidden. The quick button is
            // hidden again below whatever this setting is.
            if (Options.boWashAndFold)
            {
                this.btnQuick.Visibility = Visibility.Collapsed;
                this.btnPickup.Visibility = Visibility.Collapsed;
            }

            // Keyboard 1 selects the QWER layout. Any other value keeps the layout as declared in
            // the markup. btnABC_Click and btnQWER_Click switch the same two grids with the same
            // margin.
            if (Options.Keyboard == 1)
            {
                this.grdKeyboard.Visibility = Visibility.Collapsed;
                this.grdKeyboardQWER.Visibility = Visibility.Visible;
                this.grdKeyboardQWER.Margin = new Thickness(14, 399, 0, 0);
            }

            // checkHoldInvoices fills lvHold as a side effect. Its result only decides whether the
            // list is shown, so the list appears only when at least one hold file was written
            // today.
            if (this.checkHoldInvoices())
            {
                this.lvHold.Visibility = Visibility.Visible;
            }
            else
            {
                this.lvHold.Visibility = Visibility.Collapsed;
            }

            this.btnQuick.Visibility = Visibility.Collapsed;
            // The history grid is moved off-screen and collapsed at start, so
            // btnRecentCustomers_Click's first press opens it.
            this.startClock();
            this.hideSearch();
        }

        /// <summary>
        /// BackgroundWorker job. It reads every row of Item, ItemOption, ItemUpchargeTemplate and
        /// customer in turn, and walks one text column of each. The method returns nothing and
        /// changes no field, so its only effect is the queries and reads themselves. Any exception
        /// here is not caught in the method. BackgroundWorker passes it to RunWorkerCompleted,
        /// which has no handler in this file.
        /// </summary>
        private void wakeHDD(object sender, DoWorkEventArgs e)
        {
            // Fill opens a closed connection itself and closes it again after each call, so no
            // Open is needed here. The final Close acts on a connection that is already closed.
            SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);
            SqlCommand cmd = new SqlCommand("Select * From Item ", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            oda.Fill(ds);

            string sDescList = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["Description"].ToString();
            }

            SqlCommand cmd1 = new SqlCommand("Select * From ItemOption ", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda1 = new SqlDataAdapter(cmd1);
            // DataSet.Clear removes rows but keeps Tables[0], so the next Fill loads into that
            // same table and the loop reads only the rows of the newest query.
            ds.Clear();
            oda1.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["Description"].ToString();
            }

            SqlCommand cmd2 = new SqlCommand("Select * From ItemUpchargeTemplate", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda2 = new SqlDataAdapter(cmd2);
            ds.Clear();
            oda2.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["Description"].ToString();
            }

            // Reads LastName rather than Description, because this is the customer table.
            SqlCommand cmd3 = new SqlCommand("Select * From customer", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda3 = new SqlDataAdapter(cmd3);
            ds.Clear();
            oda3.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["LastName"].ToString();
            }

            con.Close();
        }

        /// <summary>
        /// Rows shown in the recent-customers grid. getSerachHistory fills it, and
        /// grdHistory_SelectionChanged reads it back by the grid's selected index.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return this.reports; }
            set { this.reports = value; }
        }

        /// <summary>
        /// Runs a fixed last-name query into a local DataSet and keeps nothing. An error is shown
        /// in a message box but, unlike the other lookups, is not written to the log file.
        /// </summary>
        private void searchDummyCustomer()
        {
            try
            {
                string parSQL = "";

                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);
                parSQL = "Select * From Customer where ( LastName = 'Test') ";

                if (parSQL != "")
                {
                    SqlCommand cmd = new SqlCommand(parSQL, con) { CommandType = CommandType.Text };
                    SqlDataAdapter oda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    oda.Fill(ds);
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills lvHold with the hold files written today and returns true if there is at least
        /// one. Files from other days stay on disk and are simply not listed. The list is reset to
        /// null first, so a failure during enumeration leaves it empty rather than stale.
        /// </summary>
        private bool checkHoldInvoices()
        {
            bool result = false;

            // Hold files are looked for next to the entry executable, not in the process's current
            // directory.
            var currentDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            int fileCounter = 0;
            this.lvHold.ItemsSource = null;

            List<HoldInvoice> hist = new List<HoldInvoice>();

            // The pattern matches any file starting with "h" and ending in .xml in that folder.
            // EnumerateFiles does not look in subfolders.
            foreach (string file in Directory.EnumerateFiles(currentDirectory, "h*.xml"))
            {
                fileCounter++;
                // Only the calendar date is compared. A file written at 23:59 yesterday is left
                // out, and one written one minute after midnight today is listed.
                if (DateTime.Parse(File.GetLastWriteTime(file).ToString()).Date == DateTime.Now.Date)
                {
                    HoldInvoice item = new HoldInvoice();

                    // The hold file name must have the form "h<invoice>^<name>.xml". For example,
                    // "h1234^SMITH.xml" gives InvoiceNo "1234" and Name "SMITH". A name without
                    // "^" is listed with an empty Name.
                    string[] s = Path.GetFileName(file).Substring(1).Split('.')[0].Split('^');

                    item.InvoiceNo = s[0];
                    item.Name = s.Length > 1 ? s[1] : string.Empty;
                    item.filePath = file;
                    hist.Add(item);

                    result = true;
                }
            }

            // A fresh List is bound, not an observable collection, so the list updates only when
            // this method runs again.
            this.lvHold.ItemsSource = hist;

            return result;
        }

        /// <summary>
        /// Returns to the MainR page through the shared navigation helper.
        /// </summary>
        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainR>(this);
        }

        /// <summary>
        /// Handles the ABC layout and the shared edit keys. The button's Content text picks the
        /// action, so a key only works if its Content matches a case label exactly. The "…1" labels
        /// for Clear, back, space and delete are also accepted here.
        /// </summary>
        private void Keyboard_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // A sender that is not a Button gives a null here. The NullReferenceException is
                // caught below and shown as a message.
                string sTest = (sender as Button).Content.ToString();
                switch (sTest)
                {
                    case "A":
                    case "B":
                    case "C":
                    case "D":
                    case "E":
                    case "F":
                    case "G":
                    case "H":
                    case "I":
                    case "J":
                    case "K":
                    case "L":
                    case "M":
                    case "N":
                    case "O":
                    case "P":
                    case "Q":
                    case "R":
                    case "S":
                    case "T":
                    case "U":
                    case "V":
                    case "W":
                    case "X":
                    case "Y":
                    case "Z":
                    case "1":
                    case "2":
                    case "3":
                    case "4":
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "0":
                    case "-":
                    case ":":
                    case ".":
                    case "/":
                        // A caret at 0 appends to the end instead of inserting at the front. For
                        // "AB" with the caret at 0, pressing C gives "ABC". Otherwise the
                        // character goes in at the caret, so "AC" with the caret at 1 gives "ABC".
                        if (this.txtDropSearch.SelectionStart == 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text + sTest.ToUpper();
                        }
                        else
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Insert(this.txtDropSearch.SelectionStart, sTest.ToUpper());
                        }

                        break;

                    // Back key. With an empty box it does nothing.
                    case "<-":
                        if (this.txtDropSearch.Text.Length > 0)
                        {
                            // && binds tighter than ||, so this reads (caret at 0 and text not
                            // empty) or (caret at the end). In both cases the last character is
                            // cut. For "ABC" with the caret at 3 the result is "AB" with the caret
                            // at 2.
                            if (this.txtDropSearch.SelectionStart == 0 && this.txtDropSearch.Text.Length > 0 || this.txtDropSearch.SelectionStart == this.txtDropSearch.Text.Length)
                            {
                                // iCutor is taken from the old length minus one, which equals the
                                // new length, so the caret lands at the end of the shortened text.
                                int iCutor = 0;
                                if (this.txtDropSearch.Text.Length >= 1)
                                {
                                    iCutor = this.txtDropSearch.Text.Length - 1;
                                }
                                else
                                {
                                    iCutor = 0;
                                }

                                this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.Text.Length - 1);

                                this.txtDropSearch.SelectionStart = iCutor;
                                this.txtDropSearch.Focus();
                            }
                            else
                            {
                                // Caret inside the text: the character before the caret goes. For
                                // "ABC" with the caret at 1, 'A' is removed, giving "BC" with the
                                // caret at 0.
                                if (this.txtDropSearch.Text.Length > 0)
                                {
                                    int iCutor = 0;
                                    if (this.txtDropSearch.SelectionStart >= 1)
                                    {
                                        iCutor = this.txtDropSearch.SelectionStart - 1;
                                    }
                                    else
                                    {
                                        iCutor = 0;
                                    }

                                    this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart - 1, 1);
                                    this.txtDropSearch.SelectionStart = iCutor;
                                    this.txtDropSearch.Focus();
                                }
                            }
                        }

                        break;

                    // Removes the character at the caret, but only when the caret is past the
                    // start and before the end. For "ABC" with the caret at 1 the result is "AC".
                    // At position 0 the key does nothing.
                    case "Clear":
                    case "Clear1":
                        if (this.txtDropSearch.SelectionStart != 0 && this.txtDropSearch.SelectionStart < this.txtDropSearch.Text.Length)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart, 1);
                        }

                        break;

                    // Same logic as the "<-" key, for buttons labelled bBack or bBack1.
                    case "bBack":
                    case "bBack1":
                        if (this.txtDropSearch.Text.Length > 0)
                        {
                            if (this.txtDropSearch.SelectionStart == 0 && this.txtDropSearch.Text.Length > 0 || this.txtDropSearch.SelectionStart == this.txtDropSearch.Text.Length)
                            {
                                int iCutor = 0;
                                if (this.txtDropSearch.Text.Length >= 1)
                                {
                                    iCutor = this.txtDropSearch.Text.Length - 1;
                                }
                                else
                                {
                                    iCutor = 0;
                                }

                                this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.Text.Length - 1);

                                this.txtDropSearch.SelectionStart = iCutor;
                                this.txtDropSearch.Focus();
                            }
                            else
                            {
                                if (this.txtDropSearch.Text.Length > 0)
                                {
                                    int iCutor = 0;
                                    if (this.txtDropSearch.SelectionStart >= 1)
                                    {
                                        iCutor = this.txtDropSearch.SelectionStart - 1;
                                    }
                                    else
                                    {
                                        iCutor = 0;
                                    }

                                    this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart - 1, 1);
                                    this.txtDropSearch.SelectionStart = iCutor;
                                    this.txtDropSearch.Focus();
                                }
                            }
                        }

                        break;

                    // A space is only added once the box holds text. A caret at 0 appends it at
                    // the end, as the character keys do. Otherwise it is inserted at the caret.
                    case "Space":
                    case "Space1":
                        if (this.txtDropSearch.SelectionStart == 0 && this.txtDropSearch.Text.Length > 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text + " ";
                        }
                        else if (this.txtDropSearch.Text.Length > 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Insert(this.txtDropSearch.SelectionStart, " ");
                        }

                        break;

                    // Forward delete. It needs a caret that is not at the end, so Remove always
                    // has a character at that index.
                    case "DEL":
                    case "DEL1":
                        if (this.txtDropSearch.SelectionStart != this.txtDropSearch.Text.Length && this.txtDropSearch.Text.Length > 0)
                        {
                            // The caret index is saved and written back after Text is replaced.
                            // For "ABC" with the caret at 1 the result is "AC" with the caret
                            // still at 1.
                            int tempCursor = this.txtDropSearch.SelectionStart;
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart, 1);
                            this.txtDropSearch.SelectionStart = tempCursor;

                            this.txtDropSearch.Focus();
                        }

                        break;
                }
            }
            catch (Exception Ex)
            {
                // Any failure in a key handler is written to the log file and shown, and the box
                // keeps whatever text it had at that point.
                GlobalModules.writeMessageToFile("R - DropMain - Keyboard_Clicked : " + Ex.Message.ToString());
                MessageBox.Show("R - DropMain - Keyboard_Clicked : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handles the QWER layout. Only the "…1" labels, plus ":", are matched here. When a
        /// character key matches, the button's whole Content text, upper-cased, is inserted at the
        /// caret, with the same append-at-zero rule as Keyboard_Clicked.
        /// </summary>
        private void KeyboardQWER_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                string sTest = (sender as Button).Content.ToString();
                switch (sTest)
                {
                    case "A1":
                    case "B1":
                    case "C1":
                    case "D1":
                    case "E1":
                    case "F1":
                    case "G1":
                    case "H1":
                    case "I1":
                    case "J1":
                    case "K1":
                    case "L1":
                    case "M1":
                    case "N1":
                    case "O1":
                    case "P1":
                    case "Q1":
                    case "R1":
                    case "S1":
                    case "T1":
                    case "U1":
                    case "V1":
                    case "W1":
                    case "X1":
                    case "Y1":
                    case "Z1":
                    case "11":
                    case "21":
                    case "31":
                    case "41":
                    case "51":
                    case "61":
                    case "71":
                    case "81":
                    case "91":
                    case "01":
                    case "-1":
                    case ":":
                    case ".1":
                    case "/1":
                        if (this.txtDropSearch.SelectionStart == 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text + sTest.ToUpper();
                        }
                        else
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Insert(this.txtDropSearch.SelectionStart, sTest.ToUpper());
                        }

                        break;

                    // This Clear only checks that the caret is past the start. A caret at the end
                    // makes Remove throw, and the catch below reports it.
                    case "Clear1":
                        if (this.txtDropSearch.SelectionStart != 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart, 1);
                        }

                        break;

                    // Same back-key logic as in Keyboard_Clicked.
                    case "bBack1":
                        if (this.txtDropSearch.Text.Length > 0)
                        {
                            if (this.txtDropSearch.SelectionStart == 0 && this.txtDropSearch.Text.Length > 0 || this.txtDropSearch.SelectionStart == this.txtDropSearch.Text.Length)
                            {
                                int iCutor = 0;
                                if (this.txtDropSearch.Text.Length >= 1)
                                {
                                    iCutor = this.txtDropSearch.Text.Length - 1;
                                }
                                else
                                {
                                    iCutor = 0;
                                }

                                this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.Text.Length - 1);

                                this.txtDropSearch.SelectionStart = iCutor;
                                this.txtDropSearch.Focus();
                            }
                            else
                            {
                                if (this.txtDropSearch.Text.Length > 0)
                                {
                                    int iCutor = 0;
                                    if (this.txtDropSearch.SelectionStart >= 1)
                                    {
                                        iCutor = this.txtDropSearch.SelectionStart - 1;
                                    }
                                    else
                                    {
                                        iCutor = 0;
                                    }

                                    this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart - 1, 1);
                                    this.txtDropSearch.SelectionStart = iCutor;
                                    this.txtDropSearch.Focus();
                                }
                            }
                        }

                        break;

                    case "Space1":
                        if (this.txtDropSearch.SelectionStart == 0 && this.txtDropSearch.Text.Length > 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text + " ";
                        }
                        else if (this.txtDropSearch.Text.Length > 0)
                        {
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Insert(this.txtDropSearch.SelectionStart, " ");
                        }

                        break;

                    case "DEL1":
                        if (this.txtDropSearch.SelectionStart != this.txtDropSearch.Text.Length && this.txtDropSearch.Text.Length > 0)
                        {
                            int tempCursor = this.txtDropSearch.SelectionStart;
                            this.txtDropSearch.Text = this.txtDropSearch.Text.Remove(this.txtDropSearch.SelectionStart, 1);
                            this.txtDropSearch.SelectionStart = tempCursor;

                            this.txtDropSearch.Focus();
                        }

                        break;
                }
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R - DropMain - Keyboard_Clicked : " + Ex.Message.ToString());
                MessageBox.Show("R - DropMain - Keyboard_Clicked : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Empties the box and gives it focus back, so typing on the hardware keyboard continues
        /// there.
        /// </summary>
        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            this.txtDropSearch.Text = "";
            this.txtDropSearch.Focus();
        }

        private void bSearchPhoneNo_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Enter on the hardware keyboard runs the same path as the on-screen enter button. Errors
        /// thrown out of do_EnterProcess are logged and shown here.
        /// </summary>
        private void txtDropSearch_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    this.do_EnterProcess();
                }
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R-DropSearch - txtDropSearch_KeyUp() : " + Ex.Message.ToString());
                MessageBox.Show("R-DropSearch - txtDropSearch_KeyUp() : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same warming reads as wakeHDD, limited to active Item and ItemUpchargeTemplate rows.
        /// Here a new DataSet replaces the old one instead of clearing it.
        /// </summary>
        private void wakeUpHDD()
        {
            SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);
            SqlCommand cmd = new SqlCommand("Select * From item where ( Active = 'True' ) ", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            oda.Fill(ds);

            string sDescList = "";
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["Description"].ToString();
            }

            SqlCommand cmd1 = new SqlCommand("Select * From ItemUpchargeTemplate where ( Active = 'True' ) ;", con) { CommandType = CommandType.Text };
            SqlDataAdapter oda1 = new SqlDataAdapter(cmd1);

            ds = new DataSet();
            oda1.Fill(ds);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                sDescList += ds.Tables[0].Rows[i]["Description"].ToString();
            }

            con.Close();
        }

        /// <summary>
        /// Picks a lookup from the text and moves to the next page from the row count. Numeric text
        /// of 4+ characters that does not start with "." and is not 7 or 10 long is an invoice
        /// number. Numeric text of 7 or 10, or starting with ".", is a phone number. Other text is
        /// a first or last name, chosen by btnFirstName.
        /// </summary>
        private void do_EnterProcess()
        {
            try
            {
                int iResult;

                // The numeric test uses NumberStyles.Number, so its result for text with a decimal
                // point or a sign depends on GlobalModules.isNumeric.
                if (GlobalModules.isNumeric(this.txtDropSearch.Text, NumberStyles.Number))
                {
                    // For example "12345" (5 characters, no leading dot) is an invoice lookup.
                    // "5551234" (7) and "5551234567" (10) fall to the phone branch.
                    if (this.txtDropSearch.Text.Length > 3 && this.txtDropSearch.Text.Substring(0, 1) != "." && this.txtDropSearch.Text.Length != 7 && this.txtDropSearch.Text.Length != 10)
                    {
                        // An invoice lookup with no match, or with more than one row, leaves the
                        // page where it is and shows no prompt.
                        if (this.findCustomerWithInvoiceNo() == 1)
                        {
                            // FromScreen 88 is passed to every DropOffRoyal opened from a search
                            // result here.
                            DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                            newPage.FromScreen = 88;
                            GlobalModules.JumpToWindow(this, newPage);
                        }
                    }
                    else
                    {
                        // With the first-name toggle on, even numeric text is searched as a
                        // first-name prefix. Zero matches leave the page unchanged.
                        if (this.btnFirstName.IsChecked == true)
                        {
                            iResult = this.findCustomerWithFirstName();
                            if (iResult != 0)
                            {
                                if (iResult == 1)
                                {
                                    DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                                    newPage.FromScreen = 88;
                                    GlobalModules.JumpToWindow(this, newPage);
                                }
                                else
                                {
                                    SearchedCustomer newPage = new SearchedCustomer();
                                    newPage.DropOrPickup = 1;
                                    newPage.Customers = this.customers;
                                    GlobalModules.JumpToWindow(this, newPage);
                                }
                            }
                        }
                        else
                        {
                            // Phone branch. findCustomerWithPhoneNo builds a query only for text
                            // of length 10, 7 or 5. Other lengths here, such as ".12", return 0
                            // and lead straight to the create-customer prompt.
                            if (this.txtDropSearch.Text.Length == 7 || this.txtDropSearch.Text.Length == 10 || this.txtDropSearch.Text.Substring(0, 1) == ".")
                            {
                                iResult = this.findCustomerWithPhoneNo();
                                switch (iResult)
                                {
                                    case 0:
                                        dlgYesNo dlg = new dlgYesNo { MyQuestion = "No Customer with this number! Create a new customer?" };
                                        dlg.ShowDialog();
                                        // The dialog's result is compared with the Windows Forms
                                        // DialogResult enum, not WPF's nullable bool.
                                        if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                                        {
                                            int iPhone = 0;
                                            // Tells NewCustomer how many phone parts the text
                                            // holds. For example "5551234" (7) passes 3 and
                                            // "5551234567" (10) passes 4. Length 4 passes 2, and
                                            // any other length passes 0.
                                            switch (this.txtDropSearch.Text.Length)
                                            {
                                                case 4:
                                                    iPhone = 2;
                                                    break;
                                                case 7:
                                                    iPhone = 3;
                                                    break;
                                                case 10:
                                                    iPhone = 4;
                                                    break;
                                                default:
                                                    iPhone = 0;
                                                    break;
                                            }

                                            MainModule.Drop.NewCustomer newPage = new MainModule.Drop.NewCustomer(this.txtDropSearch.Text, iPhone);
                                            newPage.FromScreen = 1;
                                            GlobalModules.JumpToWindow(this, newPage);
                                        }

                                        break;
                                    case 1:
                                        {
                                            DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                                            newPage.FromScreen = 88;
                                            // Only this phone-match path also stamps dtTest with
                                            // the current time before navigating.
                                            newPage.dtTest = DateTime.Now;
                                            GlobalModules.JumpToWindow(this, newPage);
                                            break;
                                        }

                                    // Two or more phone matches go to the pick list, marked as a
                                    // drop-off search with DropOrPickup = 1.
                                    default:
                                        {
                                            SearchedCustomer newPage = new SearchedCustomer();
                                            newPage.DropOrPickup = 1;
                                            newPage.Customers = this.customers;
                                            GlobalModules.JumpToWindow(this, newPage);
                                            break;
                                        }
                                }
                            }
                            else if (BusinessInfo.PhoneNo == "555-555-0100" && this.findCustomerWithInvoiceNo() == 1 && this.findCustomerWithInvoiceNo() == 1)
                            {
                                // Reached for numeric text of 3 characters or fewer, with no
                                // leading dot, when first-name search is off. It opens a drop-off
                                // only when BusinessInfo.PhoneNo equals the fixed string in the
                                // condition and the invoice lookup, run twice, returns exactly one
                                // row each time. Otherwise nothing happens.
                                DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                                newPage.FromScreen = 88;
                                GlobalModules.JumpToWindow(this, newPage);
                            }
                        }
                    }
                }
                else
                {
                    // Non-numeric text. The toggle decides between a first-name and a last-name
                    // prefix search.
                    if (this.btnFirstName.IsChecked == true)
                    {
                        iResult = this.findCustomerWithFirstName();
                        if (iResult != 0)
                        {
                            if (iResult == 1)
                            {
                                DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                                newPage.FromScreen = 88;
                                GlobalModules.JumpToWindow(this, newPage);
                            }
                            else
                            {
                                SearchedCustomer newPage = new SearchedCustomer();
                                newPage.DropOrPickup = 1;
                                newPage.Customers = this.customers;
                                GlobalModules.JumpToWindow(this, newPage);
                            }
                        }
                    }
                    else
                    {
                        // Last-name search is the default for text. This is the only name path
                        // that offers to create a customer when nothing matches.
                        iResult = this.findCustomerWithLastName();
                        switch (iResult)
                        {
                            case 0:
                                dlgYesNo dlg = new dlgYesNo { MyQuestion = "No Customer with this number! Create a new customer?" };
                                dlg.ShowDialog();
                                if (dlg.DialogResult == System.Windows.Forms.DialogResult.Yes)
                                {
                                    // The typed text goes to NewCustomer with mode 1, which the
                                    // phone path never passes, since it only passes 0, 2, 3 or 4.
                                    MainModule.Drop.NewCustomer newPage = new MainModule.Drop.NewCustomer(this.txtDropSearch.Text, 1);
                                    newPage.FromScreen = 1;
                                    GlobalModules.JumpToWindow(this, newPage);
                                }

                                break;
                            case 1:
                                {
                                    DropOffRoyal newPage = new DropOffRoyal(Convert.ToInt32(this.customers[0].ID));
                                    newPage.FromScreen = 88;
                                    GlobalModules.JumpToWindow(this, newPage);
                                    break;
                                }

                            default:
                                {
                                    SearchedCustomer newPage = new SearchedCustomer();
                                    newPage.DropOrPickup = 1;
                                    newPage.Customers = this.customers;
                                    GlobalModules.JumpToWindow(this, newPage);
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R-DropSearch - do_EnterProcess() : " + Ex.Message.ToString());
                MessageBox.Show("R-DropSearch - do_EnterProcess() : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Prefix search on active customers' last names, sorted by last then first name. It
        /// replaces customers and returns the row count. On an error the message is logged and
        /// shown and 0 is returned, so the caller treats it as "no customer".
        /// </summary>
        private int findCustomerWithLastName()
        {
            int iCount = 0;
            try
            {
                string parSQL = "";

                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);

                string sSearch = this.txtDropSearch.Text;

                // LIKE with a trailing "%" makes this a starts-with match. "SMI" becomes "SMI%"
                // and matches SMITH and SMILEY. Whether case matters depends on the column's SQL
                // Server collation.
                parSQL = "Select * From Customer where ( LastName LIKE @Search) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                // parSQL is set just above, so this test is always true.
                if (parSQL != "")
                {
                    SqlCommand cmd = new SqlCommand(parSQL, con) { CommandType = CommandType.Text };
                    cmd.Parameters.AddWithValue("@Search", sSearch + "%");
                    SqlDataAdapter oda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Fill opens and closes the connection itself, which is why no Open appears
                    // before it.
                    oda.Fill(ds);

                    // A new list is made before the rows are read. If a row then fails, customers
                    // is left partly filled while the method returns 0.
                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();

                        // Convert.ToInt32 throws on DBNull, so a null CustomerID, ID or
                        // BillingGroupID in any row ends the search in the catch block.
                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();

                        this.customers.Add(customer);
                    }

                    // The count is set only after every row has been copied, which is why a failed
                    // row yields 0 and not a partial count.
                    iCount = ds.Tables[0].Rows.Count;
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + Ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + Ex.Message.ToString());
            }

            return iCount;
        }

        /// <summary>
        /// Same as findCustomerWithLastName but matches on FirstName, and also copies State and
        /// Zipcode into each customer. Its error text shows findCustomerWithLastName's name.
        /// </summary>
        private int findCustomerWithFirstName()
        {
            int iCount = 0;
            try
            {
                string parSQL = "";

                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);

                string sSearch = this.txtDropSearch.Text;

                parSQL = "Select * From Customer where ( FirstName LIKE @Search) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";

                if (parSQL != "")
                {
                    SqlCommand cmd = new SqlCommand(parSQL, con) { CommandType = CommandType.Text };
                    cmd.Parameters.AddWithValue("@Search", sSearch + "%");
                    SqlDataAdapter oda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    oda.Fill(ds);

                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();

                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.State = ds.Tables[0].Rows[i]["State"].ToString();
                        customer.Zipcode = ds.Tables[0].Rows[i]["Zipcode"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();

                        this.customers.Add(customer);
                    }

                    iCount = ds.Tables[0].Rows.Count;
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithLastName() : " + Ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithLastName() : " + Ex.Message.ToString());
            }

            return iCount;
        }

        /// <summary>
        /// Finds the customer whose final invoice has the typed number. The count is the number of
        /// joined invoice rows, so the caller opens a drop-off only when exactly one final invoice
        /// row matches.
        /// </summary>
        private int findCustomerWithInvoiceNo()
        {
            int iCount = 0;
            try
            {
                string parSQL = "";

                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // Select * over the join returns Customer's columns first. Fill gives later
                // columns with the same name a numbered name, so "ID" and "CustomerID" below read
                // Customer's own columns.
                parSQL = "Select * From Customer inner join Invoice on Customer.ID =  Invoice.CustomerID and Invoice.InvoiceNo = @InvoiceNo and Invoice.FinalVersion='True'";

                if (parSQL != "")
                {
                    SqlCommand cmd = new SqlCommand(parSQL, con) { CommandType = CommandType.Text };
                    // The raw box text is the parameter. AddWithValue types it as nvarchar, and
                    // SQL Server converts it for the comparison with Invoice.InvoiceNo.
                    cmd.Parameters.AddWithValue("@InvoiceNo", this.txtDropSearch.Text);
                    SqlDataAdapter oda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    oda.Fill(ds);

                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();

                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();

                        this.customers.Add(customer);
                    }

                    iCount = ds.Tables[0].Rows.Count;
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithInvoiceNo() : " + Ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithInvoiceNo() : " + Ex.Message.ToString());
            }

            return iCount;
        }

        /// <summary>
        /// Splits the digits by length into phone parts and matches active customers on them. Only
        /// lengths 10, 7 and 5 build a query. Any other length returns 0 without touching the
        /// database or customers.
        /// </summary>
        private int findCustomerWithPhoneNo()
        {
            int iCount = 0;
            try
            {
                string parSQL = "";
                string sPhoneArea = "";
                string sPhoneMid = "";
                string sPhoneLast = "";

                // Ten characters are area, middle and last. "5551234567" gives area "555", mid
                // "123" and last "4567".
                if (this.txtDropSearch.Text.Length == 10)
                {
                    sPhoneLast = this.txtDropSearch.Text.Substring(6, 4);
                    sPhoneMid = this.txtDropSearch.Text.Substring(3, 3);
                    sPhoneArea = this.txtDropSearch.Text.Substring(0, 3);
                    parSQL = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( PhoneMid = @PhoneMid) and ( PhoneArea = @PhoneArea) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (this.txtDropSearch.Text.Length == 7)
                {
                    // Seven characters are middle and last. "1234567" gives mid "123" and last
                    // "4567", and the area code is not checked.
                    sPhoneMid = this.txtDropSearch.Text.Substring(0, 3);
                    sPhoneLast = this.txtDropSearch.Text.Substring(3, 4);
                    parSQL = "Select * From Customer where ( PhoneMid = @PhoneMid) and ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }
                else if (this.txtDropSearch.Text.Length == 5)
                {
                    // Five characters skip the first one and match the last four only. ".4567"
                    // searches PhoneLast "4567".
                    sPhoneLast = this.txtDropSearch.Text.Substring(1, 4);
                    parSQL = "Select * From Customer where ( PhoneLast = @PhoneLast) and ( Active = 'True' ) order by LastName Asc, FirstName Asc;";
                }

                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // parSQL stays empty for unsupported lengths, so the query is skipped, customers
                // keeps its previous content and 0 is returned.
                if (parSQL != "")
                {
                    SqlCommand cmd = new SqlCommand(parSQL, con) { CommandType = CommandType.Text };
                    // All three parameters are always added, including empty ones. Each query only
                    // uses the parameters it names.
                    cmd.Parameters.AddWithValue("@PhoneArea", sPhoneArea);
                    cmd.Parameters.AddWithValue("@PhoneMid", sPhoneMid);
                    cmd.Parameters.AddWithValue("@PhoneLast", sPhoneLast);
                    SqlDataAdapter oda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    oda.Fill(ds);

                    this.customers = new List<CustomerSimply>();
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        CustomerSimply customer = new CustomerSimply();

                        customer.CustomerID = Convert.ToInt32(ds.Tables[0].Rows[i]["CustomerID"]);
                        customer.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);
                        customer.PhoneArea = ds.Tables[0].Rows[i]["PhoneArea"].ToString();
                        customer.PhoneMid = ds.Tables[0].Rows[i]["PhoneMid"].ToString();
                        customer.PhoneLast = ds.Tables[0].Rows[i]["PhoneLast"].ToString();
                        customer.LastName = ds.Tables[0].Rows[i]["LastName"].ToString();
                        customer.FirstName = ds.Tables[0].Rows[i]["FirstName"].ToString();
                        customer.MemberID = ds.Tables[0].Rows[i]["MemberID"].ToString();
                        customer.Account = ds.Tables[0].Rows[i]["Account"].ToString();
                        customer.AccountBalance = ds.Tables[0].Rows[i]["AccountBalance"].ToString();
                        customer.GroupAccountID = Convert.ToInt32(ds.Tables[0].Rows[i]["BillingGroupID"]);
                        customer.Credit = ds.Tables[0].Rows[i]["Credit"].ToString();
                        customer.YTD = ds.Tables[0].Rows[i]["YTD"].ToString();
                        customer.Address = ds.Tables[0].Rows[i]["Address"].ToString();
                        customer.City = ds.Tables[0].Rows[i]["City"].ToString();
                        customer.Delivery = ds.Tables[0].Rows[i]["Delivery"].ToString();

                        this.customers.Add(customer);
                    }

                    iCount = ds.Tables[0].Rows.Count;
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile("R - DropSearch - findCustomerWithPhoneNo() : " + Ex.Message.ToString());
                MessageBox.Show("R - DropSearch - findCustomerWithPhoneNo() : " + Ex.Message.ToString());
            }

            return iCount;
        }

        private void txtDropSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Puts the caret in the search box as soon as it is shown, so hardware keys go there
        /// without a tap.
        /// </summary>
        private void txtDropSearch_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtDropSearch.Focus();
        }

        /// <summary>
        /// On-screen enter key. It runs the same search as Return in the box.
        /// </summary>
        private void bEnter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.do_EnterProcess();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile(" R - DropSearch - bEnter_Click : " + Ex.Message.ToString());
                MessageBox.Show(" R - DropSearch - bEnter_Click : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reopens a drop-off for the customer held in GlobalValue.G_CustomerID. A negative id
        /// means none is held, and the click does nothing.
        /// </summary>
        private void btnStayCustomer_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalValue.G_CustomerID < 0)
            {
                return;
            }

            DropOffRoyal newPage = new DropOffRoyal(GlobalValue.G_CustomerID);
            GlobalModules.JumpToWindow(this, newPage);
        }

        /// <summary>
        /// Opens an empty NewCustomer form, with FromScreen 1 as used by the search paths.
        /// </summary>
        private void btnNewCustomer_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Drop.NewCustomer newPage = new MainModule.Drop.NewCustomer();
            newPage.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newPage);
        }

        private void btnQuick_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Switches to the pickup search screen.
        /// </summary>
        private void btnPickup_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MainModule.Royal.Pickup.PickupSearch>(this);
        }

        /// <summary>
        /// Opens the clicked hold file as a drop-off in mode 2, then deletes the hold file and its
        /// "i&lt;invoice&gt;.xml" partner. The hold file is deleted by its full path. The "i" file
        /// name is relative, so it resolves against the process's current directory rather than the
        /// executable's folder.
        /// </summary>
        private void lvHold_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ContainerFromElement walks up from the clicked element to its row. A click outside
            // any row gives null and is ignored.
            var item = (sender as System.Windows.Controls.ListView).ContainerFromElement(e.OriginalSource as DependencyObject) as ListViewItem;
            if (item != null)
            {
                string sFilePath = ((HoldInvoice)item.Content).filePath.ToString();
                string sInvoiceNo = ((HoldInvoice)item.Content).InvoiceNo;

                DropOffRoyal newPage = new DropOffRoyal(sFilePath, sInvoiceNo, 2);
                GlobalModules.JumpToWindow(this, newPage);
                // The files are deleted after JumpToWindow returns, so DropOffRoyal has been built
                // from the path before the file is gone.
                if (File.Exists(sFilePath))
                {
                    File.Delete(sFilePath);
                }

                if (File.Exists("i" + sInvoiceNo + ".xml"))
                {
                    File.Delete("i" + sInvoiceNo + ".xml");
                }
            }
        }

        /// <summary>
        /// Same actions as the double-click handler, but on the first button press over a row. The
        /// first press of a double click already opens the hold and deletes its files.
        /// </summary>
        private void lvHold_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as System.Windows.Controls.ListView).ContainerFromElement(e.OriginalSource as DependencyObject) as ListViewItem;
            if (item != null)
            {
                string sFilePath = ((HoldInvoice)item.Content).filePath.ToString();
                string sInvoiceNo = ((HoldInvoice)item.Content).InvoiceNo;

                DropOffRoyal newPage = new DropOffRoyal(sFilePath, sInvoiceNo, 2);
                GlobalModules.JumpToWindow(this, newPage);

                if (File.Exists(sFilePath))
                {
                    File.Delete(sFilePath);
                }

                if (File.Exists("i" + sInvoiceNo + ".xml"))
                {
                    File.Delete("i" + sInvoiceNo + ".xml");
                }
            }
        }

        /// <summary>
        /// Shows the ABC layout and saves the choice both in Options and in the zSetting table, so
        /// the next Loaded opens the same layout.
        /// </summary>
        private void btnABC_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboardQWER.Visibility = Visibility.Collapsed;
            this.grdKeyboard.Visibility = Visibility.Visible;
            this.grdKeyboard.Margin = new Thickness(14, 399, 0, 0);

            // Options is set before the database write, so the in-memory choice holds for this
            // session even if the update fails.
            Options.Keyboard = 0;

            this.updateKeyboardOption("0");
        }

        /// <summary>
        /// Shows the QWER layout and saves 1 the same way. Loaded reads 1 as the QWER layout.
        /// </summary>
        private void btnQWER_Click(object sender, RoutedEventArgs e)
        {
            this.grdKeyboard.Visibility = Visibility.Collapsed;
            this.grdKeyboardQWER.Visibility = Visibility.Visible;
            this.grdKeyboardQWER.Margin = new Thickness(14, 399, 0, 0);

            Options.Keyboard = 1;

            this.updateKeyboardOption("1");
        }

        /// <summary>
        /// Writes the layout choice to the zSetting row described as "Keyboard". If no such row
        /// exists, the update changes nothing and reports no error. Failures are shown but not
        /// logged.
        /// </summary>
        private void updateKeyboardOption(string parKeyboard)
        {
            try
            {
                SqlConnection cnn1 = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // ExecuteNonQuery, unlike Fill, needs an open connection, so Open is called here.
                cnn1.Open();

                SqlCommand cmd1 = cnn1.CreateCommand();

                cmd1.CommandText = "update zSetting set Value=@Value Where Description ='Keyboard'";
                cmd1.Parameters.Add("@Value", SqlDbType.VarChar, 50);
                cmd1.Parameters["@Value"].Value = parKeyboard;

                cmd1.ExecuteNonQuery();

                cnn1.Close();
            }
            catch (Exception Ex)
            {
                MessageBox.Show("EditCustomer - updateKeyboardOption : " + Ex.Message.ToString());
            }
        }

        private void txtDropSearch_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void txtDropSearch_GotFocus_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// PreviewTextInput runs before the new character reaches Text, so a length of 1 means the
        /// second character is being typed. The warming queries then start once per run, and IsBusy
        /// stops overlapping runs.
        /// </summary>
        private void txtDropSearch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (this.txtDropSearch.Text.Length == 1 && !this.worker.IsBusy)
            {
                this.worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Sets a one-second interval and starts the clock.
        /// </summary>
        private void startClock()
        {
            timer.Interval = TimeSpan.FromSeconds(1);
            // Removing the handler before adding it keeps exactly one tickevent subscription, even
            // when startClock runs again on a later Loaded.
            timer.Tick -= new EventHandler(tickevent);
            timer.Tick += new EventHandler(tickevent);
            timer.Start();
        }

        private void tickevent(object sender, EventArgs e)
        {
            // Shows month/day followed by the long time in the current culture's format, refreshed
            // each tick.
            lblTime.Content = DateTime.Now.ToString("MM/dd ") + DateTime.Now.ToLongTimeString();
        }

        /// <summary>
        /// Backing list for Reports. It is created once and only cleared and refilled, so a binding
        /// to it keeps seeing the same collection.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        /// <summary>
        /// Toggles the recent-customers grid. Opening it reloads today's history each time, and a
        /// second press hides it.
        /// </summary>
        private void btnRecentCustomers_Click(object sender, RoutedEventArgs e)
        {
            if (this.grdHistory.Visibility != Visibility.Visible)
            {
                this.grdHistory.Margin = new Thickness(486, 163, 16, 7);
                this.grdHistory.Visibility = Visibility.Visible;
                this.getSerachHistory();
            }
            else
            {
                this.hideSearch();
            }
        }

        /// <summary>
        /// Moves the history grid far outside the visible area as well as collapsing it.
        /// btnRecentCustomers_Click puts the margin back when showing it.
        /// </summary>
        private void hideSearch()
        {
            this.grdHistory.Margin = new Thickness(1071, -569, 163, 7);
            this.grdHistory.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Loads customers searched today, newest first, into reports. The error text logged here
        /// uses another method's name.
        /// </summary>
        private void getSerachHistory()
        {
            try
            {
                SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString);

                // The join keeps only history rows whose customer still exists. Ordering by
                // SearchHistory.ID descending lists the latest searches first.
                SqlCommand cmd = new SqlCommand("select Customer.*, SearchHistory.CustomerID as CustID, SearchHistory.DropOrPickup as DropOrPickup " + " from Customer inner join SearchHistory " + " on Customer.ID = SearchHistory.CustomerID " + " and SearchHistory.VisitDate between @FromDate and @ToDate order by SearchHistory.ID Desc", con) { CommandType = CommandType.Text };
                // The range runs from today's midnight to the next midnight. BETWEEN includes both
                // ends, so a visit stamped exactly at the next midnight is also listed.
                cmd.Parameters.Add("@FromDate", SqlDbType.DateTime).Value = DateTime.Today;
                cmd.Parameters.Add("@ToDate", SqlDbType.DateTime).Value = DateTime.Today.AddDays(1);
                SqlDataAdapter oda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();

                oda.Fill(ds);
                // Cleared before the count check, so a day with no history shows an empty grid
                // rather than the previous list.
                this.reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        ReportTemplate temp = new ReportTemplate();
                        temp.Column01 = Convert.ToString(ds.Tables[0].Rows[i]["CustID"]);
                        temp.Column02 = " " + Convert.ToString(ds.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(ds.Tables[0].Rows[i]["FirstName"]);
                        // Display form of the phone number. Parts "555", "123" and "4567" give
                        // "555-123-4567".
                        temp.Column03 = Convert.ToString(ds.Tables[0].Rows[i]["PhoneArea"]) + "-" + Convert.ToString(ds.Tables[0].Rows[i]["PhoneMid"]) + "-" + Convert.ToString(ds.Tables[0].Rows[i]["PhoneLast"]);
                        // Digits-only form of the same parts, "5551234567".
                        // grdHistory_SelectionChanged copies it into the search box, where ten
                        // digits lead do_EnterProcess to the phone lookup.
                        temp.Column09 = Convert.ToString(ds.Tables[0].Rows[i]["PhoneArea"]) + Convert.ToString(ds.Tables[0].Rows[i]["PhoneMid"]) + Convert.ToString(ds.Tables[0].Rows[i]["PhoneLast"]);
                        // 1 shows Drop and 2 shows Pickup. Any other value leaves Column04 as
                        // ReportTemplate's default. A null DropOrPickup makes Convert.ToInt16
                        // throw, which ends the load in the catch.
                        if (Convert.ToInt16(ds.Tables[0].Rows[i]["DropOrPickup"]) == 1)
                        {
                            temp.Column04 = "Drop";
                        }
                        else if (Convert.ToInt16(ds.Tables[0].Rows[i]["DropOrPickup"]) == 2)
                        {
                            temp.Column04 = "Pickup";
                        }

                        this.reports.Add(temp);
                    }
                }

                con.Close();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnLast10Customer_Click() : " + Ex.Message.ToString());
                MessageBox.Show(" DropMain - btnLast10Customer_Click() : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies the chosen customer's phone digits into the search box and hides the grid. The
        /// user still presses enter to search. The index into reports assumes the grid lists
        /// reports in its own order, unsorted.
        /// </summary>
        private void grdHistory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.grdHistory.SelectedIndex >= 0)
            {
                this.txtDropSearch.Text = this.reports[this.grdHistory.SelectedIndex].Column09;
                this.hideSearch();
            }
        }

        /// <summary>
        /// Opens the pickup page for the customer held in GlobalValue.G_CustomerID. A negative id
        /// means none is held, and the click does nothing.
        /// </summary>
        private void btnPickupSameCustomer_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalValue.G_CustomerID < 0)
            {
                return;
            }
            Pickup.PickupRoyalTwo newPage = new MainModule.Royal.Pickup.PickupRoyalTwo(GlobalValue.G_CustomerID);
            GlobalModules.JumpToWindow(this, newPage);
        }
    }
}
