namespace MainModule.View
{
    /// <summary>
    /// Options.ShowSummary (setting 22): 1 shows the employee's summary at clock-out.
    /// </summary>
    public enum OnOff
    {
        On = 1
    }

    /// <summary>
    /// Options.BusinessModel (setting 93): 10 is the sales item (grocery) store.
    /// </summary>
    public enum POSCategory
    {
        Grocery = 10
    }
}
