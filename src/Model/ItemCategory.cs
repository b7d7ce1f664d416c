namespace MainModule.Model
{
    /// <summary>
    /// One row of the item category table: its name (the Description column), tax and
    /// environmental charge rates, and its place among the category buttons.
    /// </summary>
    public class ItemCategory
    {
        public string ID { get; set; }
        public string CategoryID { get; set; }
        public string CategoryName { get; set; }
        public float TaxRate { get; set; }
        public float EnvRate { get; set; }
        public string DisplayOrder { get; set; }
    }
}
