/*
 * Loads the active saved card-token rows from the CCToken table into a caller-supplied list.
 * getTokenList opens a SqlServerDB connection and reads each row into this instance's own fields.
 * It then copies those fields into a new CCToken that it adds to the list. So the instance used to
 * call it acts as a scratch buffer and ends up holding the values of the last row read.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MainModule.Common;

namespace MainModule.Model
{
    public class CCToken
    {
        private int iD;
        private int customerID;
        private string customerKey;
        private string name;
        private string token1;
        private string token2;
        private string last;
        private string exp;
        private string cVV;
        private string street;
        private string zip;
        private string ext01;
        private string ext02;
        private DateTime createdDate;
        private bool active;

        public int ID { get => iD; set => iD = value; }
        public int CustomerID { get => customerID; set => customerID = value; }
        public string CustomerKey { get => customerKey; set => customerKey = value; }
        public string Name { get => name; set => name = value; }
        public string Token1 { get => token1; set => token1 = value; }
        public string Token2 { get => token2; set => token2 = value; }
        public string Last { get => last; set => last = value; }
        public string Exp { get => exp; set => exp = value; }
        public string CVV { get => cVV; set => cVV = value; }
        public string Street { get => street; set => street = value; }
        public string Zip { get => zip; set => zip = value; }
        public string Ext01 { get => ext01; set => ext01 = value; }
        public string Ext02 { get => ext02; set => ext02 = value; }
        public DateTime CreatedDate { get => createdDate; set => createdDate = value; }
        public bool Active { get => active; set => active = value; }

        /// <summary>
        /// Returns true only when the connection succeeds and the reader is read to its end. It
        /// returns false when DbConnect fails or any exception is caught. In both false cases the
        /// caller's list has been cleared, but it may hold rows added before an exception.
        /// </summary>
        public bool getTokenList(List<CCToken> ccTokenList)
        {
            bool returnValue = false;
            // The list is emptied before any database work, so a failed call never leaves stale
            // entries from an earlier call.
            ccTokenList.Clear();
            SqlServerDB db = new SqlServerDB();
            try
            {
                if (db.DbConnect())
                {
                    db.DbOpen();
                    // Only rows whose Active column compares equal to 'true' are returned, so
                    // inactive tokens never reach the list.
                    db.DbCommand("SELECT * FROM CCToken Where Active = 'true'");
                    System.Data.SqlClient.SqlDataReader dataReader;
                    dataReader = db.DbExecuteReader();
                    while (dataReader.Read())
                    {
                        // These assignments overwrite this instance's fields on every row; they
                        // are not a separate object per row.
                        iD = Convert.ToInt32(dataReader["ID"]);
                        customerID = Convert.ToInt32(dataReader["CustomerID"]);
                        customerKey = dataReader["CustomerKey"].ToString();
                        name = dataReader["Name"].ToString();
                        token1 = Convert.ToString(dataReader["Token1"]);
                        token2 = Convert.ToString(dataReader["Token2"]);
                        last = Convert.ToString(dataReader["last"]);
                        exp = Convert.ToString(dataReader["Exp"]);
                        cVV = Convert.ToString(dataReader["CVV"]);
                        street = Convert.ToString(dataReader["Street"]);
                        zip = Convert.ToString(dataReader["Zip"]);
                        ext01 = Convert.ToString(dataReader["Ext01"]);
                        ext02 = Convert.ToString(dataReader["Ext02"]);
                        createdDate = Convert.ToDateTime(dataReader["CreatedDate"]);
                        active = Convert.ToBoolean(dataReader["Active"]);

                        // Each row is copied into a fresh object, so every list entry is
                        // independent even though the fields above are reused for the next row.
                        ccTokenList.Add(new CCToken { iD = this.iD, customerID = this.customerID, customerKey = this.customerKey, name = this.name,
                            token1 = this.token1, token2 = this.token2, last = this.last, exp = this.exp, cVV = this.cVV, street = this.street,
                                            zip = this.zip, ext01 = this.ext01, ext02 = this.ext02, createdDate = this.createdDate, active = this.active });
                    }
                    dataReader.Close();
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user in a message box rather than thrown, so callers
                // learn of the failure only from the false return value.
                MessageBox.Show(ex.Message);
                returnValue = false;
            }
            finally
            {
                // The database connection is closed on both the success and the error path.
                db.DbClose();
            }
            return returnValue;
        }
    }
}
