using System;

namespace MainModule.Model
{
    /// <summary>
    /// One alteration chosen for an invoice line (kept in SlipItem.listAlterationItemOptions).
    /// Serializable because SlipItem, which holds it, is copied through serialization.
    /// </summary>
    [Serializable]
    public class AlterationOption
    {
        public int OptionID { get; set; }
        public string Description { get; set; }
        public string Comment { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Price { get; set; }
        public bool IsFuturePrice { get; set; }
    }
}
