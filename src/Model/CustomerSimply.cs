/*
 * Holds one customer as plain settable properties and can load the active customers from the
 * Customer table. getCustomers opens its own connection, reads ten columns of every active row,
 * copies each into a new instance and returns the list; the instance it is called on is neither
 * read nor changed. Members it does not fill keep their defaults: null text, zero numbers and
 * DateTime.MinValue dates. Serializable lets instances be copied or stored through serialization.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Model
{
    /// <summary>
    /// A customer as the search, history and pickup screens list it: one row of the Customer
    /// table with the phone split into its three parts. Most values are kept as the text the
    /// database gave.
    /// </summary>
    [Serializable]
    public class CustomerSimply
    {
        /// <summary>
        /// ID and CustomerID come from separate columns of the same row; getCustomers fills both,
        /// and a DBNull in either makes Convert.ToInt32 throw.
        /// </summary>
        public int ID { get; set; }
        public int CustomerID { get; set; }
        public string MemberID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// The phone is kept as three text parts; getCustomers fills these but never the cell phone
        /// parts.
        /// </summary>
        public string PhoneArea { get; set; }
        public string PhoneMid { get; set; }
        public string PhoneLast { get; set; }
        public string CellPhoneArea { get; set; }
        public string CellPhoneMid { get; set; }
        public string CellPhoneLast { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zipcode { get; set; }
        public string EMail { get; set; }
        public string Account { get; set; }
        public string AccountBalance { get; set; }
        public int GroupAccountID { get; set; }
        public string Credit { get; set; }
        public string YTD { get; set; }
        public string Delivery { get; set; }
        public string LastVisit { get; set; }
        public string StarchInfo { get; set; }
        public string PopupNote { get; set; }
        public string InvoiceNote { get; set; }
        public string StrCom3 { get; set; }
        /// <summary>
        /// None of the discount members is read by getCustomers, so on its results they stay 0 and
        /// DateTime.MinValue.
        /// </summary>
        public int DiscountDC { get; set; }
        public int DiscountLD { get; set; }
        public int DiscountAL { get; set; }
        public int DiscountPO { get; set; }
        public int DiscountOT { get; set; }
        public int DiscountShirt { get; set; }
        public decimal DiscountShirtAmt { get; set; }
        public DateTime DiscountFrom { get; set; }
        public DateTime DiscountTo { get; set; }
        public int DiscountPercentOrAmount { get; set; }
        public decimal DiscountDCAmt { get; set; }
        public decimal DiscountLDAmt { get; set; }
        public decimal DiscountALAmt { get; set; }
        public decimal DiscountPOAmt { get; set; }
        public decimal DiscountOTAmt { get; set; }
        public int DiscountWF { get; set; }
        public int DiscountDC_Backup { get; set; }
        public int DiscountLD_Backup { get; set; }
        public int DiscountAL_Backup { get; set; }
        public int DiscountPO_Backup { get; set; }
        public int DiscountOT_Backup { get; set; }
        public int DiscountShirt_Backup { get; set; }
        public int DiscountWF_Backup { get; set; }
        public string PriceGroupID { get; set; }
        public bool wholeSaleCustomer { get; set; }
        public string VipCardNo { get; set; }
        public int IntCom2 { get; set; }
        public int IntCom3 { get; set; }

        /// <summary>
        /// Reads every active customer of the local database with the columns the delivery
        /// screens show. A failed query throws to the caller.
        /// </summary>
        public List<CustomerSimply> getCustomers()
        {
            // A new list each call; no active rows gives an empty list, not null.
            List<CustomerSimply> customers = new List<CustomerSimply>();
            using (SqlConnection sqlConn = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                // Only the ten columns copied below are selected, so reading any other column from
                // these rows would throw.
                SqlCommand cmd = new SqlCommand("Select ID, CustomerID, LastName, FirstName, PhoneArea, PhoneMid, PhoneLast, Address, Address2, City From Customer Where Active = 'true'", sqlConn);
                cmd.CommandType = CommandType.Text;
                // Fill opens the closed connection and closes it again, so no Open call is needed;
                // the using block disposes it afterwards.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    CustomerSimply customer = new CustomerSimply();
                    customer.ID = Convert.ToInt32(row["ID"]);
                    customer.CustomerID = Convert.ToInt32(row["CustomerID"]);
                    // Convert.ToString turns a DBNull in these text columns into an empty string,
                    // so these members are never null here.
                    customer.LastName = Convert.ToString(row["LastName"]);
                    customer.FirstName = Convert.ToString(row["FirstName"]);
                    customer.PhoneArea = Convert.ToString(row["PhoneArea"]);
                    customer.PhoneMid = Convert.ToString(row["PhoneMid"]);
                    customer.PhoneLast = Convert.ToString(row["PhoneLast"]);
                    customer.Address = Convert.ToString(row["Address"]);
                    customer.Address2 = Convert.ToString(row["Address2"]);
                    customer.City = Convert.ToString(row["City"]);
                    customers.Add(customer);
                }
            }
            // Returned after the connection is disposed; every row was already copied out of the
            // DataSet.
            return customers;
        }
    }
}
