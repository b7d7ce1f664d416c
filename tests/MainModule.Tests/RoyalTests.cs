using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The Royal main, manager, pickup, history and more screens and their dialogs run only with
    /// a screen (WPF, and WinForms needs a display under Mono), so what is checked here is what
    /// they write to the database: every insert and update names a table and columns that
    /// db/TalneNo.sql creates, or a table the script leaves to the program.
    /// </summary>
    public class RoyalTests
    {
        private static string root([CallerFilePath] string testFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));
        }

        private static Dictionary<string, HashSet<string>> scriptTables(string script)
        {
            Dictionary<string, HashSet<string>> tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (Match create in Regex.Matches(script, @"CREATE TABLE (\w+) \((.*?)\n\);", RegexOptions.Singleline))
            {
                HashSet<string> columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match column in Regex.Matches(create.Groups[2].Value, @"^\s+(\w+)\s+\w+", RegexOptions.Multiline))
                    columns.Add(column.Groups[1].Value);
                tables[create.Groups[1].Value] = columns;
            }
            return tables;
        }

        // The Royal screens: everything under src/Royal but the drop-off.
        private static IEnumerable<string> royalSources()
        {
            return Directory.GetFiles(Path.Combine(root(), "src", "Royal"), "*.cs", SearchOption.AllDirectories)
                .Where(f => !f.Replace('\\', '/').Contains("/Royal/Drop/"));
        }

        [Fact]
        public void RoyalScreens_WriteOnlyColumnsTheDatabaseHas()
        {
            string script = File.ReadAllText(Path.Combine(root(), "db", "TalneNo.sql"));
            Dictionary<string, HashSet<string>> tables = scriptTables(script);
            // The tables the script leaves to the program are named in its opening comment.
            string leftToProgram = script.Substring(0, script.IndexOf("IF DB_ID", StringComparison.Ordinal));

            List<string> faults = new List<string>();
            int statements = 0;
            foreach (string file in royalSources())
            {
                // SQL split over several string literals is joined back into one.
                string text = Regex.Replace(File.ReadAllText(file), "\"\\s*\\+\\s*\"", "");
                string name = Path.GetFileName(file);

                foreach (Match insert in Regex.Matches(text, @"insert into\s+(\w+)\s*\(([^)]*)\)", RegexOptions.IgnoreCase))
                {
                    statements++;
                    string table = insert.Groups[1].Value;
                    if (!tables.ContainsKey(table))
                    {
                        if (!Regex.IsMatch(leftToProgram, @"\b" + table + @"\b"))
                            faults.Add(name + ": insert into unknown table " + table);
                        continue;
                    }
                    foreach (string column in insert.Groups[2].Value.Split(',').Select(c => c.Trim()))
                        if (!tables[table].Contains(column))
                            faults.Add(name + ": " + table + "." + column);
                }

                foreach (Match update in Regex.Matches(text, @"update\s+(\w+)\s+set\s+([^""]*)", RegexOptions.IgnoreCase))
                {
                    string table = update.Groups[1].Value;
                    if (!tables.ContainsKey(table))
                        continue;
                    statements++;
                    string assignments = Regex.Split(update.Groups[2].Value, @"\bwhere\b", RegexOptions.IgnoreCase)[0];
                    foreach (Match column in Regex.Matches(assignments, @"(?<![@\w])(\w+)\s*="))
                        if (!tables[table].Contains(column.Groups[1].Value))
                            faults.Add(name + ": " + table + "." + column.Groups[1].Value);
                }
            }

            Assert.True(statements > 50);
            Assert.Empty(faults);
        }

        [Fact]
        public void ItemPriceChange_FiltersItemsOnTheirCategoryColumn()
        {
            string script = File.ReadAllText(Path.Combine(root(), "db", "TalneNo.sql"));
            HashSet<string> item = scriptTables(script)["Item"];
            string screen = File.ReadAllText(Path.Combine(root(), "src", "Royal", "Manager", "ItemPriceR.xaml.cs"));

            // The bulk price change narrows "Update Item SET ..." with a Where on the category.
            MatchCollection filters = Regex.Matches(screen, @"updateQuery \+= "" Where (\w+) !?= 20"";");
            Assert.Equal(4, filters.Count);
            foreach (Match filter in filters)
                Assert.Contains(filter.Groups[1].Value, item);
        }
    }
}
