namespace MainModule.Model
{
    /// <summary>
    /// One row of the upcharge template table: the upcharges every item starts with (DropItemID
    /// "-1") and the ones set for a single item. Values read from the database are kept as text.
    /// </summary>
    public class ItemUpchargeTemplate
    {
        public string ID { get; set; }
        public string ItemUpchargeID { get; set; }
        public string ItemUpchargeGroup { get; set; }
        public string Group { get; set; }
        public string DropItemID { get; set; }
        public int ItemID { get; set; }
        public int FKItemMasterID { get; set; }
        public int ItemFK { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public decimal Charge1 { get; set; }
        public decimal Charge2 { get; set; }
        public decimal Charge3 { get; set; }
        public decimal Charge4 { get; set; }
        public string ExtraPieces { get; set; }
        public string ImagePath { get; set; }
        public int DisplayOrder { get; set; }
        public string Active { get; set; }
        public string Modified { get; set; }
    }
}
