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
}
