/*
 * Builds the key rows when the window loads, using Options to add letters and BPassword to choose
 * between a plain box and a masked box. Every key, Space, Back and Clear handler edits whichever
 * box is visible through the Typed property. Enter copies the result into inputText and sets
 * ReturnValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace MainModule.View
{
    /// <summary>
    /// On-screen keyboard. The caller sets inputText (and inputTitle); Enter puts what was typed
    /// into inputText and sets ReturnValue, Cancel leaves inputText as it was given.
    /// Options 1 shows the letter keys under the number keys; any other value only the numbers.
    /// BPassword masks what is typed.
    /// </summary>
    public partial class PopupKeyboardWindow : Window
    {
        public string inputText { get; set; }
        public string inputTitle { get; set; }
        public bool BPassword { get; set; }
        public int Options { get; set; }
        public bool ReturnValue { get; set; }

        public PopupKeyboardWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtTitle.Text = inputTitle ?? "";
            // Reset on every load, so closing the window any way other than Enter leaves
            // ReturnValue false.
            ReturnValue = false;

            // The digit row always comes first. Letter rows are added below it only for Options 1.
            addKeyRow("1234567890");
            if (Options == 1)
            {
                addKeyRow("QWERTYUIOP");
                addKeyRow("ASDFGHJKL");
                addKeyRow("ZXCVBNM-.@");
            }

            // The password box replaces the text box, and Typed reads and writes the box that is
            // shown.
            if (BPassword)
            {
                txtInput.Visibility = Visibility.Collapsed;
                pwdInput.Visibility = Visibility.Visible;
                pwdInput.Password = inputText ?? "";
                pwdInput.Focus();
            }
            else
            {
                txtInput.Text = inputText ?? "";
                txtInput.Focus();
                txtInput.CaretIndex = txtInput.Text.Length;
            }
        }

        private void addKeyRow(string keys)
        {
            StackPanel row = new StackPanel();
            row.Orientation = Orientation.Horizontal;
            row.HorizontalAlignment = HorizontalAlignment.Center;
            foreach (char key in keys)
            {
                Button button = new Button();
                button.Content = key.ToString();
                button.Width = 70;
                button.Height = 56;
                button.Margin = new Thickness(3);
                button.FontSize = 20;
                // The KeyButton style must exist in the window's or application's resources,
                // because FindResource throws when it is missing.
                button.Style = (Style)FindResource("KeyButton");
                button.Click += Key_Click;
                row.Children.Add(button);
            }
            panelKeys.Children.Add(row);
        }

        /// <summary>
        /// This is the single access point for the visible input, so the handlers below never
        /// branch on BPassword.
        /// </summary>
        private string Typed
        {
            get { return BPassword ? pwdInput.Password : txtInput.Text; }
            set
            {
                if (BPassword)
                    pwdInput.Password = value;
                else
                {
                    txtInput.Text = value;
                    // Keeps the caret after the last character after each programmatic change.
                    txtInput.CaretIndex = value.Length;
                }
            }
        }

        private void Key_Click(object sender, RoutedEventArgs e)
        {
            // Each key appends its caption at the end of the text, not at the caret.
            Typed = Typed + ((Button)sender).Content.ToString();
        }

        private void btnSpace_Click(object sender, RoutedEventArgs e)
        {
            Typed = Typed + " ";
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // Back on empty input is ignored.
            if (Typed.Length > 0)
                Typed = Typed.Substring(0, Typed.Length - 1);
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            Typed = "";
        }

        private void btnEnter_Click(object sender, RoutedEventArgs e)
        {
            // Only this path copies the typed text into inputText.
            inputText = Typed;
            ReturnValue = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ReturnValue = false;
            this.Close();
        }
    }
}
