using System.IO;
using System.Xml.Linq;
using MainModule.Common;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The station file localSetting.xml that ships with the program, read as the program reads
    /// it: from the working folder, here the program's own folder.
    /// </summary>
    [Collection("Settings")]
    public class StationFileTests
    {
        // getLocalSettingValues loads Path.Combine(Directory.GetCurrentDirectory(),
        // "localSetting.xml") and hands it to setLocalSettingValues; it names WPF's MessageBox, so
        // here the same file goes to setLocalSettingValues directly.
        [Fact]
        public void StationFile_InTheProgramFolder_NamesAReceiptPrinterTheDropOffPrintsTo()
        {
            string programFolder = System.AppDomain.CurrentDomain.BaseDirectory;
            XDocument stationFile = XDocument.Load(Path.Combine(programFolder, "localSetting.xml"));
            SettingInfo.InvoicePrinterName = "";

            GlobalModules.setLocalSettingValues(stationFile);

            // DropOffNew.printNoSeperate saves and prints the ticket only for these printers.
            string printer = SettingInfo.InvoicePrinterName;
            Assert.True(printer.Contains("T20") || printer.Contains("T88") || printer.Contains("Jolimark"), printer);
            Assert.Equal("01", localSettingInfo.machineID);
            Assert.Equal("0", SettingInfo.TagPrinterOption);

            // Setup > Station loads these elements and saves each one it changed (Single()).
            XElement root = stationFile.Root;
            foreach (string name in new[] { "machineID", "InvoicePrinterName", "tagPrinterPort", "tagPrinterModel",
                "swiperIP", "swiperPort", "swiperIntegration", "secondDisplay", "textColor2ndDisp", "topMessage2ndDisp",
                "bottomMessage2ndDisp", "customerPictureFolder", "invoicePrinterColumns", "invoiceNoFont" })
                Assert.Single(root.Elements(name));
        }
    }
}
