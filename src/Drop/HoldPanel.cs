
/*
 * Holds invoice and customer IDs alongside three WinForms Label references; it neither creates nor
 * updates those labels.
 */
namespace MainModule.Drop
{
	public class HoldPanel
	{
        public int InvoiceID { get; set; }
        public int CustomerID { get; set; }
        public System.Windows.Forms.Label InvoiceNoLabel { get; set; }
        public System.Windows.Forms.Label CustomerNameLabel { get; set; }
        public System.Windows.Forms.Label HoldDateLabel { get; set; }
        
	}
}
