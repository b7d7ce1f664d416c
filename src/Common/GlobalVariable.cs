namespace MainModule.Common
{
    public static class GlobalVariable
    {
        /// <summary>
        /// Upcharge groups of the item setup screen. ItemUpcharge and Resize are kept per item in
        /// ItemOption; the others in ItemUpchargeTemplate.
        /// </summary>
        public enum UpchargeOptionType
        {
            ItemUpcharge = 0,
            Fabric = 1,
            Color = 2,
            Resize = 3,
            Brand = 4,
            Pattern = 5
        }

        /// <summary>
        /// The table an upcharge being edited belongs to.
        /// </summary>
        public enum UpchargeRelativeDB
        {
            ItemOption = 0,
            ItemUpcharge = 1
        }
    }
}
