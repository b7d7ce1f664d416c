using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using MainModule.Common;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The database script db/TalneNo.sql read through the program's own setting and discount
    /// readers.
    /// </summary>
    [Collection("Settings")]
    public class DbTests
    {
        // The script lies two folders above this test file: tests/MainModule.Tests/ -> db/.
        private static string readScript([CallerFilePath] string testFile = "")
        {
            string script = Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "db", "TalneNo.sql");
            return File.ReadAllText(script);
        }

        // The rows of the zSetting INSERT: (ID, OrderNo, 'GroupCode', 'Description', 'Value', N'Comment').
        private static DataTable settingRows(string script)
        {
            DataTable table = new DataTable();
            table.Columns.Add("OrderNo", typeof(int));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("Comment", typeof(string));
            string text = @"'((?:[^']|'')*)'";
            Regex row = new Regex(@"^\((\d+), (\d+), " + text + ", " + text + ", " + text + ", N" + text + @"\)[,;]$", RegexOptions.Multiline);
            foreach (Match m in row.Matches(script))
                table.Rows.Add(int.Parse(m.Groups[2].Value), m.Groups[5].Value.Replace("''", "'"), m.Groups[6].Value.Replace("''", "'"));
            return table;
        }

        [Fact]
        public void SettingRows_StartTheProgramUnlicensedOnTheStandardScreens()
        {
            DataTable rows = settingRows(readScript());
            Assert.True(rows.Rows.Count > 150);
            EmailInfo.SenderEmail = EmailInfo.EmailPassword = EmailInfo.SMTPserver = EmailInfo.SMTPport = null;

            GlobalModules.setSettingValues(rows);

            Assert.False(Options.edcLicense);
            Assert.Equal(0, Options.Version);
            Assert.Equal("101", Convert.ToString(rows.Select("OrderNo = 999")[0]["Value"]));
            Assert.Equal(@"c:\Backup\", SettingInfo.BackupDestination);
            Assert.Equal("We're not responsible for articles", Options.Endline1);
            Assert.Equal(new[] { "", "", "", "" }, new[] { EmailInfo.SenderEmail, EmailInfo.EmailPassword, EmailInfo.SMTPserver, EmailInfo.SMTPport });
        }

        [Fact]
        public void DiscountTable_HasEveryColumnTheDiscountReaderUses()
        {
            Match create = Regex.Match(readScript(), @"CREATE TABLE Discount \((.*?)\n\);", RegexOptions.Singleline);
            Assert.True(create.Success);
            DataTable table = new DataTable();
            foreach (Match column in Regex.Matches(create.Groups[1].Value, @"^\s+(\w+)\s+(\w+)", RegexOptions.Multiline))
            {
                string sqlType = column.Groups[2].Value;
                Type type = sqlType == "bit" ? typeof(bool) : sqlType == "money" ? typeof(decimal)
                    : sqlType.StartsWith("varchar") ? typeof(string) : typeof(int);
                table.Columns.Add(column.Groups[1].Value, type);
            }
            DataRow row = table.NewRow();
            foreach (DataColumn column in table.Columns)
                row[column] = column.DataType == typeof(bool) ? (object)true
                    : column.DataType == typeof(decimal) ? (object)12.5m
                    : column.DataType == typeof(string) ? (object)"" : (object)15;

            GlobalModules.setDiscountValues(row);

            Assert.Equal(15, Discount.DCPickup);
            Assert.Equal(15, Discount.ShirtPrepay);
            Assert.Equal(12.5m, Discount.ShirtPickupAmt);
            Assert.Equal(12.5m, Discount.MinAmount);
            Assert.True(Discount.boSunday);
            Assert.True(Discount.boPrepay);
        }
    }
}
