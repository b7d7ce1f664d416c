using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using MainModule.Common;

namespace MainModule.Model
{
    /// <summary>
    /// One invoice as the reports and summary lists show it. The _STR members hold the amounts
    /// already formatted for display; Date1 and Date2 are the dates as text.
    /// </summary>
    public class Invoice
    {
        public int ID { get; set; }
        public Guid GUID_ID { get; set; }
        public int InvoiceNum { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public string Address { get; set; }
        public string Route { get; set; }
        public string RackNo { get; set; }
        public int Pieces { get; set; }
        public int Pound { get; set; }
        public int Visit { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public decimal CoinCost { get; set; }
        public string Amount_STR { get; set; }
        public string Balance_STR { get; set; }
        public string Deposit_STR { get; set; }
        public int DepositType { get; set; }
        public int PaymentType { get; set; }
        public string Date1 { get; set; }
        public string Date2 { get; set; }
        public DateTime DropDate { get; set; }
        public string DropTime { get; set; }
        public int DropEmpID { get; set; }
        public string EmployeeName { get; set; }
        public DateTime PickupDate { get; set; }
        public string PickupTime { get; set; }
        public int PickupEmpID { get; set; }
        public int Emp2ID { get; set; }
        public int Emp3ID { get; set; }
        public int Emp4ID { get; set; }
        public string Emp2 { get; set; }
        public string Emp3 { get; set; }
        public string Emp4 { get; set; }
        public string InDate { get; set; }
        public string OutDate { get; set; }
        public string DeliveryStatus { get; set; }
        public int IntCom3 { get; set; }
        public int isAccountInvoice { get; set; }
        public string StrCom4 { get; set; }

        /// <summary>
        /// Takes the next invoice number: the zSettingInvoiceNo procedure raises the stored
        /// "Invoice No" by one and returns it, so the number is used up. Returns 0 when the
        /// database cannot be reached, after logging and showing the error.
        /// </summary>
        public int GetInvoiceNo()
        {
            int invoiceNo = 0;
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand("zSettingInvoiceNo", sqlConn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("@Value", SqlDbType.VarChar, 50);
                    cmd.Parameters["@Value"].Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    invoiceNo = Convert.ToInt32(cmd.Parameters["@Value"].Value);
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Invoice-GetInvoiceNo() : " + ex.Message);
                MessageBox.Show("Invoice-GetInvoiceNo() : " + ex.Message);
            }
            return invoiceNo;
        }

        /// <summary>
        /// The number the next invoice will get (the stored "Invoice No" plus one), read without
        /// using it up, for a prepayment taken before its invoice is saved. Returns 0 when the
        /// database cannot be reached, after logging and showing the error.
        /// </summary>
        public int GetTempInvoiceNo()
        {
            int invoiceNo = 0;
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    sqlConn.Open();
                    SqlCommand cmd = new SqlCommand("Select Value From zSetting Where Description = 'Invoice No'", sqlConn);
                    cmd.CommandType = CommandType.Text;
                    invoiceNo = Convert.ToInt32(cmd.ExecuteScalar()) + 1;
                }
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("Invoice-GetTempInvoiceNo() : " + ex.Message);
                MessageBox.Show("Invoice-GetTempInvoiceNo() : " + ex.Message);
            }
            return invoiceNo;
        }
    }
}
