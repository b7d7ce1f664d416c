/*
 * Wraps the PrepayNew window for screens that expect a Windows Forms DialogResult. ShowDialog
 * copies the input properties onto a new PrepayNew, loads the customer row through getCustomer,
 * and shows the window modally. When it closes, the outcome is copied back onto this object,
 * overwriting Total, Discount, PickupAmt and InvoiceNo with PrepayNew's final values. PrepayNew
 * reports a bool result, which is mapped to OK or Cancel. Set the inputs before ShowDialog and
 * read the outputs after it returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Prepay of a drop-off, for the screens that read a Windows Forms DialogResult. The payment
    /// itself is the PrepayNew window: ShowDialog hands it these amounts and the customer
    /// (read by ID = CustomerID), and takes back the tenders, the pay type, the hold state and
    /// the change. DialogResult is OK when the prepay was paid or held, Cancel otherwise.
    /// </summary>
    public class dlgPrePayNew
    {
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string CustomerProfileId { get; set; }
        public string CustomerPaymentProfileId { get; set; }
        public string CustomerShippingProfileID { get; set; }
        public string CardExpDate { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Upcharge { get; set; }
        public decimal Tax { get; set; }
        public decimal Total { get; set; }
        public decimal Credit { get; set; }
        public decimal Prepaid { get; set; }
        public decimal PickupAmt { get; set; }
        /// <summary>
        /// Defaults to empty text rather than null, so PrepayNew receives "" when the caller never
        /// sets it.
        /// </summary>
        public string PickupInvoiceNos { get; set; } = "";
        public bool boEditInvoice { get; set; }
        public string InvoiceNo { get; set; }
        public string DiscountNumber { get; set; }
        public string DiscountItem { get; set; }

        /// <summary>
        /// This property and those down to InvoiceNosList are filled by ShowDialog. Before the
        /// first call they hold their defaults: zero, false or null.
        /// </summary>
        public int PayType { get; set; }
        public decimal Cash { get; set; }
        public decimal CreditCard { get; set; }
        public decimal Check { get; set; }
        public decimal Deposit { get; set; }
        public decimal Balance { get; set; }
        public string DisplayChange { get; set; }
        public bool boHoldPrepay { get; set; }
        public bool boHoldPrepayFinalTr { get; set; }
        public bool boPaywithPickup { get; set; }
        public List<string> InvoiceNosList { get; set; }

        /// <summary>
        /// Keeps the last ShowDialog result for later reads. It is None until ShowDialog has run.
        /// </summary>
        public System.Windows.Forms.DialogResult DialogResult { get; set; }

        public System.Windows.Forms.DialogResult ShowDialog()
        {
            PrepayNew prepay = new PrepayNew();
            prepay.CustomerID = CustomerID;
            prepay.CustomerName = CustomerName;
            // The customer is read from the database on every ShowDialog. If the read fails,
            // PrepayNew still gets an object with ID set.
            prepay.SelectedCustomer = getCustomer(CustomerID);
            prepay.CustomerProfileId = CustomerProfileId;
            prepay.CustomerPaymentProfileId = CustomerPaymentProfileId;
            prepay.CustomerShippingProfileID = CustomerShippingProfileID;
            prepay.CardExpDate = CardExpDate;
            prepay.Subtotal = Subtotal;
            prepay.Discount = Discount;
            prepay.Upcharge = Upcharge;
            prepay.Tax = Tax;
            prepay.Total = Total;
            prepay.Credit = Credit;
            // Prepaid goes in under the name PrepaidPrev and is not read back.
            prepay.PrepaidPrev = Prepaid;
            prepay.PickupAmt = PickupAmt;
            prepay.PickupInvoiceNos = PickupInvoiceNos;
            prepay.boEditInvoice = boEditInvoice;
            prepay.InvoiceNo = InvoiceNo;
            prepay.DiscountNumber = DiscountNumber;
            prepay.DiscountItem = DiscountItem;

            // Blocks until PrepayNew closes. The outcome is taken from its properties below, not
            // from a return value.
            prepay.ShowDialog();

            PayType = prepay.PayType;
            Cash = prepay.Cash;
            CreditCard = prepay.CreditCard;
            Check = prepay.Check;
            Deposit = prepay.Deposit;
            Balance = prepay.Balance;
            // Total, Discount, PickupAmt and InvoiceNo are both inputs and outputs, so a second
            // ShowDialog starts from the values the first one ended with.
            Total = prepay.Total;
            Discount = prepay.Discount;
            PickupAmt = prepay.PickupAmt;
            InvoiceNo = prepay.InvoiceNo;
            DisplayChange = prepay.DisplayChange;
            boHoldPrepay = prepay.boHoldPrepay;
            boHoldPrepayFinalTr = prepay.boHoldPrepayFinalTr;
            boPaywithPickup = prepay.boPaywithPickup;
            InvoiceNosList = prepay.InvoiceNosList;

            // true maps to OK, false to Cancel.
            DialogResult = prepay.DialogResult ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
            return DialogResult;
        }

        /// <summary>
        /// The customer row that PrepayNew shows and logs, and hands on to the pickup screen.
        /// </summary>
        private static CustomerSimply getCustomer(int id)
        {
            // ID is set before the query, so the returned object carries the requested id even
            // when no row is found or the query throws.
            CustomerSimply customer = new CustomerSimply();
            customer.ID = id;
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    // The query is parameterised on ID. If several rows match, only the first is
                    // used.
                    SqlCommand cmd = new SqlCommand("Select * From Customer where ID = @ID", conn);
                    cmd.Parameters.AddWithValue("@ID", id);
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow row = ds.Tables[0].Rows[0];
                        // Convert.ToInt32 and Convert.ToDecimal throw on DBNull, so a null
                        // CustomerID or Credit jumps to the catch and leaves the later fields
                        // unset. Convert.ToString turns DBNull into empty text.
                        customer.CustomerID = Convert.ToInt32(row["CustomerID"]);
                        customer.FirstName = Convert.ToString(row["FirstName"]);
                        customer.LastName = Convert.ToString(row["LastName"]);
                        customer.PhoneArea = Convert.ToString(row["PhoneArea"]);
                        customer.PhoneMid = Convert.ToString(row["PhoneMid"]);
                        customer.PhoneLast = Convert.ToString(row["PhoneLast"]);
                        customer.Address = Convert.ToString(row["Address"]);
                        // Stored as invariant text with two decimals: 12.5 becomes "12.50".
                        customer.Credit = Convert.ToDecimal(row["Credit"]).ToString("0.00", CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The caller gets the partly filled object and never an
                // exception.
                GlobalModules.writeMessageToFile("dlgPrePayNew - getCustomer() : " + ex.Message);
            }
            return customer;
        }
    }
}
