using System.Windows.Controls;

namespace MainModule.Model
{
    /// <summary>
    /// Links an item to the button, image and labels that show it on screen. ItemID and
    /// CategoryID are -1 while the button shows no item.
    /// </summary>
    public class ItemButton
    {
        public int ItemID { get; set; }
        public int CategoryID { get; set; }
        public Button ButtonControl { get; set; }
        public Image ButtonImage { get; set; }
        public string ButtonImagePath { get; set; }
        public TextBlock LabelDescription { get; set; }
        public Label LabelPrice { get; set; }
        public int Pieces { get; set; }
        public float TaxRate { get; set; }
        public decimal PriceGroupKids { get; set; }
    }
}
