/*
 * Code-behind for a WPF window whose return button closes it, with its layout and button wiring
 * defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for DeliveryChangeStatus.xaml
    /// </summary>
    public partial class DeliveryChangeStatus : Window
    {
        public DeliveryChangeStatus()
        {
            // Builds the controls from the XAML and attaches the click handlers, so it must run
            // before any control is used.
            InitializeComponent();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnChangeStatus_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
