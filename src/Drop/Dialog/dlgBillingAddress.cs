/*
 * Loads the billing fields of one Customer row into five text boxes when the form loads. On OK it
 * copies the boxes into the public properties and closes with DialogResult.OK, so a caller should
 * read them only after ShowDialog returns OK. The customer ID given to the constructor is the only
 * state the load query needs, and Cancel leaves the properties as they were.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MainModule.Common;

namespace MainModule.Drop
{
    /// <summary>
    /// Edits a customer's billing address. It opens with the address stored on the Customer row;
    /// OK hands the entered values back through address, address2, City, State and Zipcode and
    /// the customer screen saves them with the customer.
    /// </summary>
    public partial class dlgBillingAddress : Form
    {
        private int customerID;

        public string address { get; set; }
        public string address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }

        public dlgBillingAddress(int parCustomerID)
        {
            InitializeComponent();
            customerID = parCustomerID;
        }

        private void dlgBillingAddress_Load(object sender, EventArgs e)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The query is parameterised by ID. With no matching row the text boxes stay
                    // empty, and OK then hands back empty strings.
                    SqlCommand cmd = new SqlCommand("Select BillingAddress, BillingAddress2, BillingCity, BillingState, BillingZipcode From Customer where ID = @ID", con) { CommandType = CommandType.Text };
                    cmd.Parameters.Add("@ID", SqlDbType.Int).Value = customerID;
                    DataSet ds = new DataSet();
                    new SqlDataAdapter(cmd).Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        // ToString turns a DBNull column into an empty string, so a customer with
                        // no billing data opens with blank fields instead of failing.
                        txtAddress.Text = row["BillingAddress"].ToString();
                        txtAddress2.Text = row["BillingAddress2"].ToString();
                        txtCity.Text = row["BillingCity"].ToString();
                        txtState.Text = row["BillingState"].ToString();
                        txtZipcode.Text = row["BillingZipcode"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed load is logged and shown, but the dialog stays open with whatever
                // fields were filled before the failure, and OK still works.
                GlobalModules.writeMessageToFile("dlgBillingAddress_Load() : " + ex.Message.ToString());
                MessageBox.Show("dlgBillingAddress_Load() : " + ex.Message.ToString());
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The text is copied exactly as typed, with no trimming or validation; checking it is
            // left to whoever saves these values.
            address = txtAddress.Text;
            address2 = txtAddress2.Text;
            City = txtCity.Text;
            State = txtState.Text;
            Zipcode = txtZipcode.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
