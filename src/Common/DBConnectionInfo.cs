namespace MainModule.Common
{
    /// <summary>
    /// The database server that GlobalModules.getDBConntionInfo reads from App.config. Screens
    /// either use dbConnectionString or build their own string from the four parts.
    /// </summary>
    public static class DBConnectionInfo
    {
        public static string ipAddress = "";
        public static string portNo = "";
        public static string userID = "";
        public static string password = "";
        public static string dbConnectionString = "";
    }
}
