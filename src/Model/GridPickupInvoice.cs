/*
 * Carries one invoice row for the pickup and history grids as settable properties with no logic or
 * checks, so every value is whatever the filling screen assigns, and unset members stay null,
 * zero, Guid.Empty or DateTime.MinValue.
 */
using System;

namespace MainModule.Model
{
    /// <summary>
    /// One invoice row of the pickup and history grids. Several members are display text built
    /// by the screen (InvoiceNoStatus, DropDateDueDate, PiecesRemaining, AmountBalance, ...);
    /// the plain amounts beside them are what the screen computes with.
    /// </summary>
    public class GridPickupInvoice
    {
        public int PID { get; set; }
        public Guid InvoiceGuid { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceNoStatus { get; set; }
        public string InvoiceStatus { get; set; }
        public int InvoiceStatusCode { get; set; }
        public int Version { get; set; }
        public bool IsStorage { get; set; }
        public string RackNo { get; set; }
        /// <summary>
        /// DropDateDueDate is display text, while DropDateOnly keeps the drop date as a DateTime.
        /// </summary>
        public string DropDateDueDate { get; set; }
        public DateTime DropDateOnly { get; set; }
        public string DropOffDate { get; set; }
        public string PickUpDate { get; set; }
        public string DropEmployee { get; set; }
        public string PickupEmployee { get; set; }
        /// <summary>
        /// The piece counts are integers; PiecesRemaining is separate text that nothing here keeps
        /// in step with them.
        /// </summary>
        public int TotalPcs { get; set; }
        public int RemainPieces { get; set; }
        public int SplitPieces { get; set; }
        public string PiecesRemaining { get; set; }
        public int DCPCS { get; set; }
        public int ShirtPCS { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal Env { get; set; }
        public decimal Credit { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public decimal Prepaid { get; set; }
        public decimal Payment { get; set; }
        public decimal ZeroPay { get; set; }
        public decimal Surcharge1 { get; set; }
        /// <summary>
        /// AmountBalance is text set apart from Amount and Balance; changing one does not update
        /// the other.
        /// </summary>
        public string AmountBalance { get; set; }
        public int PayKinds { get; set; }
        public int PayType { get; set; }
        public string PayTypeString { get; set; }
        public string CheckNo { get; set; }
        public string StrCom4 { get; set; }
        public string InvoiceComment { get; set; }
    }
}
