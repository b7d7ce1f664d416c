using System;

namespace MainModule.Model
{
    /// <summary>
    /// One line of an invoice grid (drop-off, pickup, history, sales). Quantity, Price and
    /// Pieces are display text; on the pickup screens Pieces reads "picked/remaining".
    /// </summary>
    public class GridItem
    {
        public int Serial { get; set; }
        public Guid ItemID { get; set; }
        public string ItemCode { get; set; }
        public string Kinds { get; set; }
        public string Description { get; set; }
        public string ItemDescription { get; set; }
        public string Quantity { get; set; }
        public string Pieces { get; set; }
        public string Price { get; set; }
        public decimal UnitPrice { get; set; }
        public string NoPriceOption { get; set; }
        public bool IsSeperate { get; set; }
        public Guid InvoiceID { get; set; }
        public string InvoiceNo { get; set; }
        public string InvoiceDropDate { get; set; }
        public string InvoiceTotalPieces { get; set; }
        public int InvoiceRemainPieces { get; set; }
        public decimal InvoiceCredit { get; set; }
        public decimal InvoiceBalance { get; set; }
    }
}
