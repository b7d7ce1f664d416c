using System.Windows;

namespace MainModule
{
    /// <summary>
    /// The program: its one window, MainWindow, shows the login screen.
    /// </summary>
    public partial class App : Application
    {
    }
}
