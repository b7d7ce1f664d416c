using System;
using System.Collections.Generic;
using MainModule.Common;
using MainModule.Model;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The shared data classes of MainModule.Model: the invoice type a slip saves, the pieces of
    /// a sales line, copying an order through CloneClass, and the database calls without a
    /// database. The connection string is static, so these tests run in the "Settings"
    /// collection, one at a time with the other tests that change shared settings.
    /// </summary>
    [Collection("Settings")]
    public class ModelTests
    {
        [Fact]
        public void Slip_InvoiceType_HasALetterForEachDepartmentWithPieces()
        {
            // One letter for each department with pieces, always in the order D, L, A, P, O, S, W,
            // whatever order the counts are set in.
            Slip slip = new Slip { DCPcs = 2, ShirtPcs = 5, WFPcs = 1 };
            Assert.Equal("DSW", slip.InvoiceType());

            Slip everything = new Slip { DCPcs = 1, LDPcs = 1, ALPcs = 1, POPcs = 1, OTPcs = 1, ShirtPcs = 1, WFPcs = 1 };
            Assert.Equal("DLAPOSW", everything.InvoiceType());
        }

        [Fact]
        public void Slip_InvoiceType_IsEmptyWithoutPieces()
        {
            // Amounts alone add no letter, so a slip with no pieces gives an empty type.
            Slip slip = new Slip { DCAmt = 12.50m, Amount = 12.50m };
            Assert.Equal("", slip.InvoiceType());
        }

        [Fact]
        public void SalesSlipItem_TotalPieces_FollowsTheQuantity()
        {
            // TotalPieces follows Quantity × UnitPiece each time it is read: 1 × 3 = 3, then 2 × 3
            // = 6.
            SalesSlipItem item = new SalesSlipItem { Quantity = 1, UnitPiece = 3 };
            Assert.Equal(3, item.TotalPieces);

            item.Quantity = item.Quantity + 1;
            Assert.Equal(6, item.TotalPieces);
        }

        [Fact]
        public void DeepClone_CopiesAnOrderWithItsAlterations()
        {
            Slip slip = new Slip { InvoiceNum = 1052, DCPcs = 1, Amount = 20.00m };
            SlipItem item = new SlipItem { ItemDescription = "PANTS", Quantity = 1 };
            item.listAlterationItemOptions = new List<AlterationOption> { new AlterationOption { OptionID = 7, Description = "Hem", UnitPrice = 8.00m, Quantity = 1, Price = 8.00m } };
            CustomerSimply customer = new CustomerSimply { ID = 42, LastName = "SMITH", DiscountDC = 10 };

            Slip slipCopy = CloneClass.DeepClone(slip);
            SlipItem itemCopy = CloneClass.DeepClone(item);
            CustomerSimply customerCopy = CloneClass.DeepClone(customer);

            Assert.Equal(1052, slipCopy.InvoiceNum);
            Assert.Equal("D", slipCopy.InvoiceType());
            AlterationOption alteration = Assert.Single(itemCopy.listAlterationItemOptions);
            // NotSame shows that the alteration is copied rather than shared with the original
            // line.
            Assert.NotSame(item.listAlterationItemOptions[0], alteration);
            Assert.Equal("Hem", alteration.Description);
            Assert.Equal(8.00m, alteration.Price);
            Assert.Equal(10, customerCopy.DiscountDC);

            customerCopy.DiscountDC = 0;
            Assert.Equal(10, customer.DiscountDC);
        }

        [Fact]
        public void Employee_DefaultEmployee_WithoutADatabase_IsMinusOne()
        {
            string saved = DBConnectionInfo.dbConnectionString;
            // With an empty connection string getDefaultEmployee returns -1 instead of throwing.
            // The finally puts the shared static string back for the tests that follow.
            DBConnectionInfo.dbConnectionString = "";
            try
            {
                Assert.Equal(-1, new Employee().getDefaultEmployee());
            }
            finally
            {
                DBConnectionInfo.dbConnectionString = saved;
            }
        }
    }
}
