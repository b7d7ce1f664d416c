namespace MainModule.Drop
{
    /// <summary>
    /// Pay type codes stored in Invoice.PaymentType / DepositType and Income.PayType:
    /// 1 cash, 2 card, 3 check, 4 cash+card, 5 cash+check, 6 card+check, 7 all three, 0 none;
    /// 10 on the customer's own account, 11 on a group account.
    /// </summary>
    public enum PaymentTypes
    {
        No_Payment = 0,
        Cash = 1,
        CreditCard = 2,
        Check = 3,
        Cash_CreditCard = 4,
        Cash_Check = 5,
        CreditCard_Check = 6,
        Multi_Payment = 7,
        Store_Account = 10,
        Invoice_Account = 11
    }
}
