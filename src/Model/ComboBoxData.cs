namespace MainModule.Model
{
    /// <summary>
    /// One choice of a combo box: Value is shown, ID is the selected value.
    /// </summary>
    public class ComboBoxData
    {
        public string ID { get; set; }
        public string Value { get; set; }
    }
}
