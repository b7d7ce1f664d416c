/*
 * Plain data holder: three public string fields, one record each.
 */
namespace MainModule.Drop
{
    public class RackNoList
    {
        public string InvoiceNo;
        public string RackNos;
        public string DCShirtCounts;
    }
}
