namespace MainModule.Model
{
    /// <summary>
    /// A customer billed on account, as the account and batch credit screens list it. Amounts
    /// and dates are display text. Sel marks the customers picked for printing, mailing or
    /// charging; CustomerKey and the tokens are the stored card used for batch charges.
    /// </summary>
    public class AccountCustomer
    {
        public int CustomerID { get; set; }
        public bool Sel { get; set; }
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string ShipToAddressLine1 { get; set; }
        public string ShipToAddressLine2 { get; set; }
        public string AddressZipcode { get; set; }
        public string Email { get; set; }
        public string AccountInfo { get; set; }
        public string Balance { get; set; }
        public string LastPaidDate { get; set; }
        public string LastPayment { get; set; }
        public string CustomerKey { get; set; }
        public string Token1 { get; set; }
        public string Token2 { get; set; }
        public string ExpDate { get; set; }
    }
}
