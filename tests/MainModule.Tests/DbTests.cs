using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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
            // CallerFilePath is the path of this source file when it was built, so the script is
            // found in the source tree, not in the output folder.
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
            // A quoted SQL string: any character but a quote, or a doubled quote standing for one.
            // The doubled quotes are undone with Replace below.
            string text = @"'((?:[^']|'')*)'";
            // A row must fill its own line and end in "," or ";", with ID, OrderNo, GroupCode,
            // Description, Value and N'Comment' in that order. Groups 2, 5 and 6 are OrderNo,
            // Value and Comment, and a row in any other shape is skipped without notice.
            Regex row = new Regex(@"^\((\d+), (\d+), " + text + ", " + text + ", " + text + ", N" + text + @"\)[,;]$", RegexOptions.Multiline);
            foreach (Match m in row.Matches(script))
                table.Rows.Add(int.Parse(m.Groups[2].Value), m.Groups[5].Value.Replace("''", "'"), m.Groups[6].Value.Replace("''", "'"));
            return table;
        }

        [Fact]
        public void SettingRows_StartTheProgramUnlicensedOnTheStandardScreens()
        {
            DataTable rows = settingRows(readScript());
            // More than 150 rows guards against the pattern matching almost nothing after the
            // script's layout changes.
            Assert.True(rows.Rows.Count > 150);
            // Set to null first, so the empty strings asserted below can only come from the
            // script's rows and not from an earlier test.
            EmailInfo.SenderEmail = EmailInfo.EmailPassword = EmailInfo.SMTPserver = EmailInfo.SMTPport = null;

            GlobalModules.setSettingValues(rows);

            Assert.False(Options.edcLicense);
            Assert.Equal(0, Options.Version);
            Assert.Equal("101", Convert.ToString(rows.Select("OrderNo = 999")[0]["Value"]));
            Assert.Equal(@"c:\Backup\", SettingInfo.BackupDestination);
            // The script holds We''re, so this also checks that the doubled quote is undone.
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
                // Only bit, money and varchar are mapped. Any other SQL type is taken as int.
                Type type = sqlType == "bit" ? typeof(bool) : sqlType == "money" ? typeof(decimal)
                    : sqlType.StartsWith("varchar") ? typeof(string) : typeof(int);
                table.Columns.Add(column.Groups[1].Value, type);
            }
            DataRow row = table.NewRow();
            // Each type gets one fixed value (true, 12.5m, empty text or 15), so the asserts show
            // which column type each Discount member is read from.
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

        private static string testFolder([CallerFilePath] string testFile = "")
        {
            return Path.GetDirectoryName(testFile);
        }

        // The tables that the code's own CREATE TABLE statements make (the Utility screen's
        // buttons; the login screen creates its own when they are missing) and the columns that
        // its ALTER TABLE ... ADD statements add: a new database has them from the start.
        [Fact]
        public void Script_CreatesTheTablesAndColumnsTheCodeCreatesItself()
        {
            // Table and column names are compared ignoring case.
            var tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            // A CREATE TABLE must start a line, and the lazy match ends it at the first line that
            // is only ");".
            foreach (Match t in Regex.Matches(readScript(), @"^CREATE TABLE (\w+) \((.*?)\n\);", RegexOptions.Multiline | RegexOptions.Singleline))
                tables[t.Groups[1].Value] = new HashSet<string>(Regex.Matches(t.Groups[2].Value, @"^\s+(\w+)\s", RegexOptions.Multiline)
                    .Cast<Match>().Select(c => c.Groups[1].Value), StringComparer.OrdinalIgnoreCase);

            // testFolder is tests/MainModule.Tests, so its parent plus one step up is the root,
            // and src sits there beside tests.
            string src = Path.Combine(Path.GetDirectoryName(testFolder()), "..", "src");
            int checkedColumns = 0;
            foreach (string file in Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories))
                foreach (string line in File.ReadLines(file))
                {
                    // Only a CREATE TABLE written on one source line as [dbo].[Name] is seen. Its
                    // columns are the bracketed names after "(" or ",".
                    Match create = Regex.Match(line, @"CREATE TABLE \[dbo\]\.\[(\w+)\](.*)");
                    if (create.Success && Path.GetFileName(file) != "LoginMain.xaml.cs")
                    {
                        Assert.True(tables.ContainsKey(create.Groups[1].Value), create.Groups[1].Value);
                        foreach (Match column in Regex.Matches(create.Groups[2].Value, @"[(,]\s*\[(\w+)\]"))
                            Assert.Contains(column.Groups[1].Value, tables[create.Groups[1].Value]);
                    }
                    // The ADD list ends at a semicolon or at a double quote, which closes the C#
                    // string holding the SQL.
                    foreach (Match alter in Regex.Matches(line, @"Alter TABLE\s*\[dbo\]\.\[(\w+)\]\s*ADD([^;""]*)", RegexOptions.IgnoreCase))
                        foreach (Match column in Regex.Matches(alter.Groups[2].Value, @"(?:^|,)\s*\[(\w+)\]"))
                        {
                            Assert.True(tables.ContainsKey(alter.Groups[1].Value), alter.Groups[1].Value);
                            Assert.Contains(column.Groups[1].Value, tables[alter.Groups[1].Value]);
                            checkedColumns++;
                        }
                }
            // More than 50 checked columns guards against the patterns quietly matching nothing.
            Assert.True(checkedColumns > 50);
        }

        // Rows the program reads that no screen adds, and the default that makes a new credit
        // row active (the credit inserts leave Active out; the credit history lists Active rows).
        [Fact]
        public void Script_AddsTheRowsNoScreenAddsAndNewCreditsAreActive()
        {
            string script = readScript();

            Assert.Matches(@"\nINSERT INTO Discount \(", script);
            // The drop-off finds its groups by CategoryID 10 to 50 and by position (DisplayOrder).
            var groups = Regex.Matches(script, @"^\((\d+), '[^']+', 0, (\d), 'True'\)", RegexOptions.Multiline)
                .Cast<Match>().Select(g => g.Groups[1].Value + ":" + g.Groups[2].Value);
            // Order matters: the group rows must come in CategoryID order, with DisplayOrder 1 to
            // 5.
            Assert.Equal(new[] { "10:1", "20:2", "30:3", "40:4", "50:5" }, groups);
            Assert.Matches(@"\nINSERT INTO CellCarrier \(CarrierName, TextString, Active\) VALUES\n\('", script);
            Assert.Matches(@"CREATE TABLE Credit \([^;]*\n\s+Active\s+bit\s+NULL DEFAULT 1,", script);
        }
    }
}
