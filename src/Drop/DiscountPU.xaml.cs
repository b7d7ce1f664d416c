/*
 * Runs a modal dialog that picks a discount or coupon for a pickup order and hands the result back
 * through its public properties. The caller sets SubTotal and PickupDiscount before showing it. On
 * load the dialog reads the active DiscountReserved rows from the database and labels eight preset
 * buttons with them. The user either types an amount or a percentage on the keypad and presses OK,
 * clicks a preset button, removes the discount, or cancels. OK, a completed preset click and
 * Remove close with DialogResult true and fill SelectedDiscountReserved; Cancel closes with false
 * and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    public partial class DiscountPU : Window
    {
        /// <summary>
        /// Every active DiscountReserved row of both kinds, in the order the database returned
        /// them; button captions and findPreset both read from it.
        /// </summary>
        List<DiscountReserved> discountReserveds = new List<DiscountReserved>();
        /// <summary>
        /// Preset buttons in order, so buttonList[0] is button1 and ButtonIndex n maps to
        /// buttonList[n - 1].
        /// </summary>
        List<Button> buttonList = new List<Button>();

        /// <summary>
        /// Order subtotal set by the caller: the base for percent discounts and the ceiling for
        /// dollar amounts typed or picked.
        /// </summary>
        public decimal SubTotal { get; set; }
        /// <summary>
        /// Shown in the rate box on load; after OK or a preset, it holds the discount in dollars.
        /// </summary>
        public decimal PickupDiscount { get; set; }
        public string PickupDC_Kind { get; set; }
        public DiscountReserved SelectedDiscountReserved { get; set; }

        public DiscountPU()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtRate.Text = PickupDiscount.ToString();
            rbDollar.IsChecked = true;
            SelectedDiscountReserved = new DiscountReserved();

            // resetButtonList must run before captions are assigned, because
            // assignDiscountToButtons indexes buttonList; discount captions are shown first,
            // whichever kind is checked.
            resetButtonList();
            getDiscountReservedFromDB();
            assignDiscountToButtons();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty rate is treated as zero so the conversions below do not fail.
                if (txtRate.Text == "")
                {
                    txtRate.Text = "0.00";
                }

                // If neither kind is checked, SelectedDiscountReserved keeps whatever name, number
                // and kind it already had.
                if (rbDiscount.IsChecked == true) //Discount
                {
                    PickupDC_Kind = "Discount";
                    SelectedDiscountReserved.DiscountName = "Discount";
                    SelectedDiscountReserved.DiscountNo = "";
                    SelectedDiscountReserved.Kinds =  (int)DiscountReserved.KINDS.DISCOUNT;
                }
                else if (rbCoupon.IsChecked == true) //Coupon
                {
                    PickupDC_Kind = "Coupon";
                    SelectedDiscountReserved.DiscountName = "Coupon";
                    SelectedDiscountReserved.DiscountNo = "";
                    SelectedDiscountReserved.Kinds = (int)DiscountReserved.KINDS.COUPON;
                }

                if (rbDollar.IsChecked == true) //Dollar
                {
                    PickupDiscount = Convert.ToDecimal(txtRate.Text);
                   
                    SelectedDiscountReserved.Basis = (int)DiscountReserved.BASIS.Dollar;
                    SelectedDiscountReserved.AppliedAmount = PickupDiscount;
                }
                else if (rbPercent.IsChecked == true) // Percent
                {
                    // Worked example: rate 5 on SubTotal 12.50 gives 0.625; PickupDiscount keeps
                    // 0.625 while AppliedAmount is rounded away from zero to 0.63.
                    PickupDiscount = Convert.ToDecimal(txtRate.Text) * 0.01m * SubTotal;
                 
                    SelectedDiscountReserved.Basis = (int)DiscountReserved.BASIS.Percent;
                    SelectedDiscountReserved.AppliedAmount = PickupDiscount;

                    SelectedDiscountReserved.AppliedAmount = Math.Round(SelectedDiscountReserved.AppliedAmount, 2, MidpointRounding.AwayFromZero);
                }
            }        
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // OK_Close runs even after an exception is shown, so the dialog still returns true
            // with whatever values were set before the failure.
            OK_Close();
        }

        private void resetButtonList()
        {
            buttonList.Add(button1);
            buttonList.Add(button2);
            buttonList.Add(button3);
            buttonList.Add(button4);
            buttonList.Add(button5);
            buttonList.Add(button6);
            buttonList.Add(button7);
            buttonList.Add(button8);
        }

        private void getDiscountReservedFromDB()
        {
            try
            {
                string mySelectQuery = "Select * From DiscountReserved where ( Active = 'True' ) order by Kinds, ButtonIndex;";

                SqlConnection myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlDataAdapter sda = new SqlDataAdapter(new SqlCommand(mySelectQuery, myConnection) { CommandType = System.Data.CommandType.Text });
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself when it starts closed; on an
                // exception the message is shown and rows already added stay in discountReserveds.
                sda.Fill(ds);

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    DiscountReserved discount = new DiscountReserved();

                    // Convert.ToInt32 and Convert.ToBoolean throw on a NULL column, which ends the
                    // load; Convert.ToString turns NULL into an empty string.
                    discount.ID = Convert.ToInt32(ds.Tables[0].Rows[i]["ID"]);                   
                    discount.DiscountName = Convert.ToString(ds.Tables[0].Rows[i]["DiscountName"]);
                    discount.DiscountNo = Convert.ToString(ds.Tables[0].Rows[i]["DiscountNo"]);
                    discount.ButtonIndex = Convert.ToInt32(ds.Tables[0].Rows[i]["ButtonIndex"]);
                    discount.Disable = Convert.ToBoolean(ds.Tables[0].Rows[i]["Disable"]);
                    discount.Basis = Convert.ToInt32(ds.Tables[0].Rows[i]["Basis"]);
                    discount.Kinds = Convert.ToInt32(ds.Tables[0].Rows[i]["Kinds"]);                 
                    discount.Active = Convert.ToBoolean(ds.Tables[0].Rows[i]["Active"]);
                    discount.ExtStr1 = Convert.ToString(ds.Tables[0].Rows[i]["ExtStr1"]);
                    discount.ExtStr1 = Convert.ToString(ds.Tables[0].Rows[i]["ExtStr1"]);
   
                    discountReserveds.Add(discount);
                }

                myConnection.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void assignDiscountToButtons()
        {
            try
            {
                // Only DISCOUNT rows, sorted by ButtonIndex; the sort is stable, so among rows
                // with the same index the last one in list order sets the caption, matching the
                // row findPreset returns.
                List<DiscountReserved> orderedDiscounts = discountReserveds.Where(discount => discount.Kinds == (int)DiscountReserved.KINDS.DISCOUNT).OrderBy(discount => discount.ButtonIndex).ToList();

                int index = 0;
                for (int i = 0; i < orderedDiscounts.Count; i++)
                {
                    index = orderedDiscounts[i].ButtonIndex;
                    // Indexes above 8 have no button and are skipped; an index of 0 or below
                    // throws when indexing buttonList, which the catch reports, and later presets
                    // stay unassigned. Captions are only overwritten, so a button with no preset
                    // of this kind keeps its earlier caption.
                    if (index <= 8)
                    {
                        buttonList[index - 1].Content = orderedDiscounts[i].DiscountName;
                    }                    
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void assignCouponToButtons()
        {
            try
            {
                List<DiscountReserved> orderedDiscounts = discountReserveds.Where(discount => discount.Kinds == (int)DiscountReserved.KINDS.COUPON).OrderBy(discount => discount.ButtonIndex).ToList();

                int index = 0;
                for (int i = 0; i < orderedDiscounts.Count; i++)
                {
                    index = orderedDiscounts[i].ButtonIndex;
                    if (index <= 8)
                    {
                        buttonList[index - 1].Content = orderedDiscounts[i].DiscountName;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Null tells the caller nothing was chosen; setting DialogResult on a window shown
            // with ShowDialog also closes it.
            SelectedDiscountReserved = null;
            this.DialogResult = false;
            this.Close();
        }


        private void txtCheckNo_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OK_Close()
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog;
            // otherwise WPF throws InvalidOperationException.
            this.DialogResult = true;
            this.Close();
        }

        private void rbDiscount_Click(object sender, RoutedEventArgs e)
        {
            assignDiscountToButtons();
        }

        private void rbCoupon_Click(object sender, RoutedEventArgs e)
        {
            assignCouponToButtons();
        }

        private void Button_Clicked(object sender, RoutedEventArgs e)
        {
            // The characters after the first six of the control name are the button number, so
            // button3 gives 3, the same number as ButtonIndex.
            int index = Convert.ToInt16(((Button)sender).Name.ToString().Substring(6));

            if (rbDiscount.IsChecked == true)
            {            
                // The discount row whose ButtonIndex matches the button number is used, the same
                // row whose name is shown as the button caption.
                DiscountReserved preset = findPreset((int)DiscountReserved.KINDS.DISCOUNT, index);
                // A button with no preset of the checked kind does nothing and leaves the dialog
                // open.
                if (preset == null)
                {
                    return;
                }
                SelectedDiscountReserved.ID = preset.ID;
                SelectedDiscountReserved.DiscountName = preset.DiscountName;
                SelectedDiscountReserved.DiscountNo = preset.DiscountNo;
                SelectedDiscountReserved.Basis = preset.Basis;
                SelectedDiscountReserved.Kinds = preset.Kinds;

                PickupDC_Kind = "Discount";
            }
            else if (rbCoupon.IsChecked == true)
            {
                // The coupon row whose ButtonIndex matches the button number is used, the same
                // row whose name is shown as the button caption.
                DiscountReserved preset = findPreset((int)DiscountReserved.KINDS.COUPON, index);
                if (preset == null)
                {
                    return;
                }
                SelectedDiscountReserved.ID = preset.ID;
                SelectedDiscountReserved.DiscountName = preset.DiscountName;
                SelectedDiscountReserved.DiscountNo = preset.DiscountNo;
                SelectedDiscountReserved.Basis = preset.Basis;
                SelectedDiscountReserved.Kinds = preset.Kinds;

                PickupDC_Kind = "Coupon";
            }

            // DiscountNo holds the preset value as text, either a dollar amount or a percentage
            // depending on Basis; text that is not a number throws here.
            decimal amount = Convert.ToDecimal(SelectedDiscountReserved.DiscountNo);

            if (SelectedDiscountReserved.Basis == (int)DiscountReserved.BASIS.Percent)
            {
                // Worked example: DiscountNo 15 on SubTotal 80 gives AppliedAmount 12.00, and the
                // rate box shows 15.
                SelectedDiscountReserved.AppliedAmount = SubTotal * amount * 0.01m;

                SelectedDiscountReserved.AppliedAmount = Math.Round(SelectedDiscountReserved.AppliedAmount, 2, MidpointRounding.AwayFromZero);

                txtRate.Text = amount.ToString();
            }
            else if (SelectedDiscountReserved.Basis == (int)DiscountReserved.BASIS.Dollar)
            {
                SelectedDiscountReserved.AppliedAmount = amount;

                // A dollar preset larger than SubTotal leaves the dialog open, although
                // SelectedDiscountReserved already holds the preset and its AppliedAmount.
                if ((SubTotal - amount) < 0)
                {
                    return;
                }

                txtRate.Text = amount.ToString();
            }

            // For a percent preset, PickupDiscount receives the dollar amount from SubTotal, as
            // on the OK path. AppliedAmount holds the dollar figure rounded to cents.
            PickupDiscount = SelectedDiscountReserved.Basis == (int)DiscountReserved.BASIS.Percent ? SubTotal * amount * 0.01m : amount;
            // A Basis that is neither percent nor dollar skips both branches and closes with
            // PickupDiscount set to the plain amount.
            OK_Close();
        }

        private DiscountReserved findPreset(int kinds, int buttonIndex)
        {
            // LastOrDefault returns null when nothing matches; when several rows share the kind
            // and button, it returns the last in list order, which is the row whose name ended up
            // on the button.
            return discountReserveds.LastOrDefault(discount => discount.Kinds == kinds && discount.ButtonIndex == buttonIndex);
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Remove closes with these fixed values and a zero AppliedAmount; PickupDiscount and
            // PickupDC_Kind are left unchanged.
            SelectedDiscountReserved.ID = -999;
            SelectedDiscountReserved.DiscountName = "Remove";
            SelectedDiscountReserved.DiscountNo = "0";
            SelectedDiscountReserved.Basis = -1;
            SelectedDiscountReserved.Kinds = -1;
            SelectedDiscountReserved.AppliedAmount = 0;

            txtRate.Text = "0";
            OK_Close();
        }

        private void Kind_Click(object sender, RoutedEventArgs e)
        {
            // Switching between dollar and percent restarts entry at 0, and the 00 key is
            // available only for dollar entry.
            txtRate.Text = "0";

            if (rbDollar.IsChecked == true)
            {
                btn00.IsEnabled = true;
            }
            else
            {
                btn00.IsEnabled = false;
            }

            txtRate.Focus();
        }

        private void number_Clicked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button numberButton = sender as System.Windows.Controls.Button;

            try
            {
                string number = numberButton.Content.ToString();

                if (rbDollar.IsChecked == true)
                {
                    if (number != "00")
                    {
                        // Dollar entry shifts digits in from the right like a cash register: from
                        // 0.05, pressing 3 scales the value to 0.50, drops its last digit and
                        // appends 3, giving 0.53.
                        decimal temp = Convert.ToDecimal(txtRate.Text.ToString().Replace("$", "")) * 10;
                        string str = String.Format("{0:0.00}", temp);
                        str = str.Remove((str.Length - 1), 1).Insert(str.Length - 1, number);

                        // Amounts above SubTotal are ignored and the text is left as it was.
                        if (SubTotal - Convert.ToDecimal(str) < 0)
                        {
                            return;
                        }

                        txtRate.Text = str;
                    }
                    else
                    {
                        // 00 shifts two places, so 1.23 becomes 123.00.
                        decimal temp = Convert.ToDecimal(txtRate.Text.ToString().Replace("$", "")) * 100;
                        string str = String.Format("{0:0.00}", temp);
                        str = str.Remove((str.Length - 2), 2).Insert(str.Length - 2, number);

                        if (SubTotal - Convert.ToDecimal(str) < 0)
                        {
                            return;
                        }

                        txtRate.Text = str;
                    }
                }
                else
                {
                    // Percent entry appends the digit as a whole number and ignores any result
                    // above 100; a lone 0 is replaced, so 0 then 5 gives 5, and 10 then 0 gives
                    // 100.
                    if (Convert.ToDecimal(txtRate.Text + number) > 100)
                    {                       
                        return;
                    }
                    else
                    {
                        if (txtRate.Text == "0")
                        {
                            txtRate.Text = number;
                        }
                        else
                        {
                            txtRate.Text = txtRate.Text + number;
                        }
                    }
                }               
            }
            catch (Exception ex)
            {
                // Any conversion error is shown in full and the rate text is left unchanged.
                MessageBox.Show(ex.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing sets 0 rather than an empty string, so the keypad conversions still parse.
            txtRate.Text = "0";
        }
    }
}
