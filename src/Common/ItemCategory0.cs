/*
 * Holds one item category record as string-only auto-properties with no logic. Every value starts
 * as null, and any parsing, such as of Order or IsActive, is left to callers.
 */
namespace MainModule.Common
{
    public class ItemCategory0
    {
        public string ID { get; set; }
        public string DropItemCategoryID { get; set; }
        public string PriceGroupID { get; set; }
        public string CategoryName { get; set; }
        public string Code { get; set; }
        public string IconPath { get; set; }
        public string Order { get; set; }
        public string IsActive { get; set; }
        public string StoreID { get; set; }
        public string StationID { get; set; }
        public string ModifyDate { get; set; }
        public string SyncStatus { get; set; }
        public string TempKey { get; set; }
        public string MSyncStatus { get; set; }
        public string IsMSync { get; set; }
    }
}
