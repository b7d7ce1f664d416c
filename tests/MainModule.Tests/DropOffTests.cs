using System;
using System.Collections.Generic;
using MainModule.Common;
using MainModule.Model;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The drop-off keeps backups of the ticket through CloneClass.DeepClone: before a prepay
    /// discount it copies every line and the ticket, and puts the copies back when the deposit is
    /// short or the prepay is cancelled; on load it keeps a copy of the customer.
    /// </summary>
    public class DropOffTests
    {
        /// <summary>
        /// The amounts add up: 10.00 + 1.50 upcharge − 2.30 discount + 0.74 tax = 9.94, the
        /// FinalPrice and DCAmount.
        /// </summary>
        private static SlipItem line()
        {
            SlipItem item = new SlipItem
            {
                ID = Guid.NewGuid(),
                ItemDescription = "Shirt",
                Quantity = 2,
                Subtotal = 10.00m,
                Upcharge = 1.50m,
                Discount = 2.30m,
                Tax = 0.74m,
                FinalPrice = 9.94m,
                DCAmount = 9.94m,
                listSlipItemOptions = new List<SlipItemOption>
                {
                    new SlipItemOption { Description = "Starch", Quantity = 2, Subtotal = 1.50m, UnitPrice = 0.75m }
                },
                listAlterationItemOptions = new List<AlterationOption>()
            };
            return item;
        }

        [Fact]
        public void LineBackup_KeepsAmountsAndUpchargesWhenTheLineIsDiscounted()
        {
            SlipItem item = line();

            // Taken before any change, as the drop-off does. The backup must share nothing with
            // the line, including the option list and its items.
            SlipItem backup = CloneClass.DeepClone(item);

            // The prepay discount then changes the line and its upcharges.
            item.Discount = 5.00m;
            item.FinalPrice = 7.24m;
            item.listSlipItemOptions[0].Subtotal = 0m;
            // An option is added as well as changed, so the test also shows that the list itself
            // was copied and not just its items.
            item.listSlipItemOptions.Add(new SlipItemOption { Description = "Box" });

            Assert.Equal(2.30m, backup.Discount);
            Assert.Equal(9.94m, backup.FinalPrice);
            Assert.Equal(0.74m, backup.Tax);
            Assert.Equal(9.94m, backup.DCAmount);
            Assert.Single(backup.listSlipItemOptions);
            Assert.Equal(1.50m, backup.listSlipItemOptions[0].Subtotal);
            // The copy keeps the line's ID rather than getting a new one.
            Assert.Equal(item.ID, backup.ID);
        }

        [Fact]
        public void TicketBackup_KeepsTheTotalsWhenThePrepayDiscountChangesThem()
        {
            // 11.50 − 2.30 + 0.74 = 9.94, the Amount and the Balance.
            Slip slip = new Slip
            {
                ID = Guid.NewGuid(),
                Pieces = 2,
                Subtotal = 11.50m,
                Discount = 2.30m,
                Tax = 0.74m,
                Amount = 9.94m,
                Balance = 9.94m,
                DueDate = new DateTime(2026, 12, 17, 17, 0, 0)
            };

            Slip backup = CloneClass.DeepClone(slip);
            slip.Discount = 5.00m;
            slip.Amount = 7.24m;

            Assert.Equal(2.30m, backup.Discount);
            Assert.Equal(9.94m, backup.Amount);
            Assert.Equal(9.94m, backup.Balance);
            Assert.Equal(new DateTime(2026, 12, 17, 17, 0, 0), backup.DueDate);
        }

        [Fact]
        public void CustomerBackup_IsTakenWhenTheScreenLoads()
        {
            CustomerSimply customer = new CustomerSimply { ID = 7, LastName = "Smith", FirstName = "Ann", PhoneArea = "555" };

            CustomerSimply backup = CloneClass.DeepClone(customer);
            customer.LastName = "Smyth";

            Assert.Equal(7, backup.ID);
            Assert.Equal("Smith", backup.LastName);
        }
    }
}
