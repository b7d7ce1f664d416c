namespace MainModule.Model
{
    /// <summary>
    /// One upcharge or alteration line shown under an item in the drop-off grid, as text.
    /// </summary>
    public class GridItemOption
    {
        public string Quantity { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
    }
}
