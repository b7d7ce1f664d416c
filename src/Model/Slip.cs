namespace MainModule.Model
{
    /// <summary>
    /// The totals of one invoice slip (main, laundry, household, alteration or wash-and-fold
    /// part of an order, or a sales receipt), filled by the screen from its lines before the slip
    /// is saved and printed.
    /// </summary>
    public class Slip
    {
        public int InvoiceStatusCode { get; set; }
        public int Pieces { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Credit { get; set; }
        public decimal Upcharge { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal EnvCharge { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }

        public int DepositType { get; set; }
        public decimal DepositCash { get; set; }
        public decimal DepositCheck { get; set; }
        public decimal DepositCredit { get; set; }
        public decimal DepositZeropay { get; set; }

        public int PaymentType { get; set; }
        public decimal PaymentCash { get; set; }
        public decimal PaymentCheck { get; set; }
        public decimal PaymentCredit { get; set; }
        public decimal PaymentZeropay { get; set; }

        public int DCPcs { get; set; }
        public int LDPcs { get; set; }
        public int ALPcs { get; set; }
        public int POPcs { get; set; }
        public int OTPcs { get; set; }
        public int ShirtPcs { get; set; }
        public decimal DCAmt { get; set; }
        public decimal LDAmt { get; set; }
        public decimal ALAmt { get; set; }
        public decimal POAmt { get; set; }
        public decimal OTAmt { get; set; }
        public decimal ShirtAmt { get; set; }
    }
}
