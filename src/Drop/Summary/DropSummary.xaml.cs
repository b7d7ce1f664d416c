using System.Windows;
using System.Windows.Controls;
using MainModule.Common;

namespace MainModule.Drop.Summary
{
    /// <summary>
    /// The day's summaries: drop-offs, pickups, racking and today's deliveries. Each of them
    /// returns here. Parent names the screen that opened this one ("MoreRoyal"); Return goes back
    /// there, or to the main screen when it is empty.
    /// </summary>
    public partial class DropSummary : UserControl
    {
        public new string Parent { get; set; } = "";

        public DropSummary()
        {
            InitializeComponent();
        }

        private void btnDropoff_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<SummaryDropoff>(this);
        }

        private void btnPickup_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<SummaryPickup>(this);
        }

        private void btnRacking_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<SummaryRacking>(this);
        }

        private void btnTodayDelivery_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<TodayDelivery>(this);
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (Parent == "MoreRoyal")
            {
                GlobalModules.JumpToWindow<MainModule.Royal.More.MoreRoyal>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<MainModule.View.MainScreen>(this);
            }
        }
    }
}
