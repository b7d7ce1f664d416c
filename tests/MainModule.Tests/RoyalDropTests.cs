/*
 * Both checks run without a screen. The first builds a held ticket in memory and writes the slip
 * and its item list to two temporary files with XmlSerializer. It then reads both files back and
 * compares them field by field, including the option list nested inside the item. The second swaps
 * the shared static connection string for an empty one, calls GetAccountBalance, and puts the
 * saved string back in finally, because other tests read the same static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal.Drop;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// What the Royal drop-off rests on outside its screen: a held or parked ticket is written
    /// to XML files and read back into the screen, and the account balance comes from the
    /// GetAccountBalance procedure.
    /// </summary>
    public class RoyalDropTests
    {
        [Fact]
        public void HeldTicket_ComesBackWithItsItemsAndOptions()
        {
            // The slip's ID is kept so that both the restored slip and the item's InvoiceID can be
            // checked against it.
            Guid slipID = Guid.NewGuid();
            Slip slip = new Slip { ID = slipID, CustomerID = 42, InvoiceNum = 1052, DepositCash = 12.50m, InvoiceStatusCode = 2, IsStorage = true, InvoiceMemo = "STORAGE" };
            SlipItem item = new SlipItem { ID = Guid.NewGuid(), InvoiceID = slipID, ItemDescription = "PANTS - PRICE LATER", Quantity = 2, Pieces = 2, IsFuturePrice = true };
            item.listSlipItemOptions = new List<SlipItemOption> { new SlipItemOption { Description = "Hem", isFuturePrice = true, InvoiceItemID = item.ID } };

            // GetTempFileName creates each file empty. The writers below overwrite it, and finally
            // removes both files whether or not an assertion fails.
            string slipFile = Path.GetTempFileName();
            string itemsFile = Path.GetTempFileName();
            try
            {
                // The slip and the item list go through separate serializers to separate files, so
                // the link between them survives only as the InvoiceID value, not as an object
                // reference.
                using (TextWriter writer = new StreamWriter(slipFile))
                    new XmlSerializer(typeof(Slip)).Serialize(writer, slip);
                using (TextWriter writer = new StreamWriter(itemsFile))
                    new XmlSerializer(typeof(List<SlipItem>)).Serialize(writer, new List<SlipItem> { item });

                Slip restored;
                List<SlipItem> restoredItems;
                using (Stream stream = File.Open(slipFile, FileMode.Open))
                    restored = (Slip)new XmlSerializer(typeof(Slip)).Deserialize(stream);
                using (Stream stream = File.Open(itemsFile, FileMode.Open))
                    restoredItems = (List<SlipItem>)new XmlSerializer(typeof(List<SlipItem>)).Deserialize(stream);

                Assert.Equal(slipID, restored.ID);
                Assert.Equal(42, restored.CustomerID);
                Assert.Equal(1052, restored.InvoiceNum);
                Assert.Equal(12.50m, restored.DepositCash);
                Assert.Equal(2, restored.InvoiceStatusCode);
                Assert.True(restored.IsStorage);

                // Assert.Single checks that exactly one item came back and returns it for the
                // field checks that follow.
                SlipItem back = Assert.Single(restoredItems);
                Assert.Equal(slipID, back.InvoiceID);
                Assert.Equal("PANTS - PRICE LATER", back.ItemDescription);
                Assert.Equal(2, back.Quantity);
                Assert.True(back.IsFuturePrice);
                // The option list is serialized inside its item, so this shows that a list nested
                // two levels deep makes the round trip.
                SlipItemOption option = Assert.Single(back.listSlipItemOptions);
                Assert.Equal("Hem", option.Description);
                Assert.True(option.isFuturePrice);
                Assert.Equal(item.ID, option.InvoiceItemID);
            }
            finally
            {
                File.Delete(slipFile);
                File.Delete(itemsFile);
            }
        }

        [Fact]
        public void AccountBalance_WithoutADatabase_GivesTheFailureValueAndItsMessage()
        {
            // The connection string is a shared static, so its value is saved here and restored in
            // finally.
            string saved = DBConnectionInfo.dbConnectionString;
            DBConnectionInfo.dbConnectionString = "";
            try
            {
                decimal balance = StoredProcedures.GetAccountBalance(42);

                // The call is expected to return -9999999 and set ErrorMessage rather than throw,
                // and the message prefix names the procedure that failed.
                Assert.Equal(-9999999m, balance);
                Assert.StartsWith("GetAccountBalance : ", StoredProcedures.ErrorMessage);
            }
            finally
            {
                DBConnectionInfo.dbConnectionString = saved;
            }
        }
    }
}
