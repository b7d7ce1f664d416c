using System.Windows.Controls;

namespace MainModule.Model
{
    /// <summary>
    /// Links a sales item to the button and labels that show it on the sales screen.
    /// </summary>
    public class SalesItemButton
    {
        public int ID { get; set; }
        public int CategoryID { get; set; }
        public Button ButtonControl { get; set; }
        public TextBlock Description { get; set; }
        public Label Price { get; set; }
        public Label Stock { get; set; }
        public int Pieces { get; set; }
        public double TaxRate { get; set; }
    }
}
