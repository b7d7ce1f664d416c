using System;

namespace MainModule.Model
{
    /// <summary>
    /// One line of a sales receipt. The sales screen keeps TotalAmount and Tax up to date as the
    /// quantity changes.
    /// </summary>
    public class SalesSlipItem
    {
        public Guid ID { get; set; }
        public int SerialNo { get; set; }
        public int ItemID { get; set; }
        public string ItemDescription { get; set; }
        public int Quantity { get; set; }
        public int UnitPiece { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal Discount { get; set; }
        public decimal TaxRate { get; set; }
        public decimal Tax { get; set; }

        /// <summary>
        /// The pieces the line stands for: each of Quantity counts UnitPiece pieces.
        /// </summary>
        public int TotalPieces
        {
            get { return Quantity * UnitPiece; }
        }
    }
}
