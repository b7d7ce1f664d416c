namespace MainModule.Model
{
    /// <summary>
    /// One preset discount or coupon button (DiscountReserved table). Basis says whether
    /// DiscountNo is a percent or a dollar amount; AppliedAmount is the amount it comes to on the
    /// order at hand.
    /// </summary>
    public class DiscountReserved
    {
        public enum BASIS
        {
            Percent = 1,
            Dollar = 2
        }

        public enum KINDS
        {
            DISCOUNT = 1,
            COUPON = 2
        }

        public int ID { get; set; }
        public string DiscountName { get; set; }
        public string DiscountNo { get; set; }
        public int ButtonIndex { get; set; }
        public bool Disable { get; set; }
        public int Basis { get; set; }
        public int Kinds { get; set; }
        public bool Active { get; set; }
        public string ExtStr1 { get; set; }
        public decimal AppliedAmount { get; set; }
    }
}
