using MainModule.Setup;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The account and price rules of the setup screens that live outside the WPF views: how an
    /// account payment is paid into the open invoices, and which Item column a price group edits.
    /// </summary>
    public class SetupTests
    {
        [Fact]
        public void SpreadPayment_PaysTheOldestInvoicesFirst()
        {
            decimal[] paid = dlgAccountPayment.SpreadPayment(25.00m, new[] { 10.00m, 20.00m, 5.00m });

            Assert.Equal(new[] { 10.00m, 15.00m, 0m }, paid);
        }

        [Fact]
        public void SpreadPayment_SkipsSettledInvoicesAndLeavesTheOverpaymentUnpaid()
        {
            decimal[] paid = dlgAccountPayment.SpreadPayment(20.00m, new[] { 0m, -5.00m, 8.00m });

            Assert.Equal(new[] { 0m, 0m, 8.00m }, paid);
        }

        [Fact]
        public void PriceColumn_FollowsThePriceGroupList()
        {
            Assert.Equal("Price", dlgChangeItemPrice.PriceColumn(0));
            Assert.Equal("PriceGroup3", dlgChangeItemPrice.PriceColumn(3));
            Assert.Equal("PriceGroup10", dlgChangeItemPrice.PriceColumn(10));
            Assert.Equal("PriceGroupPO", dlgChangeItemPrice.PriceColumn(11));
            Assert.Null(dlgChangeItemPrice.PriceColumn(-1));
        }
    }
}
