/*
 * Plain data holder for an item priced by weight. It carries price-break text fields, tax
 * settings, display order, barcode, and a set of weighted amounts (tare, net, price, tax, total).
 * The only logic is an empty constructor, so every value comes from whoever fills the properties.
 */
namespace MainModule.Model
{
    public class ByPound
    {
        public int ItemID { get; set; }
        public string Description { get; set; }
        public string UpTolbs { get; set; }
        public string UpToPrice { get; set; }
        public string AdditionalPrice { get; set; }
        public bool Active { get; set; }
        public string Modified { get; set; }
        public double TaxRate { get; set; }
        public int DisplayOrder { get; set; }
        public string Barcode { get; set; }
        public decimal Tax { get; set; }
        public int ID { get; set; }
        public string AdditionalLbs { get; set; }
        public decimal Tare { get; set; }
        public decimal WeightedTotal { get; set; }
        public decimal WeightedNet { get; set; }
        public decimal WeightedPrice { get; set; }
        public decimal WeightedTax { get; set; }

        public ByPound()
        {

        }
    }
}
