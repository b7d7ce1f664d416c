/*
 * Lists final, non-voided invoices numbered 200000 or above, dropped within a chosen date range
 * and filtered by plant status, and lets the user stamp selected ones as sent out or taken back
 * in. The date pickers and the kind combo box all lead to getShirtInvoiceFromDBandGridDisplay,
 * which reads the shared dtFrom and dtTo fields and rebuilds the Invoices collection shown in the
 * grid. Each batch button first asks for confirmation. It then stamps PlantOutDate or PlantInDate
 * on every selected invoice not marked Delivered, and the in batch also inserts a Rack row.
 * Afterwards the list reloads. A plain click on a row toggles its selection.
 */
namespace MainModule.Royal.More
{
    using MainModule.Common;
    using MainModule.Model;
    using System;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class ShirtInOut : UserControl
    {
        /// <summary>
        /// Built once by setDBConnetionInfoString from DBConnectionInfo values. Only the list query
        /// uses it; the batch updates use DBConnectionInfo.dbConnectionString.
        /// </summary>
        private string connectionString = "";
        private ObservableCollection<Invoice> invoices = new ObservableCollection<Invoice>();
        private string PrinterName = "";
        /// <summary>
        /// Records whether the last Select All click selected or cleared the grid, so the same
        /// button toggles. Selections changed by hand do not update it.
        /// </summary>
        private bool bSelectAll;
        /// <summary>
        /// dtFrom and dtTo keep DateTime's default of year 1 until their pickers first report a
        /// date. The list query stays idle until both are set.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;

        public ShirtInOut()
        {
            this.InitializeComponent();
            this.setDBConnetionInfoString();
            this.PrinterName = MainModule.Common.SettingInfo.InvoicePrinterName;
        }

        /// <summary>
        /// Opens one connection for the whole batch and reuses one command object for each eligible
        /// invoice. For each invoice it first stamps PlantInDate with the current time, then
        /// changes the command text and adds six parameters to insert a Rack row. Invoices that are
        /// skipped still end in the same "Done." message. No transaction wraps the loop, so
        /// invoices handled before an exception stay updated.
        /// </summary>
        private void btnBatchIn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo no = new WindowYesNo {
                    MyQuestion = "Do you want to process SHIRT IN? "
                };
                no.ShowDialog();
                // DialogResult on this dialog is compared as the string "Yes"; any other answer
                // does nothing.
                if (no.DialogResult == "Yes")
                {
                    if (this.grdInvoice.SelectedItems.Count > 0)
                    {
                        SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                        connection.Open();
                        for (int i = 0; i < this.grdInvoice.SelectedItems.Count; i++)
                        {
                            Invoice selectedItem = (Invoice) this.grdInvoice.SelectedItems[i];
                            // Invoices whose DeliveryStatus contains "Delivered" are skipped.
                            if (!selectedItem.DeliveryStatus.Contains("Delivered"))
                            {
                                SqlCommand command = connection.CreateCommand();
                                command.CommandText = "update Invoice SET PlantInDate=@PlantInDate  WHERE ID = @ID;";
                                SqlParameter parameter1 = new SqlParameter {
                                    ParameterName = "@PlantInDate"
                                };
                                parameter1.SqlDbType = SqlDbType.DateTime;
                                command.Parameters.Add(parameter1);
                                SqlParameter parameter2 = new SqlParameter {
                                    ParameterName = "@ID"
                                };
                                parameter2.SqlDbType = SqlDbType.UniqueIdentifier;
                                command.Parameters.Add(parameter2);
                                command.Parameters["@PlantInDate"].Value = DateTime.Now;
                                command.Parameters["@ID"].Value = selectedItem.GUID_ID;
                                command.ExecuteNonQuery();
                                // The @PlantInDate and @ID parameters from the update stay on the
                                // command, but the insert text does not refer to them.
                                command.CommandText = "insert into Rack ( InvoiceNo, RackNo, RackedDate, RackedEmpID, CustomerID, Active )  values ( @InvoiceNo, @RackNo, @RackedDate, @RackedEmpID, @CustomerID, @Active ); ";
                                SqlParameter parameter3 = new SqlParameter {
                                    ParameterName = "@InvoiceNo"
                                };
                                parameter3.SqlDbType = SqlDbType.Int;
                                command.Parameters.Add(parameter3);
                                SqlParameter parameter4 = new SqlParameter {
                                    ParameterName = "@RackNo"
                                };
                                parameter4.SqlDbType = SqlDbType.VarChar;
                                command.Parameters.Add(parameter4);
                                SqlParameter parameter5 = new SqlParameter {
                                    ParameterName = "@RackedDate"
                                };
                                parameter5.SqlDbType = SqlDbType.DateTime;
                                command.Parameters.Add(parameter5);
                                SqlParameter parameter6 = new SqlParameter {
                                    ParameterName = "@RackedEmpID"
                                };
                                parameter6.SqlDbType = SqlDbType.Int;
                                command.Parameters.Add(parameter6);
                                SqlParameter parameter7 = new SqlParameter {
                                    ParameterName = "@CustomerID"
                                };
                                parameter7.SqlDbType = SqlDbType.Int;
                                command.Parameters.Add(parameter7);
                                SqlParameter parameter8 = new SqlParameter {
                                    ParameterName = "@Active"
                                };
                                parameter8.SqlDbType = SqlDbType.Bit;
                                command.Parameters.Add(parameter8);
                                command.Parameters["@InvoiceNo"].Value = selectedItem.InvoiceNum;
                                // The literal rack number "IN" marks the row. SearchRackR's
                                // rack-number search with the input IN matches these rows, showing
                                // the current employee as the one who racked them.
                                command.Parameters["@RackNo"].Value = "IN";
                                command.Parameters["@RackedDate"].Value = DateTime.Now;
                                command.Parameters["@RackedEmpID"].Value = MainModule.Common.SettingInfo.EmployeeID;
                                command.Parameters["@CustomerID"].Value = selectedItem.CustomerID;
                                command.Parameters["@Active"].Value = true;
                                command.ExecuteNonQuery();
                            }
                        }
                        connection.Close();
                        new WindowOK { StrInformation = "Done." }.ShowDialog();
                        this.getShirtInvoiceFromDBandGridDisplay();
                    }
                    else
                    {
                        new WindowOK { StrInformation = "Please select invoices." }.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        /// <summary>
        /// Follows the same flow as btnBatchIn but only stamps PlantOutDate and adds no Rack row.
        /// It opens and closes a separate connection for each eligible invoice.
        /// </summary>
        private void btnBatchOut_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo no = new WindowYesNo {
                    MyQuestion = "Do you want to process SHIRT OUT? "
                };
                no.ShowDialog();
                if (no.DialogResult == "Yes")
                {
                    if (this.grdInvoice.SelectedItems.Count > 0)
                    {
                        for (int i = 0; i < this.grdInvoice.SelectedItems.Count; i++)
                        {
                            Invoice selectedItem = (Invoice) this.grdInvoice.SelectedItems[i];
                            if (!selectedItem.DeliveryStatus.Contains("Delivered"))
                            {
                                SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                                connection.Open();
                                SqlCommand command = connection.CreateCommand();
                                command.CommandText = "update Invoice SET PlantOutDate=@PlantOutDate  WHERE ID = @ID;";
                                SqlParameter parameter1 = new SqlParameter {
                                    ParameterName = "@PlantOutDate"
                                };
                                parameter1.SqlDbType = SqlDbType.DateTime;
                                command.Parameters.Add(parameter1);
                                SqlParameter parameter2 = new SqlParameter {
                                    ParameterName = "@ID"
                                };
                                parameter2.SqlDbType = SqlDbType.UniqueIdentifier;
                                command.Parameters.Add(parameter2);
                                command.Parameters["@PlantOutDate"].Value = DateTime.Now;
                                command.Parameters["@ID"].Value = selectedItem.GUID_ID;
                                command.ExecuteNonQuery();
                                connection.Close();
                            }
                        }
                        new WindowOK { StrInformation = "Done." }.ShowDialog();
                        this.getShirtInvoiceFromDBandGridDisplay();
                    }
                    else
                    {
                        new WindowOK { StrInformation = "Please select invoices." }.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            GlobalModules.JumpToWindow<MoreRoyal>(this);
        }

        /// <summary>
        /// The first click selects every row and the next click clears them all.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.bSelectAll)
                {
                    this.grdInvoice.SelectAll();
                    this.bSelectAll = true;
                }
                else
                {
                    this.grdInvoice.UnselectAll();
                    this.bSelectAll = false;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
            }
        }

        /// <summary>
        /// Reloads as soon as the kind changes. Until both dates are set, the reload does nothing.
        /// </summary>
        private void cboKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.getShirtInvoiceFromDBandGridDisplay();
        }

        /// <summary>
        /// A cleared From picker falls back to today. The list reloads only when To is on or after
        /// From, so a From later than To leaves the old rows on screen. On first load dtTo is still
        /// the year-1 default, so the difference is negative and no query runs here.
        /// </summary>
        private void dpFrom_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (!selectedDate.HasValue)
            {
                this.dtFrom = DateTime.Now.Date;
            }
            else
            {
                this.dtFrom = selectedDate.Value;
            }
            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                this.invoices.Clear();
                this.getShirtInvoiceFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// A cleared To picker falls back to ten years from now, which leaves the range open-ended.
        /// When the To date is set on load, the difference from From is positive and this handler
        /// starts the first query.
        /// </summary>
        private void dpTo_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            DateTime? selectedDate = (sender as DatePicker).SelectedDate;
            if (!selectedDate.HasValue)
            {
                this.dtTo = DateTime.Now.AddYears(10);
            }
            else
            {
                this.dtTo = selectedDate.Value;
            }
            if ((this.dtTo - this.dtFrom).TotalDays >= 0.0)
            {
                this.invoices.Clear();
                this.getShirtInvoiceFromDBandGridDisplay();
            }
        }

        /// <summary>
        /// Returns without querying until both dates are set, because an unset DateTime has year 1.
        /// cboKind index 0 lists invoices neither out nor in, index 1 those out but not back in,
        /// and index 2 those back in; any other index adds no status filter. The upper bound is
        /// dtTo plus one day so that drops anywhere on the To day match. For example, a To date at
        /// midnight becomes midnight of the next day, and BETWEEN includes both ends. Errors are
        /// logged to file and shown in a message box.
        /// </summary>
        private void getShirtInvoiceFromDBandGridDisplay()
        {
            try
            {
                if ((this.dtFrom.Year.ToString() != "1") && (this.dtTo.Year.ToString() != "1"))
                {
                    this.invoices.Clear();
                    Convert.ToDateTime(this.dpFrom.SelectedDate);
                    SqlConnection connection = new SqlConnection(this.connectionString);
                    string filter = "";
                    if (this.cboKind.SelectedIndex == 0)
                    {
                        filter = " AND Invoice.PlantOutDate IS NULL AND Invoice.PlantInDate IS NULL ";
                    }
                    if (this.cboKind.SelectedIndex == 1)
                    {
                        filter = " AND Invoice.PlantOutDate IS NOT NULL AND Invoice.PlantInDate IS NULL ";
                    }
                    else if (this.cboKind.SelectedIndex == 2)
                    {
                        filter = " AND Invoice.PlantInDate IS NOT NULL ";
                    }
                    // Only one of the fixed filter strings above is joined into the SQL, and both
                    // dates go in as parameters. Rows come back sorted by invoice number.
                    string commandText = "SELECT Invoice.*, Customer.*, Employee.Name FROM Invoice  INNER JOIN Customer ON (Invoice.CustomerID = Customer.ID) AND Invoice.InvoiceNo >= 200000 " + filter + " AND (Invoice.FinalVersion='true') AND (Invoice.Voided='False') AND DropDate Between @DateFrom AND @DateTo JOIN Employee On Invoice.DropEmpID = Employee.ID ORDER BY invoiceNo";
                    SqlCommand selectCommand = new SqlCommand(commandText, connection) { CommandType = CommandType.Text };
                    selectCommand.Parameters.AddWithValue("@DateFrom", this.dtFrom);
                    selectCommand.Parameters.AddWithValue("@DateTo", this.dtTo.AddDays(1.0));
                    SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);
                    if (dataSet.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow row in dataSet.Tables[0].Rows)
                        {
                            // Columns are read by name from the joined Invoice, Customer and
                            // Employee row. The invoice's GUID key is in the ID column and its
                            // integer ID in PID; GUID_ID is what the batch updates use in their
                            // WHERE clause.
                            Invoice item = new Invoice {
                                ID = Convert.ToInt32(row["PID"]),
                                GUID_ID = Guid.Parse(Convert.ToString(row["ID"])),
                                InvoiceNum = Convert.ToInt32(row["InvoiceNo"])
                            };
                            item.CustomerName = Convert.ToString(row["LastName"]) + ", " + Convert.ToString(row["FirstName"]);
                            // The phone number is the area, middle and last parts joined by single
                            // spaces.
                            item.PhoneNo = (Convert.ToString(row["PhoneArea"]) + " " + Convert.ToString(row["PhoneMid"])) + " " + Convert.ToString(row["PhoneLast"]);
                            item.Pieces = Convert.ToInt16(row["Pieces"]);
                            item.Amount_STR = "$" + Convert.ToDecimal(row["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                            item.Date1 = Convert.ToDateTime(row["DueDate"]).ToString("MM/dd/yyyy");
                            item.Date2 = Convert.ToDateTime(row["DropDate"]).ToString("MM/dd/yyyy");
                            item.EmployeeName = Convert.ToString(row["Name"]);
                            item.DropDate = Convert.ToDateTime(row["DropDate"]);
                            item.Amount = Convert.ToDecimal(row["Amount"]);
                            // DropTime uses the machine's short time format, unlike the fixed
                            // MM/dd/yyyy dates.
                            item.DropTime = Convert.ToDateTime(row["DropDate"]).ToShortTimeString();
                            item.IntCom3 = Convert.ToInt16(row["IntCom3"]);
                            item.Balance_STR = "$" + Convert.ToDecimal(row["Balance"]).ToString("0.00", CultureInfo.InvariantCulture);
                            item.CustomerID = Convert.ToInt32(row["CustomerID"]);
                            item.Balance = Convert.ToDecimal(row["Balance"]);
                            // A NULL plant date becomes a blank string so the grid shows an empty
                            // cell. This matches how the kind filter tells the three states apart.
                            if (row["PlantInDate"] == DBNull.Value)
                            {
                                item.InDate = "";
                            }
                            else
                            {
                                item.InDate = Convert.ToDateTime(row["PlantInDate"]).ToString("MM/dd/yyyy");
                            }
                            if (row["PlantOutDate"] == DBNull.Value)
                            {
                                item.OutDate = "";
                            }
                            else
                            {
                                item.OutDate = Convert.ToDateTime(row["PlantOutDate"]).ToString("MM/dd/yyyy");
                            }
                            this.invoices.Add(item);
                        }
                    }
                    connection.Close();
                }
            }
            catch (Exception exception)
            {
                GlobalModules.writeMessageToFile("SummaryDropOff-getDropOffDataFromDB() : " + exception.Message.ToString());
                MessageBox.Show("SummaryDropOff-getDropOffDataFromDB() : " + exception.Message.ToString());
            }
        }

        /// <summary>
        /// When the click lands on a row and Control is not held, the row's selection flips and the
        /// event is marked handled. This stops the grid's default click from replacing a multi-row
        /// selection. Clicks with Control held, or outside any row, get the grid's normal handling.
        /// </summary>
        private void grdInvoice_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DataGridRow potentialRowCell = CommonModule.TryFindFromPoint<DataGridRow>(this.grdInvoice, e.GetPosition(this.grdInvoice));
                ModifierKeys modifiers = Keyboard.PrimaryDevice.Modifiers;
                if ((potentialRowCell != null) && (((modifiers & ModifierKeys.Control) == 0) && ((modifiers & ModifierKeys.Control) == 0)))
                {
                    potentialRowCell.IsSelected = !potentialRowCell.IsSelected;
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
            }
        }

        /// <summary>
        /// Sets the range to the last 30 days up to today, with both ends at midnight. The
        /// date-changed handlers then load the list.
        /// </summary>
        private void setCalendarAsToday()
        {
            this.dpFrom.SelectedDate = new DateTime?(DateTime.Now.AddDays(-30.0).Date);
            this.dpTo.SelectedDate = new DateTime?(DateTime.Now.Date);
        }

        /// <summary>
        /// Assembles a SQL Server connection string from DBConnectionInfo's password, user ID,
        /// address and port, with a fixed catalog. Each line appends to the existing field, so the
        /// method must run only once, as it does from the constructor.
        /// </summary>
        private void setDBConnetionInfoString()
        {
            this.connectionString = this.connectionString + "Password=" + DBConnectionInfo.password + ";";
            this.connectionString = this.connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            this.connectionString = this.connectionString + "Initial Catalog=TalneNo;";
            this.connectionString = this.connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
        }

        /// <summary>
        /// Selecting kind 1 first runs no query because the dates are still unset. Setting the
        /// calendar afterwards triggers the load through the To picker's handler.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.cboKind.SelectedIndex = 1;
            this.setCalendarAsToday();
        }

        public ObservableCollection<Invoice> Invoices
        {
            get
            {
                return this.invoices;
            }
            set
            {
                this.invoices = value;
            }
        }
    }
}
