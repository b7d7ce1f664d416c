namespace MainModule.Drop
{
    /// <summary>
    /// Counts that a new ticket line starts with.
    /// </summary>
    public static class SharedInt
    {
        public const int ZERO = 0;
        public const int ONE = 1;
    }

    /// <summary>
    /// Invoice.DepositType when no deposit was taken (the pay types of a deposit are
    /// PayTypes: 1 cash, 2 credit card, 3 check).
    /// </summary>
    public static class DepositType
    {
        public const int NONE = 0;
    }
}
