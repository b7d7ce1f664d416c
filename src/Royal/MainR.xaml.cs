/*
 * Drives the main menu screen: on load it labels the menu tiles from numeric MenuOptions settings
 * through ConvertIntToString, applies a few business-name-specific captions and layout shifts, and
 * starts a one-second title clock. Each button handler may first ask for employee confirmation
 * through a CheckEmployee dialog. It then stores a caption in pressedOption and calls
 * jumpOptionMenu, which maps that caption to a navigation or action method. Most targets switch
 * the view with GlobalModules.JumpToWindow; when SettingInfo.checkPassword is true, several go
 * through a Drop Login screen first, carrying a screen code. Captions are the shared key, so a
 * caption produced by ConvertIntToString reaches a method only if jumpOptionMenu has a case for
 * the same text.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Data.SqlClient;

using MainModule.Common;
using MainModule.Model;
using MainModule.ViewModel;
using Microsoft.Practices.Prism.Commands;

using System.IO;

using System.Runtime.InteropServices;
using System.Printing;
using Spire.Pdf;
using MainModule.Drop;
using MainModule.Report;

namespace MainModule.Royal
{
	/// <summary>
	/// Interaction logic for MainR.xaml
	/// </summary>
	public partial class MainR: UserControl
	{
        /// <summary>
        /// Ticks the title clock. startClock starts it on every load, and the Unloaded handler
        /// stops it, so no ticks run while the control is out of the visual tree.
        /// </summary>
        DispatcherTimer timer = new DispatcherTimer();
        //--- 11.09.2016 show window flag ---//
        private const int SW_HIDE = 0;
        /// <summary>
        /// These are the Win32 ShowWindow command values. Of them, only SW_RESTORE is passed
        /// anywhere, by SaleItems_OLD to un-minimize another process's window.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;


        /// <summary>
        /// These user32 imports let SaleItems_OLD test whether the other process's main window is
        /// minimized, restore it, and bring it to the front.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        public MainR()
		{
			this.InitializeComponent();
			// Stopping the timer here pairs with startClock in UserControl_Loaded, so the clock
			// runs only while the control is loaded.
			Unloaded += (s, a) => timer.Stop();
		}
        //***** For title clock *****//
        void startClock()
        {
            timer.Interval = TimeSpan.FromSeconds(1);
            // The handler is removed before it is added, so repeated Loaded events leave exactly
            // one handler attached; removing a handler that is not attached does nothing.
            timer.Tick -= new EventHandler(tickevent);
            timer.Tick += new EventHandler(tickevent);
            timer.Start();
        }

        void tickevent(object sender, EventArgs e)
        {
            // Shows the month and day, then the current culture's long time string, refreshed once
            // per tick.
            lblTime.Content = DateTime.Now.ToString("MM/dd ") + DateTime.Now.ToLongTimeString();
        }

        /// <summary>
        /// Holds the caption of the option last chosen; jumpOptionMenu reads it to decide which
        /// screen or action to run.
        /// </summary>
        string pressedOption = "";
        private void btnLOp1_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            if (_Button.Name == "Logout")
                jumpOptionMenu();

            // Slots whose level setting is below 2 ask for confirmation first, except Backup and
            // Open Drawer on the left side. Open Drawer still gets its own level-3 prompt inside
            // OpenDrawer.
            if (MenuOptions.MenuML1 < 2 && _Button.Content.ToString() != "Backup" && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML1 };
                checkEmpWindow.ShowDialog();

                // DialogResult here is compared as the string "OK", so closing or cancelling the
                // dialog leaves pressedOption unchanged and nothing happens.
                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnLOp2_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnLOp1_Click, with MenuML2 as both the threshold value and the level
            // passed to the dialog.
            if (MenuOptions.MenuML2 < 2 && _Button.Content.ToString() != "Backup" && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML2 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnLOp3_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnLOp1_Click, keyed to MenuML3.
            if (MenuOptions.MenuML3 < 2 && _Button.Content.ToString() != "Backup" && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML3 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnLOp4_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnLOp1_Click, keyed to MenuML4.
            if (MenuOptions.MenuML4 < 2 && _Button.Content.ToString() != "Backup" && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML4 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnROp1_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // On the right-side buttons only Open Drawer skips the prompt, so a Backup caption
            // placed here is confirmed when MenuMR1 is below 2.
            if (MenuOptions.MenuMR1 < 2 && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMR1 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnROp2_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnROp1_Click, keyed to MenuMR2.
            if (MenuOptions.MenuMR2 < 2 && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMR2 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnROp3_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnROp1_Click, keyed to MenuMR3.
            if (MenuOptions.MenuMR3 < 2 && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMR3 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnROp4_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // Same flow as btnROp1_Click, keyed to MenuMR4.
            if (MenuOptions.MenuMR4 < 2 && _Button.Content.ToString() != "Open Drawer")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMR4 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            // When the default-employee option equals 1, the default employee is saved before the
            // shutdown choices are shown.
            if (Common.Options.UseDefaultEmp == 1)
            {
                Employee emp = new Employee();
                emp.saveDefaultEmployee();
            }

            dlgShutdownOption _dlgShutdownOption = new dlgShutdownOption();
            _dlgShutdownOption.ShowDialog();

        }

        #region ..::Click Functions::..
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the wash-and-fold flag on every load. btnDrop_Click opens the same DropSearch
            // screen without setting the flag, while WashAndFold sets it to true just before that
            // jump.
            Common.Options.boWashAndFold = false;
            rearrangeMenuButton();

            // The second center tile is hidden, so COP2_Click cannot be reached from this layout.
            COP2.Visibility = Visibility.Hidden;

            // A newline in the stored business name is replaced by a space so the title label
            // shows on one line.
            if (System.Linq.Enumerable.Contains(Common.BusinessInfo.BusinessName, '\n'))
            {
                lblBusinessName.Content = Common.BusinessInfo.BusinessName.Replace('\n',' ');
            }
            else
                lblBusinessName.Content = Common.BusinessInfo.BusinessName;
            startClock();

            if (ConvertIntToString(Common.MenuOptions.MenuC2) == "Management")
            {
                // Setting the icon height to 0 hides it and leaves the retitled text alone on the
                // tile.
                img26.Height = 0;
                txtWashFold.Text = "Management";
            }


            if (ConvertIntToString(Common.MenuOptions.MenuC2) == "Invoice History")
            {
                img26.Height = 0;
                txtWashFold.Text = "Invoice Details";
            }


            if (ConvertIntToString(Common.MenuOptions.MenuC1) == "Management")
            {
                img23.Height = 0;
                txtSaleItems.Text = "Management";
            }

            if (ConvertIntToString(Common.MenuOptions.MenuC1) == "Invoice History")
            {
                img23.Height = 0;
                txtSaleItems.Text = "Invoice Details";
            }

            // This runs after the setting-based checks, so for the matching business names it
            // overrides both tile texts whatever MenuC1 and MenuC2 hold.
            if (Common.BusinessInfo.BusinessName.ToUpper().Contains("BLUE HERON")
                    || Common.BusinessInfo.BusinessName.ToUpper().Contains("CASTLEGATE")
                )
            {
                img23.Height = 0;
                txtSaleItems.Text = "Management";
                img26.Height = 0;
                txtWashFold.Text = "Invoice Details";
            }
        }

        private void rearrangeMenuButton()
        {
            // COP1 is relabelled only when MenuC1 is not 0 ("Sale Items"), and COP3 only when
            // MenuC3 is not 1 ("Wash and Fold"). Otherwise these buttons keep the content they
            // were given in markup.
            if (Common.MenuOptions.MenuC1 != 0)
            {
                COP1.Content = ConvertIntToString(Common.MenuOptions.MenuC1);
            }

            if (Common.MenuOptions.MenuC3 != 1)
            {
                COP3.Content = ConvertIntToString(Common.MenuOptions.MenuC3);
            }

            btnLOp1.Content = ConvertIntToString(Common.MenuOptions.MenuL1);
            btnLOp2.Content = ConvertIntToString(Common.MenuOptions.MenuL2);
            btnLOp3.Content = ConvertIntToString(Common.MenuOptions.MenuL3);
            btnLOp4.Content = ConvertIntToString(Common.MenuOptions.MenuL4);

            btnROp1.Content = ConvertIntToString(Common.MenuOptions.MenuR1);
            btnROp2.Content = ConvertIntToString(Common.MenuOptions.MenuR2);
            btnROp3.Content = ConvertIntToString(Common.MenuOptions.MenuR3);
            btnROp4.Content = ConvertIntToString(Common.MenuOptions.MenuR4);

            // For one business name, only the left margins of COP1 and btnLOp2_2 are changed;
            // their top, right and bottom margins are kept.
            if (Common.BusinessInfo.BusinessName.ToUpper().Contains("ELM STREET PRESS"))
            {
                COP1.Margin = new Thickness(-440, COP1.Margin.Top, COP1.Margin.Right, COP1.Margin.Bottom);
                btnLOp2_2.Margin = new Thickness(207, btnLOp2_2.Margin.Top, btnLOp2_2.Margin.Right, btnLOp2_2.Margin.Bottom);
            }
        }

        /// <summary>
        /// Maps a stored menu index to the caption that jumpOptionMenu and the click handlers
        /// compare against. For example, 5 yields "Invoice\nDetails", which is why jumpOptionMenu
        /// accepts both the newline and the space spelling.
        /// </summary>
        private String ConvertIntToString(int parIndex)
        {
            String strResult = "";

            switch (parIndex)
            {
                case 0:
                    strResult = "Sale Items"; break;
                case 1:
                    strResult = "Wash and Fold"; break;
                case 2:
                    strResult = "Manager"; break;
                case 3:
                    strResult = "More.."; break;
                case 4:
                    strResult = "Timecard"; break;
                case 5:
                    strResult = "Invoice\nDetails"; break;
                case 6:
                    strResult = "Summary"; break;
                case 7:
                    strResult = "Report"; break;
                case 8:
                    strResult = "Account"; break;
                case 9:
                    strResult = "Delivery"; break;
                case 10:
                    strResult = "Backup"; break;
                case 11:
                    strResult = "Logout"; break;
                case 12:
                    strResult = "Open Drawer"; break;
                case 13:
                    strResult = "Racking"; break;
                case 14:
                    // The "-" caption has no case in jumpOptionMenu, so a button showing it does
                    // nothing when pressed.
                    strResult = "-"; break;
            }

            // Any index outside 0–14 produces an empty caption, which also matches no case in
            // jumpOptionMenu.
            return strResult;
        }


        private void btnDrop_Click(object sender, RoutedEventArgs e)
        {
            // With password checking on, the Drop Login screen comes first; its screen code is
            // passed both to the constructor and to FromScreen.
            if (Common.SettingInfo.checkPassword == true)
            {
                MainModule.Drop.Login newWindow = new MainModule.Drop.Login(21);
                newWindow.FromScreen = 21;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
                GlobalModules.JumpToWindow<Royal.Drop.DropSearch>(this);
        }
        private void btnPickup_Click(object sender, RoutedEventArgs e)
        {
            // Pickup is disabled outright when onlyWashNFold is 2 or 3.
            if (Common.Options.onlyWashNFold == 2 || Common.Options.onlyWashNFold == 3)
                return;

            if (Common.SettingInfo.checkPassword == true)
            {
                MainModule.Drop.Login newWindow = new MainModule.Drop.Login(23);
                newWindow.FromScreen = 23;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
                GlobalModules.JumpToWindow<Royal.Pickup.PickupSearch>(this);
        }

        private void jumpOptionMenu()
        {
            // Unknown captions fall through with no action. "Manager" and "Management" both lead
            // to the same screen.
            switch (pressedOption)
            {
                case "Manager":
                case "Management":
                    this.Manager();
                    break;
                case "More..":
                    More();
                    break;
                case "Sale Items":
                    SaleItems();
                    break;
                case "Wash and Fold":
                    WashAndFold();
                    break;
                case "Timecard":
                    TimeCard();
                    break;
                case "Backup":
                    Backup();
                    break;
                case "Report":
                    Report();
                    break;
                case "Invoice\nDetails":
                case "Invoice Details":
                    InvoiceDetails();
                    break;
                case "Summary":
                    SummaryDC();
                    break;
                case "Account":
                    Account();
                    break;
                case "Delivery":
                    Delivery();
                    break;
                case "Logout":
                    Logout();
                    break;
                case "Open Drawer":
                    OpenDrawer();
                    break;
                case "Racking":
                    Racking();
                    break;
            }
        }

        private void More()
        {
            GlobalModules.JumpToWindow<More.MoreRoyal>(this);
        }

        private void Manager()
        {
            ManagerR newWindow = new ManagerR();
            // Opens the manager screen at its first selection.
            newWindow.MenuSelection = 0;
            GlobalModules.JumpToWindow(this, newWindow);
        }

        private void SummaryWF()
        {
            SalesSummary2 newWindow = new SalesSummary2();
            newWindow.EmployeeID = -1;        //refresh emp id
            newWindow.EmployeeName = "";
            // FromScreen 1 is the value every jump from this menu passes to screens that take a
            // FromScreen.
            newWindow.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newWindow);
        }
        private void InvoiceDetails()
        {
            if (Common.SettingInfo.checkPassword == true)
            {
                MainModule.Drop.Login newWindow = new MainModule.Drop.Login(26);
                newWindow.FromScreen = 26;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
            {
                // Without password checking, invoice details go through customer search, opened
                // with FromScreen 99 rather than the usual 1.
                More.SearchCustomer newWindow = new Royal.More.SearchCustomer();
                newWindow.FromScreen = 99;
                GlobalModules.JumpToWindow(this, newWindow);
            }
        }

        private void SummaryDC()
        {
            // The zero-pay summary is chosen for any ZeroPayRate other than "" or "0". A null
            // value also takes this branch, because null differs from both strings.
            if (Common.Options.ZeroPayRate != "" && Common.Options.ZeroPayRate != "0")
            {
                SalesSummaryRoyalZeropay newWindow = new SalesSummaryRoyalZeropay();
                newWindow.FromScreen = 1;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
            {
                SalesSummaryRoyal newWindow = new SalesSummaryRoyal();
                newWindow.FromScreen = 1;
                GlobalModules.JumpToWindow(this, newWindow);
            }
        }

        private void Report()
        {
            MainModule.View.Report.ReportMain newWindow = new View.Report.ReportMain();
            newWindow.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newWindow);
        }

        private void Account()
        {
            MainModule.Setup.Account newWindow = new Setup.Account();
            newWindow.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newWindow);
        }

        private void Delivery()
        {
            MainModule.Drop.Summary.TodayDelivery newWindow = new MainModule.Drop.Summary.TodayDelivery();
            newWindow.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newWindow);
        }

        private void Backup()
        {
            try
            {
                //- Delete duplicated file if exists -//
                string backupFileName = SettingInfo.BackupDestination + "TalneNo.bak";

                // The path is built by plain concatenation, so BackupDestination must end with a
                // directory separator. The old file is removed first because SQL Server's BACKUP
                // appends to an existing media file unless INIT is given.
                if (File.Exists(backupFileName))
                    File.Delete(backupFileName);

                // The file path is sent as a parameter instead of being spliced into the SQL text.
                string backupcommand = "Backup database TalneNo to disk = @BackupFile";

                SqlConnection dbConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlCommand Cmd = new SqlCommand(backupcommand, dbConnection);
                Cmd.Parameters.AddWithValue("@BackupFile", backupFileName);

                // Cmd.Connection is the same dbConnection object, so opening it here opens the
                // connection used for the backup.
                Cmd.Connection.Open();
                Cmd.ExecuteNonQuery();

                dlgOK _dlgOK = new dlgOK();
                _dlgOK.StrInformation = "Backup Created Sucessfully";
                _dlgOK.ShowDialog();
                // The connection is closed only after the success dialog is dismissed. When an
                // exception is thrown, execution jumps to the catch block and skips this Close.
                dbConnection.Close();

            }
            catch (Exception ex)
            {
                // Any failure, from deleting the file through running the backup, is shown as the
                // full exception text.
                MessageBox.Show(ex.ToString());
            }
        }

        private void TimeCard()
        {
            MainModule.Common.GlobalModules.JumpToWindow<MainModule.View.TimeCardMain>(this);
        }

        private void Logout()
        {

            View.LoginMain newWindow = new View.LoginMain();
            GlobalModules.JumpToWindow(this, newWindow);

        }

        private void OpenDrawer()
        {
            // Opening the drawer always asks for level 3, whatever level the button slot is
            // configured with.
            CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = 3 };
            checkEmpWindow.ShowDialog();

            if (checkEmpWindow.DialogResult == "OK")
            {
                String strInvoiceReceiptPrinter = SettingInfo.InvoicePrinterName;

                string strCut;
                strCut = "";

                // The drawer command is sent as a raw string to the invoice printer, which the
                // drawer is expected to be connected to.
                strCut += RawPrinterHelper.escDrawer;

                RawPrinterHelper.SendStringToPrinter(strInvoiceReceiptPrinter, strCut);
            }
        }

        private void Racking()
        {
            MainModule.Royal.More.RackingR newWindow = new More.RackingR();
            newWindow.FromScreen = 1;
            GlobalModules.JumpToWindow(this, newWindow);
        }



        private void SaleItems_OLD()
        {
            // Path.Combine with one argument returns it unchanged, so the executable is looked for
            // in the current working directory.
            String _Path = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory());
            _Path = _Path + "\\" + "zSaleItems.exe";

            // If no process by that name is running, it is launched with the current employee ID
            // as its only argument.
            if (Process.GetProcessesByName("zSaleItems").Length == 0)
            {
                Process.Start(_Path, SettingInfo.EmployeeID.ToString());
            }
            else
            {
                //---SetForegroundWindow Freeze ---//
                Process[] _zSaleItem = Process.GetProcessesByName("zSaleItems");
                Process _zSaleManagement = Process.GetCurrentProcess();
                int zSaleIndex = 0;

                // When the first process found has this process's own Id, index 1 is used. This
                // assumes a second process with that name then exists.
                if (_zSaleItem[0].Id == _zSaleManagement.Id)
                    zSaleIndex = 1;
                else
                    zSaleIndex = 0;

                IntPtr hWnd = _zSaleItem[zSaleIndex].MainWindowHandle;

                // A minimized window is restored first, because SetForegroundWindow alone does not
                // un-minimize it.
                if (IsIconic(hWnd))
                {
                    ShowWindowAsync(hWnd, SW_RESTORE);

                }

                SetForegroundWindow(hWnd);
            }
        }


        private void SaleItems()
        {
            // Same password gate as the other screens, here with screen code 24.
            if (Common.SettingInfo.checkPassword == true)
            {
                MainModule.Drop.Login newWindow = new MainModule.Drop.Login(24);
                newWindow.FromScreen = 24;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
            {
                MainModule.Common.GlobalModules.JumpToWindow<Royal.SaleItemsFolder.SaleItemsMain>(this);
            }
        }

        private void WashAndFold()
        {
            if (Common.SettingInfo.checkPassword == true)
            {
                MainModule.Drop.Login newWindow = new MainModule.Drop.Login(22);
                newWindow.FromScreen = 22;
                GlobalModules.JumpToWindow(this, newWindow);
            }
            else
            {
                // The flag is set before jumping, so DropSearch opens in wash-and-fold mode.
                // UserControl_Loaded clears it again when this menu returns.
                Common.Options.boWashAndFold = true;
                GlobalModules.JumpToWindow<Royal.Drop.DropSearch>(this);
            }
        }

        private void COP1_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            // COP1 dispatches on its current caption, which rearrangeMenuButton may have changed.
            // "Logout" and "Racking" run without any prompt.
            if (_Button.Content.ToString() == "Logout")
            {
                pressedOption = "Logout";
                jumpOptionMenu();
            }
            else if (_Button.Content.ToString() == "Manager")
            {
                // The "Manager" caption is confirmed against MenuML1, the first left slot's level,
                // not against MenuMC1.
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML1 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = "Manager";
                    jumpOptionMenu();
                }
            }
            else if (_Button.Content.ToString() == "Racking")
            {
                pressedOption = "Racking";
                jumpOptionMenu();
            }
            else
            {
                // For the matching business names the prompt is always shown, and the option is
                // taken from txtSaleItems.Text, as set in UserControl_Loaded.
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("CASTLEGATE") ||
                    Common.BusinessInfo.BusinessName.ToUpper().Contains("ELM STREET PRESS"))
                {
                    CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMC1 };
                    checkEmpWindow.ShowDialog();

                    if (checkEmpWindow.DialogResult == "OK")
                    {
                        pressedOption = txtSaleItems.Text;
                        jumpOptionMenu();
                    }
                }
                else
                {
                    // Otherwise the prompt appears only when the signed-in employee's level number
                    // is greater than MenuMC1. The tile text then chooses between the manager
                    // screen and sale items.
                    if (SettingInfo.EmpLevel > MenuOptions.MenuMC1)
                    {
                        CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMC1 };
                        checkEmpWindow.ShowDialog();

                        if (checkEmpWindow.DialogResult == "OK")
                        {
                            if (txtSaleItems.Text == "Manager" || txtSaleItems.Text == "Management")
                                this.Manager();
                            else
                                SaleItems();
                        }
                    }
                    else
                    {
                        // A "Manager" or "Management" caption here opens the manager screen
                        // without a further prompt.
                        if (txtSaleItems.Text == "Manager" || txtSaleItems.Text == "Management")
                            this.Manager();
                        else
                            SaleItems();
                    }
                }
            }
        }

        private void COP2_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            if (_Button.Name == "Logout")
                jumpOptionMenu();

            // Prompts only when the employee's level number exceeds MenuMC2, then dispatches on
            // the button caption.
            if (SettingInfo.EmpLevel > MenuOptions.MenuMC2)
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMC2 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = _Button.Content.ToString();
                    jumpOptionMenu();
                }
            }
            else
            {
                pressedOption = _Button.Content.ToString();
                jumpOptionMenu();
            }
        }

        private void COP3_Click(object sender, RoutedEventArgs e)
        {
            Button _Button = sender as Button;

            if (_Button.Content.ToString() == "Logout")
            {
                pressedOption = "Logout";
                jumpOptionMenu();
            }
            else if (_Button.Content.ToString() == "Manager")
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML1 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    pressedOption = "Manager";
                    jumpOptionMenu();
                }
            }
            else if (_Button.Content.ToString() == "Racking")
            {
                pressedOption = "Racking";
                jumpOptionMenu();
            }
            else
            {
                if (Common.BusinessInfo.BusinessName.ToUpper().Contains("CASTLEGATE"))
                {
                    // For one business name, COP3 hands the click to btnROp1, so btnROp1_Click
                    // runs with its own caption and MenuMR1 rules.
                    btnROp1.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
                } 
                else
                {
                    // Same level test as COP1, using MenuMC3. txtWashFold.Text decides between
                    // invoice details and wash and fold.
                    if (SettingInfo.EmpLevel > MenuOptions.MenuMC3)
                    {
                        CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuMC3 };
                        checkEmpWindow.ShowDialog();

                        if (checkEmpWindow.DialogResult == "OK")
                        {
                            if (txtWashFold.Text == "Invoice Details")
                                InvoiceDetails();
                            else
                                WashAndFold();
                        }
                    }
                    else
                    {
                        if (txtWashFold.Text == "Invoice Details")
                            InvoiceDetails();
                        else
                            WashAndFold();
                    }
                }
            }
        }

        private void btnUtility_Click(object sender, RoutedEventArgs e)
        {
            MainModule.Utility.UtilityMain newWindow = new MainModule.Utility.UtilityMain();
            GlobalModules.JumpToWindow(this, newWindow);
        }

        private void btnLOp2_2_Click(object sender, RoutedEventArgs e)
        {
            // This second left button always leads to More, confirmed against MenuML2 when that
            // level is below 2.
            if (MenuOptions.MenuML2 < 2)
            {
                CheckEmployee checkEmpWindow = new CheckEmployee() { checkEmpLevel = MenuOptions.MenuML2 };
                checkEmpWindow.ShowDialog();

                if (checkEmpWindow.DialogResult == "OK")
                {
                    this.More();
                }
            }
            else
            {
                this.More();
            }
        }
        #endregion
    }
}
