using System;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Invoice layouts of setting 35 (SettingInfo.InvoiceType) that the drop-off ticket prints
    /// differently; 0 is the default layout and 1 the Elite one.
    /// </summary>
    enum EnumInvoiceType
    {
        Lanlalix = 2,
        M34 = 3,
        ALa = 4,
        Melmeza = 20,
        AMelmeza = 20
    }

    /// <summary>
    /// Item groups (SlipItem.GroupID): dry cleaning, laundry, alteration, press only and others.
    /// </summary>
    enum EnumItemOptionGroup
    {
        DC = 1,
        LD = 2,
        ALTERATION = 3,
        POWASHING = 4,
        OTHERS = 5
    }

    /// <summary>
    /// Where the drop-off was opened from, and the screen codes it hands on: DropOpen (from the
    /// drop-off search) goes back to the main screen after an edit, DropOpenLive to the customer
    /// search, HistoryReDrop returns the history screen to the customer search.
    /// </summary>
    enum EnumScreenFrom
    {
        Default = 0,
        DropOpen = 1,
        DropOpenLive = 26,
        HistoryReDrop = 99
    }

    /// <summary>
    /// Values of the copy options: one copy, two copies, and Flex for asking how many.
    /// </summary>
    enum Enum_OOO
    {
        One = 1,
        Flex = 1,
        Two = 2
    }

    /// <summary>
    /// Item IDs with a meaning of their own: the wash-and-fold line, priced by weight, so its
    /// unit price is its whole subtotal.
    /// </summary>
    enum Enum_SlipItemID
    {
        Wash = 999999
    }

    public static class StoredProcedures
    {
        public static string ErrorMessage = "";

        /// <summary>
        /// Runs GetAccountBalance: the customer's open account balance. On a database error it
        /// returns -9999999 and leaves the message in ErrorMessage.
        /// </summary>
        public static decimal GetAccountBalance(int customerID)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
                using (SqlCommand command = new SqlCommand("GetAccountBalance", conn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add("@CustomerID", SqlDbType.Int).Value = customerID;
                    conn.Open();
                    object result = command.ExecuteScalar();
                    ErrorMessage = "";
                    return (result == null || result == DBNull.Value) ? 0m : Convert.ToDecimal(result);
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "GetAccountBalance : " + ex.Message;
                return -9999999m;
            }
        }
    }
}
