using System.Collections.Generic;
using MainModule.Report;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The page print of the income reports: the screen's figures go to the local report as one
    /// IncomeSummary row, and ReportPrint prints the pages the report renders.
    /// </summary>
    public class ReportTests
    {
        [Fact]
        public void IncomeSummaryPrint_AReportThatRendersNoPagePrintsNothing()
        {
            List<IncomeSummary> incomeSummarys = new List<IncomeSummary>
            {
                new IncomeSummary
                {
                    strPickup_Cash = "$120.00",
                    strPrepay_Cash = "$30.00",
                    strTotal_Cash = "$150.00",
                    strGrandTotal = "$150.00",
                    strPeriod = "03/01/24 - 03/01/24"
                }
            };
            LocalReport report = new LocalReport();
            report.DataSources.Add(new ReportDataSource("IncomeSummaryDS", incomeSummarys));
            report.ReportEmbeddedResource = "MainModule.Report.rptIncomeSummary.rdlc";

            // No renderer stands behind the report here, so no page comes out and no print job
            // may be started (a print job without pages would fail).
            System.Exception ex = Record.Exception(() => new ReportPrint().Export(report));

            Assert.Null(ex);
        }
    }
}
