namespace MainModule.Drop
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The value itself, or the type's default (Nothing) when it is null.
        /// </summary>
        public static T IfNullThenNothing<T>(this T value)
        {
            return value == null ? default(T) : value;
        }
    }
}
