/*
 * Holds one invoice payment record as plain settable properties with no logic or validation, so
 * any relation between amounts, piece counts and tender fields depends on the callers.
 */
using System;

namespace MainModule.Drop
{
    public class InvoicePayment
    {
        public Guid ID { get; set; }
        public string InvoiceNo { get; set; }
        public decimal Payment { get; set; }
        public int PaymentType { get; set; }
        public int ThisTimePieces { get; set; }
        public bool Split { get; set; }
        public decimal Discount { get; set; }
        public decimal Credit { get; set; }
        public decimal Reward { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public int RemainPieces { get; set; }
        /// <summary>
        /// These tender amounts are stored separately and are not derived here from Payment or
        /// Amount.
        /// </summary>
        public decimal Cash { get; set; }
        public decimal CreditCard { get; set; }
        public decimal Check { get; set; }
        public decimal ZeroPay { get; set; }
        /// <summary>
        /// DropDate and TotalPieces are strings, unlike the int piece counts above.
        /// </summary>
        public string DropDate { get; set; }
        public string TotalPieces { get; set; }
    }
}
