/*
 * Serves as a marketing menu that shows the business name and sends each button click to another
 * screen. Most buttons hand a screen to Common.GlobalModules.JumpToWindow, either as a new
 * instance or as a type argument, while the send-message button opens a modal dialog instead.
 */
using System.Collections;
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Marketing
{
    /// <summary>
    /// Holds a grid of dots as a BitArray together with its Height and Width; nothing here checks
    /// that Dots holds Height times Width bits.
    /// </summary>
    public class BitmapData
    {
        public BitArray Dots { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }
    }

    public partial class MarketingMain : UserControl
    {
        public MarketingMain()
        {
            InitializeComponent();
            // The name is read once at construction, so later changes to BusinessInfo show only in
            // a new instance.
            lblBusinessName.Text = Common.BusinessInfo.BusinessName;
        }

        private void btnBirthday_Click(object sender, RoutedEventArgs e)
        {
            Birthday birthDay = new Birthday();
            Common.GlobalModules.JumpToWindow(this, birthDay);
        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {
            // The target screen is passed as a type argument rather than as a ready-built
            // instance.
            Common.GlobalModules.JumpToWindow<View.MainScreen>(this);
        }

        private void btnDrop_Click(object sender, RoutedEventArgs e)
        {
            Common.GlobalModules.JumpToWindow<Drop.DropMain>(this);
        }

        private void btnNewCustomer_Click(object sender, RoutedEventArgs e)
        {
            NewCustomer newW = new NewCustomer();
            Common.GlobalModules.JumpToWindow(this, newW);
        }

        private void btnPrintCoupon_Click(object sender, RoutedEventArgs e)
        {
            Coupon coupon = new Coupon();
            Common.GlobalModules.JumpToWindow(this, coupon);
        }

        private void btnSendMessage_Click(object sender, RoutedEventArgs e)
        {
            SendText sendMessage = new SendText();
            // ShowDialog blocks until the SendText window closes, and this control stays in place
            // rather than being swapped out.
            sendMessage.ShowDialog();
        }
    }
}
