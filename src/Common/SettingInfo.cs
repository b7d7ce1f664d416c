namespace MainModule.Common
{
    /// <summary>
    /// The logged-in employee and the printer, terminal and ticket settings. The zSetting rows
    /// are read by GlobalModules.getSettingValues, the station's printers by
    /// getLocalSettingValues; the employee fields are set at login.
    /// </summary>
    public static class SettingInfo
    {
        // Logged-in employee
        public static int EmployeeID = -1;
        public static int EmpLevel = 0;
        public static string EmployeeAuthCodes = "";
        public static string EmployeeCashdrawer = "";
        public static string EmployeeForSetupLogin = "";
        public static bool checkPassword = false;

        // Last customer search
        public static int intLastCustomerSerarchKind = 0;
        public static string strLastCustomer = "";

        // Ticket
        public static int InvoiceType = 0;
        public static int editTagPrinting = 0;
        public static int printAddress = 0;
        public static string TagShirtPrint = "1";
        public static string ConditionMsg1 = "";
        public static string PrtAltCondition = "0";
        public static string businessHour1 = "";
        public static string businessHour2 = "";
        public static string businessHour3 = "";
        public static string businessHour4 = "";
        public static int dueDay = 0;
        public static string dueDayTime = "";
        public static string dueDayTime_Sat = "";
        public static string BackupDestination = "";

        // Printers of this station
        public static string InvoicePrinterName = "";
        public static string InvoicePrinterCols = "";
        public static string InvoiceNoFont = "";
        public static string TagPrinterName = "";
        public static string TagPrinterOption = "0";

        // Card terminal
        public static string CCIntegration = "0";
        public static string SP30CommType = "1";
        public static string SP30IP = "";
        public static string SP30Port = "";
        public static string SP30TimeOut = "";
        public static string SP30BaudRate = "";
    }
}
