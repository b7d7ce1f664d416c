/*
 * Each exit choice sets DialogResult to true, and Cancel sets it to false, so the caller can tell
 * whether the program is ending.
 */
using System.Diagnostics;
using System.Windows;

namespace MainModule.Common
{
    /// <summary>
    /// Exit choices: close the program, shut down or restart the computer, or go back.
    /// </summary>
    public partial class dlgShutdownOption : Window
    {
        public dlgShutdownOption()
        {
            InitializeComponent();
        }

        private void btnExitProgram_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            Application.Current.Shutdown();
        }

        private void btnShutdown_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // This asks Windows to shut down with no delay, then ends this application.
            Process.Start("shutdown", "/s /t 0");
            Application.Current.Shutdown();
        }

        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            // This is the same as shutting down, except the "/r" switch restarts the computer.
            Process.Start("shutdown", "/r /t 0");
            Application.Current.Shutdown();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
