namespace MainModule.Drop.Summary
{
    /// <summary>
    /// A row of the Rack table: the invoice number and the rack it hangs on.
    /// </summary>
    public class RackWithCustomerInFo
    {
        public int InvoiceNo { get; set; }
        public string RackNo { get; set; }
    }
}
