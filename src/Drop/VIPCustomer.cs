using System.Windows.Controls;

namespace MainModule.Drop
{
    /// <summary>
    /// One VIP customer as read from the Customer table: ID, "Last, First" and the phone number.
    /// </summary>
    public class VIPCustomer
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string PhoneNo { get; set; }
    }

    /// <summary>
    /// One tile of the VIP screen: the three labels it shows and the customer ID it holds (-1
    /// for an empty tile).
    /// </summary>
    public class VIPCustomerControl
    {
        public int ID { get; set; }
        public Label lblName { get; set; }
        public Label lblPhone { get; set; }
        public Label lblAmt { get; set; }
    }
}
