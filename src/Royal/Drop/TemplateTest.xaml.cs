/*
 * WPF user control that loads its XAML markup and shows a message box from one mouse-button
 * handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for TemplateTest.xaml
    /// </summary>
    public partial class TemplateTest : UserControl
    {
        public TemplateTest()
        {
            // Builds the visual tree declared in the XAML before anything else touches its
            // elements.
            InitializeComponent();
        }

        private void Ellipse_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void Ellipse_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            // Show is modal and blocks this handler until the box is closed.
            MessageBox.Show("HI");
        }
    }
}
