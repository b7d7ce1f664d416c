/*
 * Holds one item record as a bag of string properties with no behaviour of its own. Prices, flags,
 * dates, counts and IDs all stay as text, so their format is set wherever they are filled and
 * read.
 */
namespace MainModule.Common
{
    /// <summary>
    /// A plain mutable class with only auto-properties and the implicit parameterless constructor,
    /// so every property is null until a caller sets it.
    /// </summary>
    public class Item0
    {
        public string ID { get; set; }
        public string DropItemID { get; set; }
        public string DropItemCategoryID { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Price, PrepayPrice, TaxRate and OccPercentage are strings, so callers must parse them
        /// and handle null or empty values themselves.
        /// </summary>
        public string Price { get; set; }
        public string Pieces { get; set; }
        public string IsPleat { get; set; }
        public string IsLaundromat { get; set; }
        public string IsFactory { get; set; }
        public string FactoryID { get; set; }
        public string IsHalfSizeTag { get; set; }
        public string IconPath { get; set; }
        public string Order { get; set; }
        public string CreateDate { get; set; }
        public string CreateUserID { get; set; }
        public string IsActive { get; set; }
        public string IsPrintTag { get; set; }
        public string PrepayPrice { get; set; }
        public string IsAutoStarch { get; set; }
        public string StoreID { get; set; }
        public string StationID { get; set; }
        public string ModifyDate { get; set; }
        public string SyncStatus { get; set; }
        public string TaxRate { get; set; }
        public string OccPercentage { get; set; }
        public string IsHung { get; set; }
        public string Qty { get; set; }
        public string UPC { get; set; }
        public string IsInventoryItem { get; set; }
        public string VolumePieces { get; set; }
        public string ReleaseFormID { get; set; }
        public string TempKey { get; set; }
        public string MSyncStatus { get; set; }
        public string IsMSync { get; set; }
    }
}
