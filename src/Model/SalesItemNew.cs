namespace MainModule.Model
{
    /// <summary>
    /// A sales item's ID and description, as text, for copying sales items between databases.
    /// </summary>
    public class SalesItemNew
    {
        public string SalesItemID { get; set; }
        public string SalesItemDesc { get; set; }
    }
}
