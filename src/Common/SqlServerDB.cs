using System;
using System.Data;
using System.Data.SqlClient;

namespace MainModule.Common
{
    /// <summary>
    /// One connection to the program's database (DBConnectionInfo.dbConnectionString) and the
    /// last command run on it. Failures are kept in ErrorMessage.
    /// </summary>
    public class SqlServerDB
    {
        private SqlConnection connection;
        private SqlCommand command;

        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Connects to the database; false (with ErrorMessage) when the server cannot be reached.
        /// </summary>
        public bool DbConnect()
        {
            try
            {
                connection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                connection.Open();
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                GlobalModules.writeMessageToFile("SqlServerDB - DbConnect() : " + ex.Message);
                return false;
            }
        }

        public void DbOpen()
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
        }

        /// <summary>
        /// Runs the statement and keeps it as the current command (DbExecuteReader reads its
        /// rows). False, with ErrorMessage, when it fails.
        /// </summary>
        public bool DbCommand(string commandText)
        {
            try
            {
                command = new SqlCommand(commandText, connection);
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                GlobalModules.writeMessageToFile("SqlServerDB - DbCommand() : " + ex.Message);
                return false;
            }
        }

        public SqlDataReader DbExecuteReader()
        {
            return command.ExecuteReader();
        }

        public void DbClose()
        {
            if (connection != null)
                connection.Close();
        }
    }
}
