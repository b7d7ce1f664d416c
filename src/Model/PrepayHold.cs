namespace MainModule.Model
{
    /// <summary>
    /// A prepayment held against an invoice until the drop-off is finished: the invoice number,
    /// the amount and how it was paid (cash, card, check). BoFinalTxn marks the last payment
    /// taken for the order.
    /// </summary>
    public class PrepayHold
    {
        public string HoldInvoice { get; set; }
        public decimal HoldAmount { get; set; }
        public int HoldPayType { get; set; }
        public decimal DecCash { get; set; }
        public decimal DecCreditcard { get; set; }
        public decimal DecCheck { get; set; }
        public bool BoFinalTxn { get; set; }
    }
}
