namespace MainModule.Drop
{
    /// <summary>
    /// Names of the numbered settings that the drop-off ticket print reads.
    /// </summary>
    public static class NAMES
    {
        /// <summary>
        /// Ticket layouts of SettingInfo.InvoiceType (setting 35, "0:Default, 1:Elite").
        /// </summary>
        public enum TICKETS
        {
            DEFAULT = 0,
            ELITE = 1,
            ALPHA = 2,
            BETA = 3
        }
    }
}
