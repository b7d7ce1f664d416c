using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// Mono's runtime now and then crashes (SIGSEGV) when test classes run side by side: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MainModule.Tests
{
    /// <summary>
    /// The start as its files lay it out: App opens MainWindow, whose screen holder shows the login
    /// screen; the login and main screens hand every click to a method of their code-behind; the
    /// styles that the screens name are those App.xaml holds. The screens themselves need WPF,
    /// which does not run here, so their markup is read as written.
    /// </summary>
    public class StartTests
    {
        private static readonly XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";

        // The program lies two folders above this test file: tests/MainModule.Tests/ -> src/.
        private static string srcFolder([CallerFilePath] string testFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "src"));
        }

        private static XDocument readXaml(string file)
        {
            return XDocument.Load(Path.Combine(srcFolder(), file));
        }

        // The methods of a code-behind that take (object sender, ...EventArgs e): its handlers.
        private static List<string> handlers(string codeFile)
        {
            string code = File.ReadAllText(Path.Combine(srcFolder(), codeFile));
            return Regex.Matches(code, @"void\s+(\w+)\s*\(\s*object\s+sender\s*,\s*[\w.]*EventArgs\s+\w+\s*\)")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        // Every attribute value of the markup that is a plain method name: the handlers it wires.
        private static HashSet<string> wiredHandlers(XDocument xaml)
        {
            return new HashSet<string>(xaml.Descendants().SelectMany(e => e.Attributes())
                .Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None)
                .Select(a => a.Value));
        }

        [Fact]
        public void App_OpensMainWindow_WhoseScreenHolderShowsTheLoginScreen_AndEveryClickIsWired()
        {
            XDocument app = readXaml("App.xaml");
            Assert.Equal("MainWindow.xaml", (string)app.Root.Attribute("StartupUri"));

            XDocument window = readXaml("MainWindow.xaml");
            XElement holder = window.Descendants().Single(e => (string)e.Attribute(x + "Name") == "ccMain");
            Assert.Equal("ContentControl", holder.Name.LocalName);
            XElement screen = holder.Elements().Single();
            Assert.Equal("LoginMain", screen.Name.LocalName);
            Assert.Equal("clr-namespace:MainModule.View", screen.Name.NamespaceName);

            foreach (string view in new[] { "View/LoginMain", "View/MainScreen" })
            {
                XDocument xaml = readXaml(view + ".xaml");
                Assert.Equal("MainModule." + view.Replace('/', '.'), (string)xaml.Root.Attribute(x + "Class"));
                HashSet<string> wired = wiredHandlers(xaml);
                List<string> written = handlers(view + ".xaml.cs");
                Assert.NotEmpty(written);
                Assert.Empty(written.Except(wired));
            }
        }

        [Fact]
        public void EveryStyleAScreenNames_IsInAppXaml_ForTheKindOfElementThatNamesIt()
        {
            Dictionary<string, string> appStyles = readXaml("App.xaml").Root.Descendants()
                .Where(e => e.Name.LocalName == "Style" && e.Attribute(x + "Key") != null)
                .ToDictionary(e => (string)e.Attribute(x + "Key"), e => ((string)e.Attribute("TargetType")).Replace("{x:Type ", "").TrimEnd('}'));
            // A container style is set on the list and applies to the items or headers it makes.
            Dictionary<string, string> containerOf = new Dictionary<string, string>
            {
                { "ListView.ItemContainerStyle", "ListViewItem" },
                { "GridView.ColumnHeaderContainerStyle", "GridViewColumnHeader" },
            };

            List<string> faults = new List<string>();
            int named = 0;
            foreach (string file in Directory.GetFiles(srcFolder(), "*.xaml", SearchOption.AllDirectories))
            {
                XDocument xaml = XDocument.Load(file);
                foreach (XElement element in xaml.Descendants())
                {
                    foreach (XAttribute attribute in element.Attributes().Where(a => a.Name.LocalName.EndsWith("Style")))
                    {
                        Match key = Regex.Match(attribute.Value, @"^\{(?:Static|Dynamic)Resource\s+(\w+)\s*\}$");
                        if (!key.Success || element.Name.LocalName == "Style")
                            continue;
                        string style = key.Groups[1].Value;
                        // A style the screen defines itself is not looked up in App.xaml.
                        if (xaml.Descendants().Any(e => (string)e.Attribute(x + "Key") == style))
                            continue;
                        named++;
                        string owner = element.Name.LocalName + "." + attribute.Name.LocalName;
                        string target = containerOf.ContainsKey(owner) ? containerOf[owner] : element.Name.LocalName;
                        string where = Path.GetFileName(file) + ": " + style + " on " + element.Name.LocalName;
                        if (!appStyles.ContainsKey(style))
                            faults.Add(where + " is not in App.xaml");
                        else if (appStyles[style] != target)
                            faults.Add(where + " is for " + appStyles[style]);
                    }
                }
            }
            Assert.True(named > 0);
            Assert.Empty(faults);
        }
    }
}
