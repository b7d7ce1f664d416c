namespace MainModule.Common
{
    /// <summary>
    /// The mail account that statements are sent from: zSetting rows 164 to 167, read by
    /// GlobalModules.getSettingValues.
    /// </summary>
    public static class EmailInfo
    {
        public static string SenderEmail = "";
        public static string EmailPassword = "";
        public static string SMTPserver = "";
        public static string SMTPport = "";
    }
}
