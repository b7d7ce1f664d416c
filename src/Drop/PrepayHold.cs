namespace MainModule.Drop
{
    /// <summary>
    /// One prepayment taken while a drop-off is held (GlobalValue.PrepayHoldList): the invoice it
    /// belongs to, the amount and pay type, the cash, card and check parts, and whether it is the
    /// final payment of the hold.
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
