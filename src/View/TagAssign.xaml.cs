/*
 * Lists the active tag-to-invoice links stored in the TagAssign table and lets the user add, edit,
 * retire and search them. The two date pickers set dtFrom and dtTo, and each change reloads the
 * shared reports collection that the grid shows. Selecting a grid row copies its values into the
 * entry boxes and stores its ID in selectedID, which update and delete then act on. Rows are never
 * removed: delete sets Active to false, and update retires the row and inserts a new one. Each
 * database method opens its own SqlConnection from connectionString, and insert, update and delete
 * end by reloading the date range.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MainModule.Common;
using MainModule.Drop;
using MainModule.Model;
using MainModule.Royal.More;

namespace MainModule.View
{
    public partial class TagAssign : UserControl
    {
        /// <summary>
        /// Bounds of the listed range, written only by the two date picker handlers and read by
        /// getTagAssignDataFromDB.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        /// <summary>
        /// Found on first use inside the grid's visual tree and then cached; it stays null while
        /// the grid has no ScrollViewer yet, so each user retries the lookup.
        /// </summary>
        private ScrollViewer _scrollViewer;

        /// <summary>
        /// Chooses where the return button goes: 0 goes to DropMain and 1 goes to MoreRoyal. Any
        /// other value leaves the return button with no effect.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// The grid's rows. The data methods clear and refill this one instance rather than
        /// replacing it, so a binding to it sees each reload.
        /// </summary>
        public ObservableCollection<ReportTemplate> Reports
        {
            get { return reports; }
            set { reports = value; }
        }

        private int Page_GroupButtonID = -1;
        private string connectionString = "";
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        /// <summary>
        /// ID of the last row picked in the grid, kept as text and passed to the retire command; it
        /// stays "-1" until a row is selected.
        /// </summary>
        private string selectedID = "-1";

        public TagAssign()
        {
            InitializeComponent();
            setDBConnetionInfoString();
        }

        public TagAssign(int parGroupButtonID)
        {
            Page_GroupButtonID = parGroupButtonID;
            InitializeComponent();
            setDBConnetionInfoString();
        }

        private void setDBConnetionInfoString()
        {
            // Built once per instance from DBConnectionInfo against the TalneNo catalog, with the
            // port appended to the server as "address,port".
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Setting the pickers here can raise their change handlers, which load the grid before the
        /// input boxes are cleared and the view scrolls to the newest rows.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setCalendarAsToday();
            clearInputEntry();
            btnPrint.Visibility = Visibility.Hidden;
            scrollToBottom();
        }

        /// <summary>
        /// Rows are ordered by invoice number ascending, so scrolling to the end shows the highest
        /// numbers.
        /// </summary>
        private void scrollToBottom()
        {
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdTagAssign);
            }
            if (_scrollViewer == null)
            {
                return;
            }
            _scrollViewer.ScrollToEnd();
        }

        private void clearInputEntry()
        {
            txtInvoiceNo.Text = "";
            txtTagColor.Text = "";
            txtTagNumber.Text = "";
            // Defaults the date to today in MM/dd/yy, the same pattern insertNewTagInfo parses
            // back.
            txtAssignDate.Text = DateTime.Today.ToString("MM/dd/yy");
            txtInvoiceNo.Focus();
        }

        private void setCalendarAsToday()
        {
            // The default window covers the last six months up to today. If From is set first,
            // dtTo still holds its default minimum, so the range check fails and only the To
            // change runs the query.
            dpFrom.SelectedDate = DateTime.Now.Date.AddMonths(-6);
            dpTo.SelectedDate = DateTime.Now.Date;
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen == 0)
            {
                GlobalModules.JumpToWindow<DropMain>(this);
            }
            if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
        }

        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            // A cleared From picker falls back to today rather than leaving the range open.
            if (!selectedDate.HasValue)
            {
                dtFrom = DateTime.Now.Date;
            }
            else
            {
                dtFrom = selectedDate.Value;
            }
            // The query runs only when To is on or after From. A reversed range leaves the grid
            // showing its previous contents.
            if ((dtTo - dtFrom).TotalDays >= 0d)
            {
                getTagAssignDataFromDB();
            }
        }

        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (!selectedDate.HasValue)
            {
                // A cleared To picker is pushed ten years ahead, which in practice leaves the
                // upper end open.
                dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                dtTo = selectedDate.Value;
            }
            if ((dtTo - dtFrom).TotalDays >= 0d)
            {
                getTagAssignDataFromDB();
            }
        }

        private void getTagAssignDataFromDB()
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                // Only rows with Active = 'True' are listed, which hides rows retired by delete or
                // update.
                SqlCommand command = new SqlCommand("Select * From TagAssign  Where TagAssign.CreateDate Between @DateFrom and @DateTo and (TagAssign.Active = 'True')  Order by TagAssign.InvoiceNo ASC ", connection) { CommandType = CommandType.Text };
                command.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = dtFrom;
                // One day is added so that rows created on the To date are included. For example,
                // To = 03/15 passes 03/16 00:00, and BETWEEN also takes a row stamped exactly at
                // that instant.
                command.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = dtTo.AddDays(1d);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();
                // Fill opens the closed connection itself and closes it again afterwards.
                adapter.Fill(dataSet);
                // The collection is emptied before the rows are added, so an empty result leaves
                // the grid blank. A failed query throws before this line, so the old rows stay.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate item = new ReportTemplate();
                        item.Column01 = Convert.ToString(row["ID"]);
                        item.Column02 = Convert.ToString(row["InvoiceNo"]);
                        item.Column03 = Convert.ToString(row["TagNo"]);
                        item.Column04 = Convert.ToString(row["TagColor"]);
                        // The date is shown as MM/dd/yy without its time, so selecting a row and
                        // saving it again keeps only the day.
                        item.Column05 = Convert.ToDateTime(row["CreateDate"]).ToString("MM/dd/yy");
                        item.Column06 = Convert.ToString(row["CreateEmp"]);
                        reports.Add(item);
                    }
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnInsert_Click(object sender, RoutedEventArgs e)
        {
            if (txtInvoiceNo.Text == "")
            {
                // An empty invoice number stops here; the other boxes may be left empty.
                new dlgOK { StrInformation = "Please Enter Invoice Number." }.ShowDialog();
                txtInvoiceNo.Focus();
                return;
            }
            // The boxes are cleared even if the insert failed, because the insert reports its own
            // errors instead of returning them.
            insertNewTagInfo();
            clearInputEntry();
            scrollToBottom();
        }

        private void insertNewTagInfo()
        {
            try
            {
                DateTime assignDate;
                // The parse result is ignored. If the text does not match MM/dd/yy, assignDate
                // stays DateTime.MinValue, which lies outside the SqlDbType.DateTime range, so the
                // command throws and the catch reports it.
                DateTime.TryParseExact(txtAssignDate.Text, "MM/dd/yy", CultureInfo.CurrentCulture, DateTimeStyles.None, out assignDate);
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand command = connection.CreateCommand();
                command.CommandText = "insert into TagAssign ( InvoicePID, InvoiceNo, TagColor, TagNo, CreateDate, CreateEmp, StrCom1, StrCom2, Active )  values ( @InvoicePID, @InvoiceNo, @TagColor, @TagNo, @CreateDate, @CreateEmp, @StrCom1, @StrCom2, @Active ) ";
                command.Parameters.Add("@InvoicePID", SqlDbType.Int);
                command.Parameters.Add("@InvoiceNo", SqlDbType.Int);
                command.Parameters.Add("@TagColor", SqlDbType.VarChar, 20);
                command.Parameters.Add("@TagNo", SqlDbType.VarChar, 50);
                command.Parameters.Add("@CreateDate", SqlDbType.DateTime);
                command.Parameters.Add("@CreateEmp", SqlDbType.Int);
                command.Parameters.Add("@StrCom1", SqlDbType.VarChar, 30);
                command.Parameters.Add("@StrCom2", SqlDbType.VarChar, 30);
                command.Parameters.Add("@Active", SqlDbType.Bit);
                // The invoice link, employee and spare text columns get fixed placeholder values;
                // only the invoice number, tag color, tag number and date come from the form.
                command.Parameters["@InvoicePID"].Value = -1;
                // The text is sent to an Int parameter, so a non-numeric invoice number fails at
                // ExecuteNonQuery and no row is written.
                command.Parameters["@InvoiceNo"].Value = txtInvoiceNo.Text;
                command.Parameters["@TagColor"].Value = txtTagColor.Text;
                command.Parameters["@TagNo"].Value = txtTagNumber.Text;
                command.Parameters["@CreateDate"].Value = assignDate;
                command.Parameters["@CreateEmp"].Value = "-1";
                command.Parameters["@StrCom1"].Value = "";
                command.Parameters["@StrCom2"].Value = "";
                command.Parameters["@Active"].Value = true;
                command.ExecuteNonQuery();
                connection.Close();
                // The reload uses the picker range, so a new row dated outside that range is saved
                // but does not appear in the grid.
                getTagAssignDataFromDB();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-SaveNewEmp() : " + ex.Message.ToString());
                MessageBox.Show("Employee-SaveNewEmp() : " + ex.Message.ToString());
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (txtInvoiceNo.Text == "")
            {
                new dlgOK { StrInformation = "Please Enter Invoice Number." }.ShowDialog();
                txtInvoiceNo.Focus();
                return;
            }
            // An update retires the selected row and inserts a fresh one, so the edited link gets
            // a new ID and its CreateDate comes from the assign date box. The invoice number and
            // date are checked first, so a row is not retired for an insert that cannot take them.
            int invoiceNo;
            DateTime assignDate;
            if (!int.TryParse(txtInvoiceNo.Text, out invoiceNo) || !DateTime.TryParseExact(txtAssignDate.Text, "MM/dd/yy", CultureInfo.CurrentCulture, DateTimeStyles.None, out assignDate))
            {
                new dlgOK { StrInformation = "Please check Invoice Number and Assign Date." }.ShowDialog();
                txtInvoiceNo.Focus();
                return;
            }
            // Both calls reload the grid, so the view is refreshed twice. The retire succeeds even
            // if the insert later throws, which leaves the old row hidden.
            InactiveSelected();
            insertNewTagInfo();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Acts on whatever selectedID holds, even if the boxes were edited or cleared since
            // that row was picked.
            InactiveSelected();
            clearInputEntry();
        }

        private void InactiveSelected()
        {
            try
            {
                SqlConnection connection = new SqlConnection(connectionString);
                connection.Open();
                SqlCommand command = connection.CreateCommand();
                // A soft delete: the row stays in the table but is excluded by every query here,
                // since each one filters on Active = 'True'.
                command.CommandText = "Update TagAssign  set Active= 'False' where ID = @ID;";
                // AddWithValue infers the parameter type from the string, and the server converts
                // it when comparing with ID.
                command.Parameters.AddWithValue("@ID", selectedID);
                command.ExecuteNonQuery();
                connection.Close();
                getTagAssignDataFromDB();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Employee-btnDelete_Click() : " + ex.Message.ToString());
                MessageBox.Show("Employee-btnDelete_Click() : " + ex.Message.ToString());
            }
        }

        private void txtInvoiceNo_KeyUp(object sender, KeyEventArgs e)
        {
            // Return moves focus along invoice number, tag color, tag number and assign date, so
            // the form can be filled without the mouse.
            if (e.Key == Key.Return)
            {
                txtTagColor.Focus();
            }
        }

        private void txtTagColor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtTagNumber.Focus();
            }
        }

        private void txtTagNumber_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                txtAssignDate.Focus();
            }
        }

        private void grdTagAssign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (grdTagAssign.SelectedItems.Count > 0)
                {
                    // SelectedIndex is used directly as an index into reports, which assumes the
                    // grid shows the rows in the collection's own order. Column03 holds the tag
                    // number and Column04 the color, matching the fill code.
                    selectedID = reports[grdTagAssign.SelectedIndex].Column01;
                    txtInvoiceNo.Text = reports[grdTagAssign.SelectedIndex].Column02;
                    txtTagColor.Text = reports[grdTagAssign.SelectedIndex].Column04;
                    txtTagNumber.Text = reports[grdTagAssign.SelectedIndex].Column03;
                    txtAssignDate.Text = reports[grdTagAssign.SelectedIndex].Column05;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
                MessageBox.Show(" Pickup - grdInventory_SelectionChanged() : " + ex.Message.ToString());
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            clearInputEntry();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With all three search boxes empty, the search does nothing and the grid is left
                // as it is.
                if (txtInvoiceNo.Text == "" && txtTagColor.Text == "" && txtTagNumber.Text == "")
                {
                    return;
                }
                SqlConnection connection = new SqlConnection(connectionString);
                SqlCommand command = new SqlCommand { Connection = connection, CommandType = CommandType.Text };
                // A non-empty invoice number takes priority and the tag boxes are then ignored.
                // For example, invoice "1201" with color "RED" searches only by invoice, while an
                // empty invoice with tag "7" and color "RED" matches both tag number and color.
                if (txtInvoiceNo.Text != "")
                {
                    command.CommandText = "Select * From TagAssign  Where InvoiceNo = @InvoiceNo And TagAssign.Active = 'True' ";
                    command.Parameters.AddWithValue("@InvoiceNo", txtInvoiceNo.Text);
                }
                else if (txtTagNumber.Text != "" && txtTagColor.Text == "")
                {
                    command.CommandText = "Select * From TagAssign  Where TagNo = @TagNo And TagAssign.Active = 'True' ";
                    command.Parameters.AddWithValue("@TagNo", txtTagNumber.Text);
                }
                else if (txtTagNumber.Text != "" && txtTagColor.Text != "")
                {
                    command.CommandText = "Select * From TagAssign  Where TagNo = @TagNo And TagColor = @TagColor And TagAssign.Active = 'True' ";
                    command.Parameters.AddWithValue("@TagNo", txtTagNumber.Text);
                    command.Parameters.AddWithValue("@TagColor", txtTagColor.Text);
                }
                else if (txtTagNumber.Text == "" && txtTagColor.Text != "")
                {
                    command.CommandText = "Select * From TagAssign  Where TagColor = @TagColor And TagAssign.Active = 'True' ";
                    command.Parameters.AddWithValue("@TagColor", txtTagColor.Text);
                }
                else
                {
                    return;
                }
                // Search results are not limited to the picker range, and they replace the grid
                // until the next date change or edit reloads that range.
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                // The grid is emptied before the row count is checked, so a search that finds
                // nothing leaves it blank and shows a notice.
                reports.Clear();
                if (dataSet.Tables[0].Rows.Count > 0)
                {
                    reports.Clear();
                    foreach (DataRow row in dataSet.Tables[0].Rows)
                    {
                        ReportTemplate item = new ReportTemplate();
                        item.Column01 = Convert.ToString(row["ID"]);
                        item.Column02 = Convert.ToString(row["InvoiceNo"]);
                        item.Column03 = Convert.ToString(row["TagNo"]);
                        item.Column04 = Convert.ToString(row["TagColor"]);
                        item.Column05 = Convert.ToDateTime(row["CreateDate"]).ToString("MM/dd/yy");
                        item.Column06 = Convert.ToString(row["CreateEmp"]);
                        reports.Add(item);
                    }
                }
                else
                {
                    new dlgOK { StrInformation = "Cannot find the information" }.ShowDialog();
                }
                connection.Close();
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("InventoryByInvoiceNo-getTagAssignDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Uses the same lazy ScrollViewer lookup as scrollToBottom and moves one page toward the
        /// top.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdTagAssign);
            }
            if (_scrollViewer == null)
            {
                return;
            }
            _scrollViewer.PageUp();
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            if (_scrollViewer == null)
            {
                _scrollViewer = GlobalModules.GetVisualChild<ScrollViewer>(grdTagAssign);
            }
            if (_scrollViewer == null)
            {
                return;
            }
            _scrollViewer.PageDown();
        }

        private void grdTagAssign_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double-click with no row selected is ignored.
                if (grdTagAssign.SelectedIndex < 0)
                {
                    return;
                }
                // Opens the invoice details for the selected row's invoice number; like the
                // selection handler, it relies on the grid index matching reports.
                new dlgInvoiceDetails { InvoiceNo = reports[grdTagAssign.SelectedIndex].Column02 }.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void txtTagColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text moves the caret to the start, so the caret is saved and restored to
            // allow typing in the middle. Writing back the same upper-case text raises no further
            // change, so the handler does not loop.
            int caretIndex = txtTagColor.CaretIndex;
            txtTagColor.Text = txtTagColor.Text.ToUpper();
            txtTagColor.CaretIndex = caretIndex;
        }
    }
}
