using System.Windows;

namespace MainModule.Common
{
    /// <summary>
    /// Asks MyQuestion. DialogResult is "Yes" or "No" after a button, null when closed otherwise.
    /// </summary>
    public partial class WindowYesNo : Window
    {
        public string MyQuestion { get; set; }
        public string DialogResult { get; set; }

        public WindowYesNo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtQuestion.Text = MyQuestion;
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = "Yes";
            this.Close();
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = "No";
            this.Close();
        }
    }
}
