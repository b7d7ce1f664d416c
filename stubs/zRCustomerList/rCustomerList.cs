// Stand-in for the customer list row control: one clickable row showing a customer's name, phone and flags.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace zRCustomerList
{
    public class rCustomerList : UserControl
    {
        public delegate void CustomerListClickedHander(string strCustomerAutoID);

        public event CustomerListClickedHander CustomerListClicked;

        private readonly TextBlock lblName = new TextBlock { Width = 260, FontSize = 18 };
        private readonly TextBlock lblPhoneNo = new TextBlock { Width = 160, FontSize = 18 };
        private readonly TextBlock lblOptions = new TextBlock { Width = 60, FontSize = 18 };

        public rCustomerList()
        {
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            row.Children.Add(lblName);
            row.Children.Add(lblPhoneNo);
            row.Children.Add(lblOptions);
            Content = row;
            Background = System.Windows.Media.Brushes.Transparent;
            MouseLeftButtonUp += rCustomerList_MouseLeftButtonUp;
        }

        /// <summary>The customer's name as shown ("Last,First"); not the element's name.</summary>
        public new string Name { get; set; }
        public string PhoneNo { get; set; }
        public string CustomerAutoID { get; set; }
        public string Options { get; set; }

        /// <summary>Shows the values set above.</summary>
        public void setLabels()
        {
            lblName.Text = Name;
            lblPhoneNo.Text = PhoneNo;
            lblOptions.Text = Options;
        }

        /// <summary>Empties the row; an empty row answers no click.</summary>
        public void clearAllLabels()
        {
            Name = "";
            PhoneNo = "";
            CustomerAutoID = "";
            Options = "";
            setLabels();
        }

        private void rCustomerList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(CustomerAutoID))
            {
                CustomerListClicked?.Invoke(CustomerAutoID);
            }
        }
    }
}
