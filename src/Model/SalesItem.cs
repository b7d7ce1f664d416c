namespace MainModule.Model
{
    /// <summary>
    /// One row of the SalesItem table (goods sold over the counter): CategoryID is its
    /// SalesCategory and Price its SalesPrice.
    /// </summary>
    public class SalesItem
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public string UPC { get; set; }
        public int CategoryID { get; set; }
        public decimal Price { get; set; }
        public double TaxRate { get; set; }
        public int StockLevel { get; set; }
        public int DisplayOrder { get; set; }
    }
}
