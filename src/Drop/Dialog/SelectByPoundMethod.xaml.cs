using System.Windows;

namespace MainModule.Drop
{
    /// <summary>
    /// Asks how the by-pound weight is found: FindWay 1 when it is typed in, 2 when it is read
    /// from the scale.
    /// </summary>
    public partial class SelectByPoundMethod : Window
    {
        public int FindWay { get; set; } = 2;

        public SelectByPoundMethod()
        {
            InitializeComponent();
        }

        private void btnTyped_Click(object sender, RoutedEventArgs e)
        {
            FindWay = 1;
            DialogResult = true;
        }

        private void btnScale_Click(object sender, RoutedEventArgs e)
        {
            FindWay = 2;
            DialogResult = true;
        }
    }
}
