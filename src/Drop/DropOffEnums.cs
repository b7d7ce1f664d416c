namespace MainModule.Drop
{
    /// <summary>
    /// The drop-off's service groups, numbered as the group buttons set Page_intCurrentGroup:
    /// DC 1, LD 2, AL 3, PO 4, OT 5.
    /// </summary>
    public enum EnumCatetoryID
    {
        DryCeaning = 1,
        LaundryShirts = 2,
        Alteration = 3,
        PickupDelivery = 4,
        Others = 5
    }

    /// <summary>
    /// Invoice.InvoiceStatusCode: 1 when an item's price is to be set later.
    /// </summary>
    public enum InvoiceStatusCode
    {
        PriceLater = 1
    }
}
