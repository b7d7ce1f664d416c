namespace MainModule.Common
{
    /// <summary>
    /// The store's name and address printed at the head of every receipt and report. Filled by
    /// GlobalModules.getBusinessInfo from the Business rows of zSetting.
    /// </summary>
    public static class BusinessInfo
    {
        public static string BusinessName = "";
        public static string Address = "";
        public static string City = "";
        public static string State = "";
        public static string Zipcode = "";
        public static string PhoneNo = "";
        public static string Comment = "";
        public static string ItemID = "";
    }
}
