/*
 * A WPF user control whose layout comes from its XAML partial class, loaded when the control is
 * constructed. Its click handlers use the routed-event signature, which lets markup attach them by
 * name.
 */
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for SamplesScreen.xaml
    /// </summary>
    public partial class SamplesScreen : UserControl
    {
        public SamplesScreen()
        {
            // InitializeComponent loads the markup and sets the fields for named elements. It must
            // run before any of those elements are touched; without it the control would show no
            // layout.
            InitializeComponent();
        }

        private void btnTodaySummary_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnRacking_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSearchRack_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnMain_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PasswordButton_Copy6_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PasswordButton_Copy5_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PasswordButton_Copy3_Click(object sender, RoutedEventArgs e)
        {

        }

        private void PasswordButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnBirthSMS_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnReadySMS_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnInvoiceHistory_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
