/*
 * Links a category ID and tax rate to the WPF button and label that display that category.
 */
using System.Windows.Controls;

namespace MainModule.Model
{
    public class CategoryButton
    {
        public int CategoryID { get; set; }
        public Button ButtonControl { get; set; }
        public Label Description { get; set; }
        public double TaxRate { get; set; }

        public CategoryButton()
        {
        }
    }
}
