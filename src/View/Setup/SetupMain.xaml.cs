/*
 * Serves as the setup hub. The constructor shows the business name and hides the printing button.
 * Each button handler either passes this control and a new screen to GlobalModules.JumpToWindow,
 * or opens a modal dialog with ShowDialog. Handlers that head toward the operating screens first
 * reload connection, setting, discount and local setting values. Options.Version picks which main
 * screen opens, and Options.onlyWashNFold sends the drop button down the main-screen path instead.
 */
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Setup;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using System.Linq;
using MainModule.View.Report;
using System;

namespace MainModule.View.Setup
{
    public partial class SetupMain : UserControl
    {
        public SetupMain()
        {
            InitializeComponent();
            // Both branches assign the same text. A name containing a line break also gets its top
            // margin set to zero, with the left, right and bottom margins kept as they were.
            if (!BusinessInfo.BusinessName.Contains('\n'))
            {
                lblBusinessName.Text = BusinessInfo.BusinessName;
            }
            else
            {
                lblBusinessName.Margin = new Thickness(lblBusinessName.Margin.Left,0, lblBusinessName.Margin.Right,lblBusinessName.Margin.Bottom);
                lblBusinessName.Text = BusinessInfo.BusinessName;
            }

            var version = Options.Version;

            // The printing button is hidden at construction, so btnPrinting_Click cannot be
            // reached from the UI while it stays hidden.
            btnPrinting.Visibility = Visibility.Hidden;

        }

        private void btnEmployee_Click(object sender, RoutedEventArgs e)
        {
            var s = new MainModule.Setup.EmployeeSetup();

            // Full screens go through JumpToWindow with this control as the origin, while the
            // option dialogs below use ShowDialog, which blocks until the dialog closes.
            GlobalModules.JumpToWindow(this, s);
        }

 

        private void btnItemPrice_Click(object sender, RoutedEventArgs e)
        {
            var s = new MainModule.Setup.ItemPriceSetup();

            GlobalModules.JumpToWindow(this, s);
        }

        private void btnDrop_Click(object sender, RoutedEventArgs e)
        {
            // When Options.onlyWashNFold is positive, the click is re-raised on btnMain, so the
            // reload and main-screen selection run instead. The return stops the drop screen from
            // also being created.
            if (Options.onlyWashNFold > 0)
            {
                btnMain.RaiseEvent(new RoutedEventArgs( System.Windows.Controls.Primitives.ButtonBase.ClickEvent));

                return;
            }
            getSettinValuesAgain();
            var dd = new Drop.DropMain();
            GlobalModules.JumpToWindow(this, dd);
        }

        /// <summary>
        /// Reloads, in this order, connection info, setting values, discount info and local setting
        /// values. It runs before navigating away so the next screen reads values edited in this
        /// screen's dialogs.
        /// </summary>
        private void getSettinValuesAgain()
        {
            GlobalModules.getDBConntionInfo();
            GlobalModules.getSettingValues();
            GlobalModules.getDiscountInfo();
            GlobalModules.getLocalSettingValues();
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            getSettinValuesAgain();
            // Version is read after the reload. A value of 0 opens MainScreen and 1 opens
            // Royal.MainR; any other value opens nothing, so this control stays shown.
            if (Options.Version == 0)
            {
                var m = new MainScreen();
                GlobalModules.JumpToWindow(this, m);
            }
            else if (Options.Version == 1)
            {
                Royal.MainR m = new Royal.MainR();
                GlobalModules.JumpToWindow(this, m);
            }

            
        }

 

        private void btnHardWare_Click(object sender, RoutedEventArgs e)
        {
            var sg = new SetupGeneral();
            sg.ShowDialog();
        }

        private void btnPrinting_Click(object sender, RoutedEventArgs e)
        {
            var changeSetting = new dlgChangeSettingsPrinter();
            changeSetting.ShowDialog();
        }

        private void btnStoreSetting_Click(object sender, RoutedEventArgs e)
        {
            var setting = new dlgChangeStoreInfo();
            setting.ShowDialog();
        }

        private void btnOthers_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnBasicUpcharge_Click(object sender, RoutedEventArgs e)
        {
            // Any exception thrown while constructing or showing the dialog is displayed with its
            // full text instead of propagating out of the click handler.
            try
            {
                var m = new dlgBasicUpcharge();
                m.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnDiscount_Click(object sender, RoutedEventArgs e)
        {
            var dig = new dlgDiscount();
            dig.ShowDialog();
        }

        private void btnAccount_Click(object sender, RoutedEventArgs e)
        {
            var a = new MainModule.Setup.Account();
            GlobalModules.JumpToWindow(this, a);
        }

        private void btnDelivery_Click(object sender, RoutedEventArgs e)
        {
            var d = new dlgDelivery();
            d.ShowDialog();
        }

        private void btnReport1_Click(object sender, RoutedEventArgs e)
        {
            var r = new ReportMain();
            GlobalModules.JumpToWindow(this, r);
        }

        private void btnStationOptions_Click(object sender, RoutedEventArgs e)
        {
            var sg = new SetupStation();
            sg.ShowDialog();
        }

        private void btnWashFold_Click(object sender, RoutedEventArgs e)
        {
            dlgWashNFold Washfold = new dlgWashNFold();
            Washfold.ShowDialog();
        }

        private void btnMenuArrange_Click(object sender, RoutedEventArgs e)
        {
            var mg = new dlgMenuArrange();
            mg.ShowDialog();
        }

        private void btnDrop_Copy8_Click(object sender, RoutedEventArgs e)
        {
            var dg = new dlgInvoiceDetails();
            dg.ShowDialog();
        }

        private void btnTax_Click(object sender, RoutedEventArgs e)
        {
            // dlgTaxSetup is a Windows Forms form placed manually 100 pixels right of the WPF main
            // window's left edge and level with its top. The double coordinates are truncated to
            // int.
            var taxSetup = new dlgTaxSetup()
            {
                StartPosition = System.Windows.Forms.FormStartPosition.Manual,
                Left = (int)Application.Current.MainWindow.Left + 100,
                Top = (int)Application.Current.MainWindow.Top
            };
             taxSetup.ShowDialog();
        }

        private void btnMemo_Click(object sender, RoutedEventArgs e)
        {
            // Failures are handled the same way as for the basic upcharge dialog, with the
            // exception's full text shown in a message box.
            try
            {
                var m = new dlgMemo();
                m.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnPrintBarcode_Click(object sender, RoutedEventArgs e)
        {
            var pb = new dlgPrintBarcode();
            pb.ShowDialog();

        }

        private void btnScale_Click(object sender, RoutedEventArgs e)
        {

            var st = new ScaleSetup();
            st.ShowDialog();   
        }
    }
}
