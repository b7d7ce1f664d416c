/*
 * Holds an ID, name, invoice number and file path together.
 */
namespace MainModule.Royal.Drop
{
    class HoldInvoice
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string InvoiceNo { get; set; }
        public string filePath { get; set; }
    }
}
