using System.Windows;

namespace MainModule
{
    /// <summary>
    /// Holds the current screen: GlobalModules.JumpToWindow swaps the content of ccMain.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
