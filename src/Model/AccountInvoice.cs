namespace MainModule.Model
{
    /// <summary>
    /// An invoice billed to a customer's account (a row of the AccountInvoice table).
    /// </summary>
    public class AccountInvoice
    {
    }
}
