// Stand-in for the customer list row control of the drop-off search: one clickable row showing a customer's name, address, phone and flags.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace zBrCustomerList
{
    public class CustomerList : UserControl
    {
        public delegate void CustomerListClickedHander(string strCustomerAutoID);

        public event CustomerListClickedHander CustomerListClicked;

        private readonly TextBlock lblName = new TextBlock { Width = 220, FontSize = 18 };
        private readonly TextBlock lblAddress = new TextBlock { Width = 260, FontSize = 18 };
        private readonly TextBlock lblPhoneNo = new TextBlock { Width = 160, FontSize = 18 };
        private readonly TextBlock lblOptions = new TextBlock { Width = 60, FontSize = 18 };

        public CustomerList()
        {
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            row.Children.Add(lblName);
            row.Children.Add(lblAddress);
            row.Children.Add(lblPhoneNo);
            row.Children.Add(lblOptions);
            Content = row;
            Background = System.Windows.Media.Brushes.Transparent;
            MouseLeftButtonUp += CustomerList_MouseLeftButtonUp;
        }

        /// <summary>The customer's name as shown ("Last,First"); not the element's name.</summary>
        public new string Name { get; set; }
        public string Address { get; set; }
        public string PhoneNo { get; set; }
        public string CustomerAutoID { get; set; }
        public string Options { get; set; }

        /// <summary>Shows the values set above.</summary>
        public void setLabels()
        {
            lblName.Text = Name;
            lblAddress.Text = Address;
            lblPhoneNo.Text = PhoneNo;
            lblOptions.Text = Options;
        }

        /// <summary>Empties the row; an empty row answers no click.</summary>
        public void clearAllLabels()
        {
            Name = "";
            Address = "";
            PhoneNo = "";
            CustomerAutoID = "";
            Options = "";
            setLabels();
        }

        private void CustomerList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(CustomerAutoID))
            {
                CustomerListClicked?.Invoke(CustomerAutoID);
            }
        }
    }
}
