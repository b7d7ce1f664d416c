using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml.Linq;
using MainModule.Common;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The shared helpers of MainModule.Common: settings into Options and the other setting
    /// classes, the encryption pair, the date and text helpers, raw printing and cloning.
    /// The setting classes are static, so every test class that loads settings belongs to the
    /// "Settings" collection and runs one at a time.
    /// </summary>
    [Collection("Settings")]
    public class CommonTests
    {
        /// <summary>
        /// Builds a table with the three columns the settings reader is given: OrderNo, Value and
        /// Comment. A row that gives only OrderNo and Value gets an empty Comment.
        /// </summary>
        private static DataTable settingTable(params object[][] rows)
        {
            DataTable table = new DataTable();
            table.Columns.Add("OrderNo", typeof(int));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("Comment", typeof(string));
            foreach (object[] row in rows)
                table.Rows.Add(row[0], row[1], row.Length > 2 ? row[2] : "");
            return table;
        }

        [Fact]
        public void SettingValues_GoToTheMembersTheirOrderNoNames()
        {
            // Each OrderNo lands in one member, and the row for OrderNo 1 also carries its Comment
            // into BusinessInfo.Comment. Each member turns the text into its own type: "7" becomes
            // 7.0, "0.15" becomes 0.15m, and "1010" and "0" stay text.
            GlobalModules.setSettingValues(settingTable(
                new object[] { 1, "SAMPLE SHOP", "Counter" },
                new object[] { 35, "1" },
                new object[] { 39, "1" },
                new object[] { 61, "0.15" },
                new object[] { 85, "7" },
                new object[] { 99, "1010" },
                new object[] { 131, "0" },
                new object[] { 164, "shop@example.com" },
                new object[] { 165, "secret" },
                new object[] { 166, "smtp.example.com" },
                new object[] { 167, "587" },
                new object[] { 902, "5" },
                new object[] { 928, "2" }));

            Assert.Equal("SAMPLE SHOP", BusinessInfo.BusinessName);
            Assert.Equal("Counter", BusinessInfo.Comment);
            Assert.Equal(1, SettingInfo.InvoiceType);
            Assert.Equal(1, Options.Keyboard);
            Assert.Equal(0.15m, Options.SameDaySurchargeValue);
            Assert.Equal(7.0, Options.dEnvRate);
            Assert.Equal("1010", Options.SeperateInvoice);
            Assert.Equal("0", SettingInfo.TagShirtPrint);
            Assert.Equal(5, MenuOptions.MenuC2);
            Assert.Equal(2, MenuOptions.MenuMR1);
            Assert.Equal("shop@example.com", EmailInfo.SenderEmail);
            Assert.Equal("secret", EmailInfo.EmailPassword);
            Assert.Equal("smtp.example.com", EmailInfo.SMTPserver);
            Assert.Equal("587", EmailInfo.SMTPport);
        }

        [Fact]
        public void StatementKinds_AreNumberedAsTheStatementCallersPassThem()
        {
            // The account screen passes 1 to view, 2 to print and save, 3 to save (and e-mail).
            Assert.Equal(new[] { 1, 2, 3 }, new[] { (int)GlobalVariables.statementKinds.view,
                (int)GlobalVariables.statementKinds.printSave, (int)GlobalVariables.statementKinds.save });
        }

        [Fact]
        public void SettingValues_ANumberSettingThatIsNoNumberKeepsItsValue()
        {
            // The second load gives text that is not a number. The member keeps the 4 from the
            // first load instead of being reset.
            GlobalModules.setSettingValues(settingTable(new object[] { 73, "4" }));
            GlobalModules.setSettingValues(settingTable(new object[] { 73, "four" }));

            Assert.Equal(4, Options.EndBlankLinesForCustomer);
        }

        [Fact]
        public void SettingValues_NoStoredValueTurnsTheLicenceOn()
        {
            GlobalModules.setSettingValues(settingTable(new object[] { 57, "0" }, new object[] { 24, "1" }));
            Assert.False(Options.edcLicense);
        }

        [Fact]
        public void SettingValues_SmsAccountStoredEncryptedIsDecrypted()
        {
            // The account is stored through EncryptString and comes back as plain text. An empty
            // stored token comes back empty.
            GlobalModules.setSettingValues(settingTable(
                new object[] { 154, CommonModule.EncryptString("AC123") },
                new object[] { 155, "" }));

            Assert.Equal("AC123", Options.SMS_SID);
            Assert.Equal("", Options.SMS_AuthToken);
        }

        [Fact]
        public void LocalSettings_OverrideTheStationsPrinterTerminalAndDisplay()
        {
            // The XML element names differ from the members: tagPrinterPort goes to
            // TagPrinterOption, tagPrinterModel to TagPrinterName and swiperIntegration to
            // CCIntegration. The values land in the shared SettingInfo and Options too, not only
            // in localSettingInfo.
            XDocument xDoc = XDocument.Parse(
                "<localSetting><machineID>02</machineID><InvoicePrinterName>POS-80</InvoicePrinterName>" +
                "<tagPrinterPort>S3</tagPrinterPort><tagPrinterModel>Star700</tagPrinterModel>" +
                "<swiperIntegration>1</swiperIntegration><secondDisplay>1</secondDisplay>" +
                "<invoicePrinterColumns>42</invoicePrinterColumns></localSetting>");

            GlobalModules.setLocalSettingValues(xDoc);

            Assert.Equal("02", localSettingInfo.machineID);
            Assert.Equal("POS-80", localSettingInfo.InvoicePrinterName);
            Assert.Equal("POS-80", SettingInfo.InvoicePrinterName);
            Assert.Equal("S3", SettingInfo.TagPrinterOption);
            Assert.Equal("Star700", SettingInfo.TagPrinterName);
            Assert.Equal("1", SettingInfo.CCIntegration);
            Assert.Equal(1, Options.SecondDisplay);
            Assert.Equal("42", SettingInfo.InvoicePrinterCols);
        }

        [Fact]
        public void EncryptString_IsReversedByDecryptString()
        {
            // The ö and the spaces check that text beyond plain ASCII letters survives the round
            // trip.
            string secret = "p@ss wörd 123";
            string stored = CommonModule.EncryptString(secret);

            Assert.NotEqual(secret, stored);
            Assert.True(stored.Length <= 100);
            Assert.Equal(secret, CommonModule.DecryptString(stored));
        }

        [Fact]
        public void DecryptString_RejectsTextItDidNotMake()
        {
            // Text that EncryptString did not make must throw rather than come back as some other
            // string.
            Assert.ThrowsAny<Exception>(() => CommonModule.DecryptString("not encrypted"));
        }

        [Fact]
        public void StartOfWeek_IsTheSundayBeforeAtMidnight()
        {
            // 13 December 2026 is a Sunday. A Wednesday afternoon, the Sunday itself and the
            // Saturday just before midnight all give that Sunday at 00:00, so a week runs Sunday
            // to Saturday.
            Assert.Equal(new DateTime(2026, 12, 13), GlobalModules.StartOfWeek(new DateTime(2026, 12, 16, 15, 30, 0)));
            Assert.Equal(new DateTime(2026, 12, 13), GlobalModules.StartOfWeek(new DateTime(2026, 12, 13, 8, 0, 0)));
            Assert.Equal(new DateTime(2026, 12, 13), GlobalModules.StartOfWeek(new DateTime(2026, 12, 19, 23, 59, 0)));
        }

        [Fact]
        public void FirstDayOfCurrentWeek_IsThisWeeksSunday()
        {
            DateTime first = GlobalModules.FirstDayOfCurrentWeek();

            Assert.Equal(DayOfWeek.Sunday, first.DayOfWeek);
            Assert.Equal(TimeSpan.Zero, first.TimeOfDay);
            // On any day the result is today or up to six days back.
            Assert.InRange((DateTime.Today - first).TotalDays, 0, 6);
        }

        [Fact]
        public void GetMonthDifference_CountsCalendarMonths()
        {
            // Only year and month count, not days: 31 Jan to 1 Feb is 1, and 1 Jan to 31 Jan is 0.
            // Across a year, (2026 − 2025) × 12 + (1 − 12) = 1, and a later first date gives a
            // negative count.
            Assert.Equal(0, GlobalModules.GetMonthDifference(new DateTime(2026, 1, 1), new DateTime(2026, 1, 31)));
            Assert.Equal(1, GlobalModules.GetMonthDifference(new DateTime(2026, 1, 31), new DateTime(2026, 2, 1)));
            Assert.Equal(1, GlobalModules.GetMonthDifference(new DateTime(2025, 12, 20), new DateTime(2026, 1, 5)));
            Assert.Equal(-1, GlobalModules.GetMonthDifference(new DateTime(2026, 2, 1), new DateTime(2026, 1, 31)));
        }

        [Fact]
        public void IsNumeric_FollowsTheNumberStyle()
        {
            // A ten-digit phone number counts as a number. 12.50 passes under Number but not under
            // Integer, which allows no decimal point. Empty text is never a number.
            Assert.True(GlobalModules.isNumeric("2125551234", NumberStyles.Number));
            Assert.True(GlobalModules.isNumeric("12.50", NumberStyles.Number));
            Assert.False(GlobalModules.isNumeric("12.50", NumberStyles.Integer));
            Assert.False(GlobalModules.isNumeric("Smith", NumberStyles.Number));
            Assert.False(GlobalModules.isNumeric("", NumberStyles.Number));
        }

        [Fact]
        public void UppercaseWords_GivesTitleCase()
        {
            // Every word gets a capital first letter and lower case after it, including a word
            // after a comma.
            Assert.Equal("Smith, John", GlobalModules.UppercaseWords("SMITH, JOHN"));
            Assert.Equal("Mary Ann Lee", GlobalModules.UppercaseWords("mary ann lee"));
            Assert.Equal("", GlobalModules.UppercaseWords(""));
        }

        [Fact]
        public void UppercaseFirst_ChangesOnlyTheFirstLetter()
        {
            // Only the first character changes and the rest keeps its case. Null gives an empty
            // string, not null.
            Assert.Equal("McDonald", GlobalModules.UppercaseFirst("mcDonald"));
            Assert.Equal("", GlobalModules.UppercaseFirst(null));
        }

        [Fact]
        public void RawPrinter_ReportsFailureWithoutThePrinter()
        {
            // With no printer of that name PrintString returns false instead of throwing, so this
            // runs on a machine without a receipt printer.
            Assert.False(RawPrinterHelper.PrintString("No Such Printer", RawPrinterHelper.escClear + "TEST\n" + RawPrinterHelper.escCutPaperAfterFeed));
        }

        [Serializable]
        private class Ticket
        {
            public string No;
            /// <summary>
            /// The list field lets the clone test tell a copied list from a shared one.
            /// </summary>
            public List<string> Items = new List<string>();
        }

        [Fact]
        public void DeepClone_CopiesTheListsWhileCloneObjectSharesThem()
        {
            Ticket ticket = new Ticket { No = "101" };
            ticket.Items.Add("Shirt");

            Ticket deep = CloneClass.DeepClone(ticket);
            Ticket shallow = CloneClass.CloneObject(ticket);
            // Items changes only after both copies exist. The deep copy keeps one item; the
            // shallow copy sees both because it shares the list, though it is a new object.
            ticket.Items.Add("Pants");

            Assert.Equal("101", deep.No);
            Assert.Single(deep.Items);
            Assert.Equal(2, shallow.Items.Count);
            Assert.NotSame(ticket, shallow);
        }
    }
}
