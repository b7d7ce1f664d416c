/*
 * Displays StrInformation as a message and closes when OK is pressed.
 */
using System.Windows;

namespace MainModule.Common
{
    /// <summary>
    /// Shows StrInformation with one OK button.
    /// </summary>
    public partial class WindowOK : Window
    {
        public string StrInformation { get; set; }

        public WindowOK()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The text is copied once, at load, so StrInformation must be set before the window is
            // shown.
            txtInformation.Text = StrInformation;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
