using System;

namespace MainModule.Model
{
    /// <summary>
    /// One invoice as the reports and summary lists show it. The _STR members hold the amounts
    /// already formatted for display; Date1 and Date2 are the dates as text.
    /// </summary>
    public class Invoice
    {
        public int ID { get; set; }
        public Guid GUID_ID { get; set; }
        public int InvoiceNum { get; set; }
        public int CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public string Address { get; set; }
        public string Route { get; set; }
        public string RackNo { get; set; }
        public int Pieces { get; set; }
        public int Pound { get; set; }
        public int Visit { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal Amount { get; set; }
        public decimal Balance { get; set; }
        public decimal CoinCost { get; set; }
        public string Amount_STR { get; set; }
        public string Balance_STR { get; set; }
        public string Deposit_STR { get; set; }
        public int DepositType { get; set; }
        public int PaymentType { get; set; }
        public string Date1 { get; set; }
        public string Date2 { get; set; }
        public DateTime DropDate { get; set; }
        public string DropTime { get; set; }
        public int DropEmpID { get; set; }
        public string EmployeeName { get; set; }
        public DateTime PickupDate { get; set; }
        public string PickupTime { get; set; }
        public int PickupEmpID { get; set; }
        public int Emp2ID { get; set; }
        public int Emp3ID { get; set; }
        public int Emp4ID { get; set; }
        public string Emp2 { get; set; }
        public string Emp3 { get; set; }
        public string Emp4 { get; set; }
        public string InDate { get; set; }
        public string OutDate { get; set; }
        public string DeliveryStatus { get; set; }
        public int IntCom3 { get; set; }
        public int isAccountInvoice { get; set; }
        public string StrCom4 { get; set; }
    }
}
