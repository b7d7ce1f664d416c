namespace MainModule.Common
{
    /// <summary>
    /// Values of this station, read by GlobalModules.getLocalSettingValues from
    /// localSetting.xml in the working folder (the file that SetupStation edits).
    /// </summary>
    public static class localSettingInfo
    {
        public static string machineID = "";
        public static string InvoicePrinterName = "";
    }
}
