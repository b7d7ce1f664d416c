namespace MainModule.Common
{
    /// <summary>
    /// The store-wide discount from the Discount table, read by GlobalModules.getDiscountInfo.
    /// Rates are whole percents per department, for pickup and for prepaid orders; the day
    /// flags say on which days the discount applies.
    /// </summary>
    public static class Discount
    {
        public static int DCPickup = 0;
        public static int DCPrepay = 0;
        public static int LDPickup = 0;
        public static int LDPrepay = 0;
        public static int ALPickup = 0;
        public static int ALPrepay = 0;
        public static int OTPickup = 0;
        public static int OTPrepay = 0;
        public static int POPickup = 0;
        public static int POPrepay = 0;
        public static int ShirtPickup = 0;
        public static int ShirtPrepay = 0;
        public static decimal ShirtPickupAmt = 0;
        public static decimal MinAmount = 0;

        public static bool boMonday = false;
        public static bool boTuesday = false;
        public static bool boWednesday = false;
        public static bool boThursday = false;
        public static bool boFriday = false;
        public static bool boSaturday = false;
        public static bool boSunday = false;
        public static bool boEveryday = false;
        public static bool boPrepay = false;
    }
}
