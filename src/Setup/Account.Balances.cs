/*
 * Works out account balances and last-payment figures for an individual customer or a group from
 * the AccountInvoice and Income tables, and handles the Account screen's scroll and return
 * buttons. The balance methods sum active invoice balances up to the day after the dpTo date, and
 * fall back to payment totals when no invoice sum is found. The payment helpers choose Kinds 3 or
 * 4 from the rbIndividual and rbGroup radio buttons and write their results into the shared
 * Page_LastPaidDate and Page_LastPayment fields. The scroll buttons share one cached
 * _scrollViewer, and btnReturn_Click picks the screen to go back to from the FromScreen code.
 */
using MainModule.Common;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace MainModule.Setup
{
    /// <summary>
    /// Interaction logic for Account.xaml
    /// </summary>
    public partial class Account : UserControl
    {
        /// <summary>
        /// Returns the sum of active invoice balances for the group as invariant text; on any
        /// failure it logs, shows the message and returns the initial "0.00".
        /// </summary>
        string getGroupBalance(int parCustomerID)
        {
            string wBalance = "0.00";
            decimal tempBalance = 0;

            try
            {
                SqlConnection conn = new SqlConnection(connectionString);
                    string strQuery = "";

                // A DateForChargeAccount of 0 filters invoices by CreateDate; any other value
                // filters them by DropDate instead.
                if (Options.DateForChargeAccount == 0)
                    strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and GroupID = @GroupID  and CreateDate < @ToDate";
                else
                    strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and GroupID = @GroupID  and DropDate < @ToDate";

                SqlCommand cmd = new SqlCommand(strQuery, conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@GroupID", parCustomerID);
                // The bound is the start of the day after the chosen date, so "<" keeps every
                // invoice from the chosen day itself: choosing 3/10 gives 3/11 00:00. An empty
                // dpTo throws here and ends in the catch.
                cmd.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                // An aggregate SUM without GROUP BY yields one row, and its value is NULL when no
                // invoice matches.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                        tempBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
                    else
                    {
                        // With no matching invoices the balance becomes the negated payment total,
                        // e.g. payments of 50.00 give "-50.00". The total uses the radio-button
                        // kind, not a group filter, and that call also resets Page_LastPaidDate
                        // and Page_LastPayment.
                        tempBalance = getCustomerPaymentTotal(parCustomerID) * (-1);
                    }
                }
                else
                {
                    tempBalance = getCustomerPaymentTotal(parCustomerID);
                }

                conn.Close();

                // Invariant culture keeps a period as the decimal separator on any machine
                // culture, e.g. 1234.5 becomes "1234.50".
                wBalance = tempBalance.ToString("0.00", CultureInfo.InvariantCulture);

            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - getCustomerBalance : " + Ex.Message.ToString());
                MessageBox.Show(" DropMain - getCustomerBalance : " + Ex.Message.ToString());
            }

            return wBalance;

        }

        /// <summary>
        /// Adds invoice balances dated from dpFrom through the day after dpTo to those dated before
        /// dpFrom. For example, 120.00 in range plus 30.00 earlier gives "150.00". It has no
        /// exception handling, so database errors and empty date pickers reach the caller.
        /// </summary>
        string getCustomerBalance_OLD(int parCustomerID)
        {
            decimal tempBalance = 0;

            SqlConnection conn = new SqlConnection(connectionString);
            string strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate Between @FromDate AND @ToDate";

            SqlCommand cmd = new SqlCommand(strQuery, conn) { CommandType = CommandType.Text };
            cmd.Parameters.AddWithValue("@CustomerID", parCustomerID);
            cmd.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);
            cmd.Parameters.AddWithValue("@ToDate", dpTo.SelectedDate.Value.AddDays(1));

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    tempBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
                else
                    tempBalance = 0;
            }
            else
            {
                tempBalance = getCustomerPaymentTotal(parCustomerID);
            }

            // Reuses the same connection for the earlier-invoice query, and its result is added
            // onto the in-range total.
            strQuery = "Select SUM(Balance) as AmountDue From AccountInvoice where Active = 'True' and CustomerID = @CustomerID  and CreateDate < @FromDate";

            cmd = new SqlCommand(strQuery, conn) { CommandType = CommandType.Text };
            cmd.Parameters.AddWithValue("@CustomerID", parCustomerID);
            cmd.Parameters.AddWithValue("@FromDate", dpFrom.SelectedDate.Value);

            da = new SqlDataAdapter(cmd);
            ds = new DataSet();
            da.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                if (ds.Tables[0].Rows[0]["AmountDue"] != DBNull.Value)
                    tempBalance = tempBalance + Convert.ToDecimal(ds.Tables[0].Rows[0]["AmountDue"]);
            }

            conn.Close();

            return tempBalance.ToString("0.00", CultureInfo.InvariantCulture);
        }

        void getCustomerLastPayment_Stored(int parCustomerID)
        {
            SqlConnection conn = null;
            try
            {
                // The fields are cleared first, so a failed lookup leaves an empty date and
                // "0.00".
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";
                conn = new SqlConnection(connectionString);
                conn.Open();
                SqlCommand objCmd = new SqlCommand("GetCustomerLastPayment", conn);
                objCmd.CommandType = CommandType.StoredProcedure;
                if (rbIndividual.IsChecked == true)
                {
                    objCmd.Parameters.Add(new SqlParameter("@Kinds", 3));
                }
                else if (rbGroup.IsChecked == true)
                {
                    objCmd.Parameters.Add(new SqlParameter("@Kinds", 4));
                }
                objCmd.Parameters.Add(new SqlParameter("@CustomerID", parCustomerID));

                SqlDataAdapter da = new SqlDataAdapter(objCmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first returned row is read, with the date formatted month/day/year
                    // in invariant culture.
                    Page_LastPaidDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    Page_LastPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    Page_LastPayment = "0.00";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - getCustomerLastPayment() " + ex.ToString());
            }
            finally
            {
                // The finally block disposes the connection whether the lookup succeeded or threw.
                if (conn != null)
                    conn.Dispose();
            }
        }

        /// <summary>
        /// Reads the newest payment row from Income, with Kinds 3 for individuals and 4 for groups.
        /// If neither radio button is checked the query text stays empty, the command fails, and
        /// the catch shows the error with the fields left cleared.
        /// </summary>
        void getCustomerLastPayment(int parCustomerID)
        {
            try
            {
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";
                SqlConnection conn = new SqlConnection(connectionString);
                string strSql = "";
                if (rbIndividual.IsChecked == true)
                {
                    // Sorting by PaidDate descending puts the latest payment in row 0, which is
                    // the only row read.
                    strSql = "Select * From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo order by PaidDate desc";
                }
                else if (rbGroup.IsChecked == true)
                {
                    strSql = "Select * From Income where PayType > 0 and Kinds = 4 and ExtraInfo = @ExtraInfo order by PaidDate Desc";
                }

                SqlCommand cmd = new SqlCommand(strSql, conn) { CommandType = CommandType.Text };
                // ExtraInfo is matched against the customer ID sent as a string.
                cmd.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    Page_LastPaidDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    Page_LastPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                }
                else
                {
                    Page_LastPayment = "0.00";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - getCustomerLastPayment() " + ex.ToString());
            }
        }

        /// <summary>
        /// Sums Amount over Income rows with a positive PayType for the selected kind, returning 0
        /// when nothing matches or when an error occurs. As a side effect it clears
        /// Page_LastPaidDate and Page_LastPayment, so calling it after a last-payment lookup wipes
        /// that lookup's result.
        /// </summary>
        decimal getCustomerPaymentTotal(int parCustomerID)
        {
            decimal tempBalance = 0;

            try
            {
                Page_LastPaidDate = "";
                Page_LastPayment = "0.00";
                SqlConnection conn = new SqlConnection(connectionString);
                string strSql = "";
                if (rbIndividual.IsChecked == true)
                {
                    strSql = "Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 3 and ExtraInfo = @ExtraInfo";
                }
                else if (rbGroup.IsChecked == true)
                {
                    strSql = "Select SUM(AMOUNT) as totalAmount From Income where PayType > 0 and Kinds = 4 and ExtraInfo = @ExtraInfo";
                }

                SqlCommand cmd = new SqlCommand(strSql, conn) { CommandType = CommandType.Text };
                cmd.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // A SUM over no rows comes back as DBNull, which is treated as a total of 0.
                    if (ds.Tables[0].Rows[0]["totalAmount"] != DBNull.Value)
                    {
                        tempBalance = Convert.ToDecimal(ds.Tables[0].Rows[0]["totalAmount"]);

                    }
                    else
                        tempBalance = 0;
                }
                else
                    tempBalance = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Account - getCustomerPaymentTotal() " + ex.ToString());
            }
            return tempBalance;
        }

        /// <summary>
        /// Returns "0.00" without querying the database.
        /// </summary>
        string getGroupAccountBalance(int parCustomerID)
        {
            string wBalance = "0.00";
            return wBalance;
        }

        /// <summary>
        /// Same lookup as getCustomerLastPayment, but always uses Kinds 4 whatever radio button is
        /// checked, and has no exception handling, so errors reach the caller.
        /// </summary>
        void getGroupAccountLastPayment(int parCustomerID)
        {
            Page_LastPaidDate = "";
            Page_LastPayment = "0.00";
            SqlConnection conn = new SqlConnection(connectionString);

            SqlCommand cmd = new SqlCommand("Select * From Income where PayType > 0 and Kinds = 4 and ExtraInfo = @ExtraInfo order by PaidDate Desc", conn) { CommandType = CommandType.Text };
            cmd.Parameters.AddWithValue("@ExtraInfo", parCustomerID.ToString());

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            DataSet ds = new DataSet();
            da.Fill(ds);

            if (ds.Tables[0].Rows.Count > 0)
            {
                Page_LastPaidDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["PaidDate"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                Page_LastPayment = Convert.ToDecimal(ds.Tables[0].Rows[0]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
            }
            else
                Page_LastPayment = "0.00";
        }

        /// <summary>
        /// Pages the customer grid up one screen.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid's inner ScrollViewer is looked up on the first click and cached for
                // both scroll buttons. If it is not found yet, the click does nothing and the
                // lookup is tried again on the next click.
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdAccountCustomer);
                }

                if (_scrollViewer == null)
                {
                    return;
                }

                _scrollViewer.PageUp();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnUp_Click : " + Ex.Message.ToString());
                MessageBox.Show(" DropMain - btnUp_Click : " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pages the customer grid down one screen, using the same cached ScrollViewer as
        /// btnUp_Click.
        /// </summary>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_scrollViewer == null)
                {
                    _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdAccountCustomer);
                }

                if (_scrollViewer == null)
                {
                    return;
                }
                _scrollViewer.PageDown();
            }
            catch (Exception Ex)
            {
                GlobalModules.writeMessageToFile(" DropMain - btnDown_Click : " + Ex.Message.ToString());
                MessageBox.Show(" DropMain - btnDown_Click : " + Ex.Message.ToString());
            }
        }

        private void grdInventory_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void txtSearchBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// Chooses the screen to return to from the FromScreen code.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (this.FromScreen == 1)
            {
                MainModule.Royal.MainR objWindow = new MainModule.Royal.MainR();
                GlobalModules.JumpToWindow(this, objWindow);
            }
            else if (this.FromScreen == 800)
            {
                if (SettingInfo.checkPassword)
                {
                    MainModule.Drop.Login objWindow = new MainModule.Drop.Login(23);
                    objWindow.FromScreen = 23;
                    GlobalModules.JumpToWindow(this, objWindow);
                }
                else
                {
                    GlobalModules.JumpToWindow<Royal.Pickup.PickupSearch>(this);
                }
            }
            else if (this.FromScreen > 900)
            {
                Royal.ManagerR objWindow = new Royal.ManagerR();
                objWindow.MenuSelection = this.FromScreen - 900;
                GlobalModules.JumpToWindow(this, objWindow);
            }
            else if (this.FromScreen == 100)
            {
                MainModule.Drop.DropMain objWindow = new Drop.DropMain(this.ReturnCustomerID, 1);
                GlobalModules.JumpToWindow(this, objWindow);
            }
            else
            {
                // Any other code, including 0, returns to SetupMain.
                GlobalModules.JumpToWindow<View.Setup.SetupMain>(this);
            }
        }
    }
}
