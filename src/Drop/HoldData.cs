
/*
 * Plain field container for an invoice and its customer, with no behaviour.
 */
namespace MainModule.Drop
{
    public class HoldData
    {
        public int InvoiceID;
        public int CustomerID;
        public string InvoiceNo;
        public string CustomerName;
        public string HoldDate;
    }
}
