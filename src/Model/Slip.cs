using System;

namespace MainModule.Model
{
    /// <summary>
    /// The header of one invoice slip (main, laundry, household, alteration or wash-and-fold
    /// part of an order, or a sales receipt): the totals the screen sums from its lines, the
    /// deposit and payment, and the flags and dates saved with the invoice row.
    /// </summary>
    [Serializable]
    public class Slip
    {
        public Guid ID { get; set; }
        public int InvoiceNum { get; set; }
        public int CustomerID { get; set; }
        public int InvoiceStatusCode { get; set; }
        public DateTime DropDate { get; set; }
        public DateTime DueDate { get; set; }
        public int DropEmpID { get; set; }
        public DateTime PickupDate { get; set; }
        public int PickupEmpID { get; set; }
        public int Pieces { get; set; }
        public int RemainPieces { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Credit { get; set; }
        public decimal Upcharge { get; set; }
        public decimal Discount { get; set; }
        public decimal PickupDiscount { get; set; }
        public decimal Tax { get; set; }
        public decimal EnvCharge { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public decimal AccountBalance { get; set; }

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

        public decimal Surcharge1 { get; set; }
        public int Surcharge1Status { get; set; }
        public decimal Surcharge2 { get; set; }
        public int Surcharge2Status { get; set; }
        public decimal Surcharge3 { get; set; }
        public int Surcharge3Status { get; set; }

        public int DCPcs { get; set; }
        public int LDPcs { get; set; }
        public int ALPcs { get; set; }
        public int POPcs { get; set; }
        public int OTPcs { get; set; }
        public int ShirtPcs { get; set; }
        public int WFPcs { get; set; }
        public decimal DCAmt { get; set; }
        public decimal LDAmt { get; set; }
        public decimal ALAmt { get; set; }
        public decimal POAmt { get; set; }
        public decimal OTAmt { get; set; }
        public decimal ShirtAmt { get; set; }
        public decimal WFAmt { get; set; }

        public bool IsDelivery { get; set; }
        public bool IsBilled { get; set; }
        public bool IsCharged { get; set; }
        public bool IsStorage { get; set; }
        public DateTime StorageDueDate { get; set; }
        public bool IsTextService { get; set; }
        public string InvoiceMemo { get; set; }
        public string StrCom1 { get; set; }
        public string StrCom5 { get; set; }
        public int IntCom1 { get; set; }
        public int IntCom2 { get; set; }
        public int IntCom3 { get; set; }

        /// <summary>
        /// The kinds of work on the slip, saved in the invoice's StrCom4: one letter for each
        /// department that has pieces, in the order D (dry clean), L (laundry), A (alteration),
        /// P (press only), O (others), S (shirts), W (wash and fold). A slip with dry cleaning and
        /// shirts gives "DS"; a slip with no pieces gives "".
        /// </summary>
        public string InvoiceType()
        {
            string type = "";
            if (DCPcs > 0) type += "D";
            if (LDPcs > 0) type += "L";
            if (ALPcs > 0) type += "A";
            if (POPcs > 0) type += "P";
            if (OTPcs > 0) type += "O";
            if (ShirtPcs > 0) type += "S";
            if (WFPcs > 0) type += "W";
            return type;
        }
    }
}
