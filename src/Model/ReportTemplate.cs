namespace MainModule.Model
{
    /// <summary>
    /// One row of a report or list grid. Each screen decides what its columns hold; they are
    /// filled as display text, except Column99, the check box column.
    /// </summary>
    public class ReportTemplate
    {
        public string Column00 { get; set; }
        public string Column01 { get; set; }
        public string Column02 { get; set; }
        public string Column03 { get; set; }
        public string Column04 { get; set; }
        public string Column05 { get; set; }
        public string Column06 { get; set; }
        public string Column07 { get; set; }
        public string Column08 { get; set; }
        public string Column09 { get; set; }
        public string Column10 { get; set; }
        public string Column11 { get; set; }
        public string Column12 { get; set; }
        public string Column13 { get; set; }
        public string Column14 { get; set; }
        public string Column91 { get; set; }
        public string Column92 { get; set; }
        public bool Column99 { get; set; }
    }
}
