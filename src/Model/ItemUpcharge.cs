namespace MainModule.Model
{
    /// <summary>
    /// One row of the ItemUpcharge table: an upcharge (colour, fabric, brand, starch, pattern,
    /// alteration ...) offered for one item (DropItemID), or for every item when DropItemID is
    /// "-1". Values read from the database are kept as text. Specific is true when the item has
    /// its own row for the upcharge.
    /// </summary>
    public class ItemUpcharge
    {
        public string ID { get; set; }
        public string ItemOptionID { get; set; }
        public string ItemUpchargeGroup { get; set; }
        public string DropItemID { get; set; }
        public int ItemID { get; set; }
        public int FKItemMasterID { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public string Price { get; set; }
        public decimal Charge1 { get; set; }
        public decimal Charge2 { get; set; }
        public decimal Charge3 { get; set; }
        public decimal Charge4 { get; set; }
        public string ExtraPieces { get; set; }
        public string ImagePath { get; set; }
        public int DisplayOrder { get; set; }
        public string CreateDate { get; set; }
        public string CreateEmpID { get; set; }
        public string Active { get; set; }
        public string Modified { get; set; }
        public bool Specific { get; set; }
    }
}
