/*
 * Shows the change due after a drop-off or pickup and lets the user choose a follow-up action. The
 * caller sets the public properties before showing the window. Window_Loaded writes DisplayChange
 * into the change text and, when DropOrPickup is 2, relabels button1 as "Receipt". Each button
 * that closes the window stores its choice (0, 1 or 2) in buttonChoice and sets this class's own
 * DialogResult, which hides the one inherited from Window. In pickup mode, button1 prints a
 * receipt to the invoice printer instead and leaves the window open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Interaction logic for ReturnDropoff.xaml
    /// </summary>
    public partial class ReturnDropoff : Window
    {
        /// <summary>
        /// Callers read this through ButtonChoice after the window closes: 1 comes from button, 2
        /// from button1 outside pickup mode, and 0 from button2.
        /// </summary>
        private int buttonChoice;
        public string DisplayChange { get; set; }
        public string strChargeBalance { get; set; }
        public int ButtonChoice
        {
            get
            {
                return buttonChoice;
            }
            set
            {
                buttonChoice = value;
            }
        }
        public string InvoiceNos { get; set; }
        public string CustomerName { get; set; }
        public string TotalAmount { get; set; }
        public string PayKind { get; set; }
        public int DropOrPickup { get; set; }
        public bool DialogResult { get; set; }
        public ReturnDropoff()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtChange.Text = "CHANGE : " + DisplayChange;

            // Any other value keeps button1's own label and its close-with-2 behaviour.
            if (DropOrPickup == 2)
                button1.Content = "Receipt";
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            buttonChoice = 1;
            this.DialogResult = true;
            this.Close();
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Pickup mode prints and returns without closing, so pressing the button again prints
            // another copy.
            if (DropOrPickup == 2)
            {
                string spaceReceipt = "     ";
                string space = "     ";
                string reprintData = "";
                // Builds the whole receipt as one string of ESC control codes and text, then sends
                // it in a single PrintString call at the end.
                reprintData = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
                reprintData = reprintData + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
                reprintData = reprintData + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + "\n" + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
                reprintData += "\n";
                reprintData = reprintData + RawPrinterHelper.escClear + RawPrinterHelper.escRight + string.Format("{0:d}", DateTime.Now) + " " + string.Format("{0:T}", DateTime.Now) + space + "\n\n";
                reprintData = reprintData + RawPrinterHelper.escLeft + spaceReceipt + "Name        : " + CustomerName + "\n";
                reprintData = reprintData + RawPrinterHelper.escLeft + spaceReceipt + "Invoice No  : " + InvoiceNos + "\n";
                string PayType = "";
                // An unlisted PayKind, including null, leaves PayType empty, so the amount prints
                // without a payment label.
                switch (PayKind)
                {
                    case "1": PayType = "( Cash )"; break;
                    case "2": PayType = "( Creditcard )"; break;
                    case "3": PayType = "( Check )"; break;
                    default: TotalAmount = TotalAmount ?? ""; break;
                }
                reprintData = reprintData + RawPrinterHelper.escLeft + spaceReceipt + "Paid Amount : " + TotalAmount + PayType + "\n\n";
                reprintData = reprintData + RawPrinterHelper.escCenter + "Thank you for your business.\n";
                reprintData += "\n\n\n\n";
                reprintData += RawPrinterHelper.escCutPaperAfterFeed;
                reprintData += "\n\n\n";
                RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, reprintData);
            }
            else
            {
                buttonChoice = 2;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Closes like the other buttons, with DialogResult also set to true, so only
            // ButtonChoice tells the caller which button was pressed.
            buttonChoice = 0;
            this.DialogResult = true;
            this.Close();
        }
    }
}
