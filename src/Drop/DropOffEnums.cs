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

    /// <summary>
    /// Pay types of a payment: 1 cash, 2 credit card, 3 check.
    /// </summary>
    public enum PayTypes
    {
        CASH = 1,
        CreditCard = 2,
        Check = 3
    }

    /// <summary>
    /// Kinds of the history log lines that name a module, in the order of the log kinds
    /// (1 drop-off, 2 pickup, 3 customer).
    /// </summary>
    public enum ModuleList
    {
        Login = 0
    }

    /// <summary>
    /// Kind of the history log lines of payments (20, as the pickup and sales payments log).
    /// </summary>
    public enum HistoryLogHead
    {
        PAYMENT = 20
    }
}
