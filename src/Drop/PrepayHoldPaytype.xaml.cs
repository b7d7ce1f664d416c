/*
 * A modal window where the user picks a payment type by button, returning it through PayType with
 * a true DialogResult, or false on cancel.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for PrepayHoldPaytype.xaml
    /// </summary>
    public partial class PrepayHoldPaytype : Window
    {
        public int PayType { get; set; }
        public PrepayHoldPaytype()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Paytype_Clicked(object sender, RoutedEventArgs e)
        {
            // Maps the button captions Cash, Creditcard and Check to 1, 2 and 3; any other caption
            // leaves PayType unchanged but still returns true.
            switch ((sender as Button).Content.ToString())
            {
                case "Cash":
                    PayType = 1;
                    break;
                case "Creditcard":
                    PayType = 2;
                    break;
                case "Check":
                    PayType = 3;
                    break;
            }

            DialogResult = true;
            Close();
        }
    }
}
