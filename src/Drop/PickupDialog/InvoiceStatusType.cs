namespace MainModule.Drop
{
    /// <summary>
    /// Invoice.InvoiceStatusCode values for invoices still open: part of the pieces picked up, or
    /// dropped off with a price still to be set. 0 is a closed, priced invoice.
    /// </summary>
    public enum InvoiceStatusType
    {
        PartialPickup = 1,
        DroppedOff = 2
    }
}
