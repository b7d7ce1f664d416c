/*
 * Export must run first: it fills m_streams through the CreateStream callback while the report
 * renders, rewinds every stream and then calls Print. Print resets m_currentPageIndex and starts a
 * PrintDocument, whose PrintPage handler draws the stream at that index and advances it, one page
 * per event, until every stream is drawn. The instance keeps the page streams between these steps,
 * and each Export call starts one print job.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using Microsoft.Reporting.WinForms;

namespace MainModule.Report
{
    /// <summary>
    /// Prints a local report without preview: the report is rendered page by page into EMF
    /// images, which then go to the default printer.
    /// </summary>
    public class ReportPrint
    {
        /// <summary>
        /// Index of the next page PrintPage draws; Print resets it to 0 before each job.
        /// </summary>
        private int m_currentPageIndex;
        /// <summary>
        /// Holds one MemoryStream per rendered page; each Export creates a new list.
        /// </summary>
        private IList<Stream> m_streams;

        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            // Render calls this for each page it writes; keeping the stream in m_streams is how
            // the pages later reach PrintPage.
            Stream stream = new MemoryStream();
            m_streams.Add(stream);
            return stream;
        }

        public void Export(LocalReport report)
        {
            string deviceInfo =
                "<DeviceInfo>" +
                "  <OutputFormat>EMF</OutputFormat>" +
                "  <PageWidth>8.5in</PageWidth>" +
                "  <PageHeight>11in</PageHeight>" +
                "  <MarginTop>0.25in</MarginTop>" +
                "  <MarginLeft>0.25in</MarginLeft>" +
                "  <MarginRight>0.25in</MarginRight>" +
                "  <MarginBottom>0.25in</MarginBottom>" +
                "</DeviceInfo>";
            Warning[] warnings;
            m_streams = new List<Stream>();
            // Renders a Letter page with quarter-inch margins on every side.
            report.Render("Image", deviceInfo, CreateStream, out warnings);
            foreach (Stream stream in m_streams)
            {
                // Rewound so that each page can be read back from its start.
                stream.Position = 0;
            }
            Print();
        }

        private void PrintPage(object sender, PrintPageEventArgs ev)
        {
            Metafile pageImage = new Metafile(m_streams[m_currentPageIndex]);
            // Shifted left and up by the printer's hard margins so the page image lines up with
            // the paper edge rather than with the corner of the printable area.
            Rectangle adjustedRect = new Rectangle(
                ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX,
                ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY,
                ev.PageBounds.Width,
                ev.PageBounds.Height);
            ev.Graphics.FillRectangle(Brushes.White, adjustedRect);
            ev.Graphics.DrawImage(pageImage, adjustedRect);
            m_currentPageIndex++;
            // Ends the job once the last stream has been drawn.
            ev.HasMorePages = (m_currentPageIndex < m_streams.Count);
        }

        private void Print()
        {
            // A report that rendered no page leaves nothing to print.
            if (m_streams == null || m_streams.Count == 0)
            {
                return;
            }
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(PrintPage);
            m_currentPageIndex = 0;
            // No printer is chosen on the PrintDocument, so it uses the default printer.
            printDoc.Print();
        }
    }
}
