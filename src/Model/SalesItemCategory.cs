namespace MainModule.Model
{
    /// <summary>
    /// One sales item category: its tax rate applies to its items when above zero, and ColorCode
    /// is the colour of its buttons.
    /// </summary>
    public class SalesItemCategory
    {
        public int ID { get; set; }
        public string Description { get; set; }
        public double TaxRate { get; set; }
        public string ColorCode { get; set; }
    }
}
