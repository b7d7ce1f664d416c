namespace MainModule.Model
{
    /// <summary>
    /// One row of the Item table as the drop-off and price setup screens hold it. Prices are kept
    /// as text formatted "0.00"; Price is the one the screen has chosen from the price groups.
    /// Modified is "1" once the row has been changed on screen.
    /// </summary>
    public class Item
    {
        public string ID { get; set; }
        public int ItemID { get; set; }
        public string CategoryID { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public string PrepayPrice { get; set; }
        public string PriceGroup1 { get; set; }
        public string PriceGroup2 { get; set; }
        public string PriceGroup3 { get; set; }
        public string PriceGroup4 { get; set; }
        public string PriceGroup5 { get; set; }
        public string PriceGroup6 { get; set; }
        public string PriceGroup7 { get; set; }
        public string PriceGroup8 { get; set; }
        public string PriceGroup9 { get; set; }
        public string PriceGroup10 { get; set; }
        public string PriceGroupPO { get; set; }
        public string PriceGroupKids { get; set; }
        public string Pieces { get; set; }
        public string ImagePath { get; set; }
        public int DisplayOrder { get; set; }
        public bool Tag { get; set; }
        public float TaxRate { get; set; }
        public string CreateDate { get; set; }
        public string CreateEmpID { get; set; }
        public bool Active { get; set; }
        public string Modified { get; set; }
    }
}
