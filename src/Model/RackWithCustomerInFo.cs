namespace MainModule.Model
{
    /// <summary>
    /// A rack number that holds (part of) an invoice.
    /// </summary>
    public class RackWithCustomerInFo
    {
        public int InvoiceNo { get; set; }
        public string RackNo { get; set; }
    }
}
