using System;
using System.Collections.Generic;

namespace MainModule.Model
{
    /// <summary>
    /// An invoice picked up together with a new drop-off, with the items taken this time.
    /// PickupGrandTotal is the amount due for all the invoices picked up at once.
    /// </summary>
    public class InvoiceForPickup
    {
        public Guid ID { get; set; }
        public string InvoiceNo { get; set; }
        public decimal Balance { get; set; }
        public decimal PickupGrandTotal { get; set; }
        public List<ItemForPickup> itemsForPickup { get; set; } = new List<ItemForPickup>();
    }

    /// <summary>
    /// One item of an invoice being picked up: its invoiceItem row, and the payment and pieces
    /// taken for it this time.
    /// </summary>
    public class ItemForPickup
    {
        public Guid ID { get; set; }
        public decimal ThisTimePayment { get; set; }
        public int ThisTimePickedupPcs { get; set; }
    }
}
