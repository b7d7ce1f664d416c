/*
 * Lets a user look up racked invoices by rack number or by invoice number, typing the value into
 * txtInput and then clicking search or pressing Return. btnSearch_Click picks one of two SQL
 * queries depending on which radio button is checked and binds the typed text as @Input. Each
 * returned row becomes a ReportTemplate in the Reports collection that the view binds to. The
 * loaded handler checks the rack option, so a search has a mode from the start. FromScreen decides
 * which screen the return button goes back to.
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

    public partial class SearchRackR : UserControl
    {
        /// <summary>
        /// Holds the rows of the last search. Each search clears it in place instead of assigning a
        /// new collection, so anything bound to Reports keeps the same instance.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public SearchRackR()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A FromScreen of 1 goes back to the drop screen. Any other value, including the default
        /// 0, goes back to MoreRoyal.
        /// </summary>
        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (this.FromScreen == 1)
            {
                GlobalModules.JumpToWindow<MainModule.Drop.DropMain>(this);
            }
            else
            {
                GlobalModules.JumpToWindow<MoreRoyal>(this);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string commandText = "";
                this.reports.Clear();
                SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                bool? isChecked = this.rbRack.IsChecked;
                // A nullable bool counts here only when it has a value and that value is true, so
                // a null state is treated as unchecked.
                if ((isChecked.GetValueOrDefault() == true) && isChecked.HasValue)
                {
                    commandText = "Select Invoice.ID as PID,  Rack.InvoiceNo as InvoiceNo, Rack.RackNo as RackNo, Customer.LastName  + ', ' + Customer.FirstName as Name, Invoice.Pieces as Pieces, Invoice.Amount as Amount, Invoice.DropDate as DropDate, Invoice.PickupDate as PickupDate, Employee.Name as EmpName  From Rack inner join Invoice on ( Rack.RackNo = @Input and  Rack.InvoiceNo = Invoice.InvoiceNo and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' )  inner join Customer on Rack.CustomerID = Customer.ID   inner join Employee on Rack.RackedEmpID = Employee.ID  order by Invoice.DropDate;";
                }
                else
                {
                    isChecked = this.rbInvoice.IsChecked;
                    if ((isChecked.GetValueOrDefault() == true) && isChecked.HasValue)
                    {
                        commandText = "Select Invoice.ID as PID,  Rack.InvoiceNo as InvoiceNo, Rack.RackNo as RackNo, Customer.LastName  + ', ' + Customer.FirstName as Name, Invoice.Pieces as Pieces, Invoice.Amount as Amount, Invoice.DropDate as DropDate, Invoice.PickupDate as PickupDate, Employee.Name as EmpName  From Rack inner join Invoice on ( Invoice.InvoiceNo = @Input and  Rack.InvoiceNo = Invoice.InvoiceNo and Invoice.FinalVersion = 'True' and Invoice.Voided = 'False' )  inner join Customer on Rack.CustomerID = Customer.ID   inner join Employee on Rack.RackedEmpID = Employee.ID  order by Invoice.DropDate;";
                    }
                    else
                    {
                        return;
                    }
                }
                if (commandText != "")
                {
                    SqlCommand selectCommand = new SqlCommand(commandText, connection) { CommandType = CommandType.Text };
                    // The typed text is bound as a parameter, not joined into the SQL string.
                    selectCommand.Parameters.AddWithValue("@Input", this.txtInput.Text);
                    SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                    DataSet dataSet = new DataSet();
                    adapter.Fill(dataSet);
                    for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                    {
                        ReportTemplate item = new ReportTemplate {
                            Column01 = Convert.ToString(dataSet.Tables[0].Rows[i]["RackNo"])
                        };
                        item.Column02 = Convert.ToString(dataSet.Tables[0].Rows[i]["InvoiceNo"]);
                        // Name comes from the query as LastName + ", " + FirstName, and a leading
                        // space is added in front of it.
                        item.Column03 = " " + Convert.ToString(dataSet.Tables[0].Rows[i]["Name"]);
                        item.Column04 = Convert.ToString(dataSet.Tables[0].Rows[i]["Pieces"]);
                        // Invariant culture fixes the decimal point whatever the machine settings
                        // are, so an amount of 12.5 shows as $12.50.
                        item.Column05 = "$" + Convert.ToDecimal(dataSet.Tables[0].Rows[i]["Amount"]).ToString("0.00", CultureInfo.InvariantCulture);
                        item.Column06 = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["DropDate"]).ToString("MM/dd/yyyy");
                        // Convert.ToString turns a NULL PickupDate into an empty string. Invoices
                        // not yet picked up therefore get a blank column instead of failing in
                        // Convert.ToDateTime.
                        if (string.IsNullOrEmpty(Convert.ToString(dataSet.Tables[0].Rows[i]["PickupDate"])))
                        {
                            item.Column07 = "";
                        }
                        else
                        {
                            item.Column07 = Convert.ToDateTime(dataSet.Tables[0].Rows[i]["PickupDate"]).ToString("MM/dd/yyyy");
                        }
                        item.Column08 = Convert.ToString(dataSet.Tables[0].Rows[i]["EmpName"]);
                        // Column11 carries the invoice's ID (PID) along with the displayed
                        // columns.
                        item.Column11 = Convert.ToString(dataSet.Tables[0].Rows[i]["PID"]);
                        this.reports.Add(item);
                    }
                }
                connection.Close();
            }
            catch (Exception exception)
            {
                GlobalModules.writeMessageToFile("R - RackSearch - btnSearch_Click() : " + exception.Message.ToString());
                MessageBox.Show("R - RackSearch - btnSearch_Click() : " + exception.Message.ToString());
            }
        }

        /// <summary>
        /// Selecting all the text means the next value typed after switching modes replaces the old
        /// one.
        /// </summary>
        private void rbInvoice_Click(object sender, RoutedEventArgs e)
        {
            this.txtInput.SelectAll();
            this.txtInput.Focus();
        }

        private void rbRack_Click(object sender, RoutedEventArgs e)
        {
            this.txtInput.SelectAll();
            this.txtInput.Focus();
        }

        /// <summary>
        /// Checking the rack option on load means searches run by rack number until the user picks
        /// invoice.
        /// </summary>
        private void SearchRackRUI_Loaded(object sender, RoutedEventArgs e)
        {
            this.rbRack.IsChecked = true;
            this.txtInput.Focus();
        }

        /// <summary>
        /// Pressing Return raises the search button's Click event, so it runs the same handler as a
        /// mouse click.
        /// </summary>
        private void txtInput_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.btnSearch.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }
        }

        public ObservableCollection<ReportTemplate> Reports
        {
            get
            {
                return this.reports;
            }
            set
            {
                this.reports = value;
            }
        }

        public int FromScreen { get; set; }
    }
}
