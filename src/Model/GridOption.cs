namespace MainModule.Model
{
    /// <summary>
    /// One row of an item's upcharge list on the price setup screen (ItemUpcharge table). Modified
    /// is 1 once the row has been changed on screen.
    /// </summary>
    public class GridOption
    {
        public int PID { get; set; }
        public int DisplayOrder { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public string Piece { get; set; }
        public int Specific { get; set; }
        public int Modified { get; set; }
        public int DropItemID { get; set; }
    }
}
