// Stand-in for the standard fonts built into Spire.Pdf: finds TrueType files for Helvetica and Courier in the usual font folders of Windows and Linux, for PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace Spire.Pdf.Graphics
{
    internal class FontFileResolver : IFontResolver
    {
        private static readonly object sync = new object();

        // Per family: regular, bold; first found wins.
        private static readonly Dictionary<string, string[][]> faces = new Dictionary<string, string[][]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Helvetica", new[]
                {
                    new[] { "arial.ttf", "LiberationSans-Regular.ttf", "DejaVuSans.ttf", "FreeSans.ttf" },
                    new[] { "arialbd.ttf", "LiberationSans-Bold.ttf", "DejaVuSans-Bold.ttf", "FreeSansBold.ttf" }
                } },
            { "Courier", new[]
                {
                    new[] { "cour.ttf", "LiberationMono-Regular.ttf", "DejaVuSansMono.ttf", "FreeMono.ttf" },
                    new[] { "courbd.ttf", "LiberationMono-Bold.ttf", "DejaVuSansMono-Bold.ttf", "FreeMonoBold.ttf" }
                } }
        };

        private static Dictionary<string, string> files;

        /// <summary>Makes this the font resolver unless one is already set.</summary>
        internal static void Register()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new FontFileResolver();
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string[][] family;
            if (!faces.TryGetValue(familyName, out family))
            {
                return null;
            }
            string path = Find(family[isBold ? 1 : 0]);
            if (path != null)
            {
                return new FontResolverInfo(path);
            }
            // No such face: the regular one, made bold by PDFsharp.
            path = Find(family[0]);
            if (path != null)
            {
                return new FontResolverInfo(path, isBold, false);
            }
            // Spire.Pdf draws its standard fonts with no font file, but here a machine with none
            // of these files fails on the first text written on save.
            throw new InvalidOperationException("No TrueType font found for " + familyName + " (looked for " + string.Join(", ", family[0]) + ").");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }

        private static string Find(string[] names)
        {
            Dictionary<string, string> index = Files();
            foreach (string name in names)
            {
                string path;
                if (index.TryGetValue(name, out path))
                {
                    return path;
                }
            }
            return null;
        }

        private static Dictionary<string, string> Files()
        {
            lock (sync)
            {
                if (files == null)
                {
                    files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    string[] folders =
                    {
                        Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                        Path.Combine(Environment.GetEnvironmentVariable("WINDIR") ?? @"C:\Windows", "Fonts"),
                        "/usr/share/fonts",
                        "/usr/local/share/fonts",
                        Path.Combine(home, ".fonts"),
                        Path.Combine(home, ".local/share/fonts")
                    };
                    foreach (string folder in folders)
                    {
                        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                        {
                            continue;
                        }
                        foreach (string file in Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories))
                        {
                            string name = Path.GetFileName(file);
                            if (!files.ContainsKey(name))
                            {
                                files.Add(name, file);
                            }
                        }
                    }
                }
                return files;
            }
        }
    }
}
