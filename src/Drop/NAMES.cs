namespace MainModule.Drop
{
    /// <summary>
    /// Names of the numbered settings that the drop-off ticket print reads.
    /// </summary>
    public static class NAMES
    {
        /// <summary>
        /// Ticket layouts of SettingInfo.InvoiceType, numbered as the history screen's ticket
        /// print lays them out: 0 the pickup date on top, 1 the customer and phone on top, 2 the
        /// ready day and barcode on top.
        /// </summary>
        public enum TICKETS
        {
            ELITE = 0,
            ALPHA = 1,
            BETA = 2
        }
    }
}
