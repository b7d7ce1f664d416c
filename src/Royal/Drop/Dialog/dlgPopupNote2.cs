using System;

namespace MainModule.Drop
{
    /// <summary>
    /// The popup-note dialog for stores with a coupon plan: the same notes and visit count,
    /// with the customer's and the employee's names in the title.
    /// </summary>
    public class dlgPopupNote2 : dlgPopupNote
    {
        public string CustomerName { get; set; }
        public string EmployeeName { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Text = CustomerName + " - " + EmployeeName;
        }
    }
}
