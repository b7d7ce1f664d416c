/*
 * Edits the per-station settings kept in localSetting.xml in the current working directory. On
 * load, the invoice printer combo is filled with installed printers, every start element of the
 * XML is read into the flat settings list, and known values are pushed into the controls. During
 * that load bSetValueDone stays false, so change handlers ignore updates made by the code itself.
 * Afterwards the text, checkbox and combo handlers find the matching Setting by element name,
 * store the new value and flag it Updated "1". Save rewrites only the flagged entries plus the
 * invoice printer name, then writes the file.
 */
using MainModule.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace MainModule.Setup
{
    public partial class SetupStation : Window
    {
        /// <summary>
        /// Stays false while Window_Loaded fills the controls, so the TextChanged, Click and
        /// SelectionChanged events raised by loading are not recorded as user edits.
        /// </summary>
        private bool bSetValueDone = false;
        /// <summary>
        /// Holds one entry per start element of the XML, the root included, in document order.
        /// Description holds the element name and is the key that the handlers and btnSave_Click
        /// use to find an entry.
        /// </summary>
        private List<Setting> settings = new List<Setting>();
        public SetupStation()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reloads the file and, for each entry flagged Updated "1", writes SetValue into the one
        /// direct child of the root named by Description. Single throws if that element is absent
        /// or repeated. The inner catch reports the failure and moves on, so the other entries are
        /// still written.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string fileName = Path.Combine(Directory.GetCurrentDirectory(), "localSetting.xml");
            try
            {
                XDocument xDoc = XDocument.Load(fileName);
                for (int i = 0; i < settings.Count; i++)
                {
                    if (settings[i].Updated == "1")
                    {
                        try
                        {
                            xDoc.Root.Elements(settings[i].Description).Single().Value = settings[i].SetValue;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("dlgChangeSettingStation - btnSave_Click() : " + ex.Message.ToString());
                        }
                    }
                }
                // The printer name is written from the combo text whether or not it was flagged.
                // This Single sits outside the inner try, so a missing element jumps to the outer
                // catch and the file is not saved.
                xDoc.Root.Elements("InvoicePrinterName").Single().Value = cboInvoiePrinter.Text;
                xDoc.Save(fileName);
                WindowOK dlgOK = new WindowOK() { StrInformation = "Updated" };
                dlgOK.ShowDialog();

                // Runs only after the file has been saved and the confirmation dialog closed.
                GlobalModules.getLocalSettingValues();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
            }
        }

        /// <summary>
        /// The order matters. Printers are listed first so that setting cboInvoiePrinter.Text can
        /// match an entry. The XML is read before its values are pushed to the controls, and only
        /// then is the flag set so that later changes are tracked.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bSetValueDone = false;
            setInvoicePrinterList();
            getLocalValueFromXML();
            setLocalValueToItem();
            bSetValueDone = true;
        }
        /// <summary>
        /// Appends each installed printer name, as enumerated by System.Drawing, to the invoice
        /// printer combo.
        /// </summary>
        private void setInvoicePrinterList()
        {
            try
            {
                foreach (String printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    this.cboInvoiePrinter.Items.Add(printer);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the settings list from scratch. Each start element gets a sequential ID from
        /// "0", empty group, comment and order fields, and Updated "0". Any exception ends the
        /// read, leaving the list with only the entries read so far.
        /// </summary>
        private void getLocalValueFromXML()
        {
            try
            {
                string fileName = Path.Combine(Directory.GetCurrentDirectory(), "localSetting.xml");
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    this.settings.Clear();
                    Setting setting;
                    int i = 0;
                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            setting = new Setting();
                            setting.ID = i.ToString();
                            i += 1;
                            setting.GroupCode = "";
                            setting.Comment = "";
                            setting.OrderNo = "";
                            setting.Updated = "0";

                            setting.Description = reader.Name.ToString();
                            // Only the fourteen names below have their text content read. Every
                            // other element, including the root, gets an empty SetValue.
                            switch (reader.Name.ToString())
                            {
                                case "machineID":
                                case "InvoicePrinterName":
                                case "tagPrinterPort":
                                case "tagPrinterModel":
                                case "swiperIP":
                                case "swiperPort":
                                case "swiperIntegration":
                                case "secondDisplay":
                                case "textColor2ndDisp":
                                case "topMessage2ndDisp":
                                case "bottomMessage2ndDisp":
                                case "customerPictureFolder":
                                case "invoicePrinterColumns":
                                case "invoiceNoFont":
                                    // This consumes the element's text and end tag and throws if
                                    // the element contains child elements.
                                    setting.SetValue = reader.ReadElementContentAsString();
                                    break;
                                default:
                                    setting.SetValue = "";
                                    break;
                            }

                            this.settings.Add(setting);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("dlgChangeSetting - getSettingFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies each known setting into its control, matched by element name. An exception, such
        /// as a non-numeric index, stops the loop, so settings later in the file are not shown.
        /// </summary>
        private void setLocalValueToItem()
        {
            try
            {
                foreach (Setting setting in settings)
                {
                    switch (setting.Description)
                    {
                        case "machineID":
                            this.txtStationID.Text = setting.SetValue;
                            break;
                        case "InvoicePrinterName":
                            this.cboInvoiePrinter.Text = setting.SetValue;
                            break;
                        case "tagPrinterPort":
                            // The port is stored as "0" for the first entry, otherwise as "S" plus
                            // a number read back as the index. For example, "S3" gives
                            // Substring(1) = "3" and SelectedIndex 3. When the selection changes,
                            // the value is instead built from characters 3–4 of the item text, so
                            // the round trip only agrees when that number equals the item's
                            // position.
                            if (setting.SetValue == "0")
                            {
                                this.cboTagPort.SelectedIndex = 0;
                            }
                            else
                            {
                                this.cboTagPort.SelectedIndex = Convert.ToInt16(setting.SetValue.Substring(1));
                            }
                            break;
                        case "tagPrinterModel":
                            this.cboTagPrinter.Text = setting.SetValue;
                            break;
                        case "swiperIP":
                            this.txtCCIpAddress.Text = setting.SetValue;
                            break;
                        case "swiperPort":
                            this.txtCCPort.Text = setting.SetValue;
                            break;
                        case "swiperIntegration":
                            // Values other than "0" and "1" leave the checkbox as it was.
                            switch (setting.SetValue)
                            {
                                case "0":
                                    this.chkCCIntegration.IsChecked = false;
                                    break;
                                case "1":
                                    this.chkCCIntegration.IsChecked = true;
                                    break;
                            }
                            break;
                        case "secondDisplay":
                            switch (setting.SetValue)
                            {
                                case "0":
                                    this.chkSecondDisplay.IsChecked = false;
                                    break;
                                case "1":
                                    this.chkSecondDisplay.IsChecked = true;
                                    break;
                            }
                            break;
                        case "textColor2ndDisp":
                            // The colour is kept as the selected index in text form, the same form
                            // comboBox_SelectionChanged writes back.
                            this.cbo2ndDisplayTextColor.SelectedIndex = Convert.ToInt16(setting.SetValue);
                            break;
                        case "topMessage2ndDisp":
                            // Messages are shown trimmed, so any later edit saves the trimmed
                            // text.
                            this.txtTopMessage2ndDisplay.Text = setting.SetValue.Trim();
                            break;
                        case "bottomMessage2ndDisp":
                            this.txtBottomMessage2ndDisplay.Text = setting.SetValue.Trim();
                            break;
                        case "customerPictureFolder":
                            this.txtPictureFolder.Text = setting.SetValue;
                            break;
                        case "invoicePrinterColumns":
                            this.cboInvoiceColumn.Text = setting.SetValue;
                            break;
                        case "invoiceNoFont":
                            this.cboInvNoFont.Text = setting.SetValue;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Opens the popup keyboard modally with the box's current text and a title from getLabel,
        /// then writes the result back. Once loading is done, that assignment raises
        /// textBox_TextChanged, which records the edit. Focus is then moved off the text box to the
        /// close button.
        /// </summary>
        private void ExcuteFocused(object sender, RoutedEventArgs e)
        {
            try
            {
                string TextBoxName = ((TextBox)sender).Name;
                string TextBoxText = ((TextBox)sender).Text;

                string strTitle = getLabel(TextBoxName);

                MainModule.View.PopupKeyboardWindow keyboard = new MainModule.View.PopupKeyboardWindow();
                keyboard.inputText = TextBoxText;
                keyboard.inputTitle = strTitle;
                keyboard.Options = 1;
                keyboard.ShowDialog();

                ((TextBox)sender).Text = keyboard.inputText;

                btnClose.Focusable = true;
                btnClose.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Maps a text box name to the keyboard title. Unlisted names, such as txtPictureFolder,
        /// give an empty string.
        /// </summary>
        private string getLabel(string parTextBoxName)
        {
            string result = "";
            try
            {
                switch (parTextBoxName)
                {
                    case "txtCCIpAddress":
                        result = "IP Address of Creditcard Terminal";
                        break;
                    case "txtCCPort":
                        result = "Port No. of Creditcard Terminal";
                        break;
                    case "txtStationID":
                        result = "Statioin ID";
                        break;
                    case "txtTopMessage2ndDisplay":
                        result = "Top Message for 2nd Display";
                        break;
                    case "txtBottomMessage2ndDisplay":
                        result = "Bottom Message for 2nd Display";
                        break;
                    default:
                        result = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Ignores changes made during loading. Otherwise it marks the setting mapped to the
        /// sender's name and copies the text into it. If the element is missing from the XML, Find
        /// returns null and the resulting exception is shown in a message box. A name not in the
        /// switch marks only the new Setting created here, which is not in the list and so is never
        /// saved.
        /// </summary>
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!bSetValueDone)
            {
                return;
            }
            TextBox chkItem = sender as TextBox;
            string ItemName = chkItem.Name;
            Setting setting = new Setting();
            try
            {
                switch (ItemName)
                {
                    case "txtStationID":
                        setting = this.settings.Find(x => x.Description == "machineID");
                        break;
                    case "txtCCIpAddress":
                        setting = this.settings.Find(x => x.Description == "swiperIP");
                        break;
                    case "txtCCPort":
                        setting = this.settings.Find(x => x.Description == "swiperPort");
                        break;
                    case "txtTopMessage2ndDisplay":
                        setting = this.settings.Find(x => x.Description == "topMessage2ndDisp");
                        break;
                    case "txtBottomMessage2ndDisplay":
                        setting = this.settings.Find(x => x.Description == "bottomMessage2ndDisp");
                        break;
                    case "txtPictureFolder":
                        setting = this.settings.Find(x => x.Description == "customerPictureFolder");
                        break;
                }
                setting.Updated = "1";
                setting.SetValue = chkItem.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stores "1" when checked and "0" otherwise. IsChecked is a nullable bool, so an
        /// indeterminate state also stores "0".
        /// </summary>
        private void CheckBoxClicked(object sender, RoutedEventArgs e)
        {
            if (!bSetValueDone)
            {
                return;
            }
            CheckBox chkItem = sender as CheckBox;
            string ItemName = chkItem.Name;
            Setting setting = new Setting();
            try
            {
                switch (ItemName)
                {
                    case "chkCCIntegration":
                        setting = this.settings.Find(x => x.Description == "swiperIntegration");
                        break;
                    case "chkSecondDisplay":
                        setting = this.settings.Find(x => x.Description == "secondDisplay");
                        break;
                }
                setting.Updated = "1";
                if (chkItem.IsChecked == true)
                    setting.SetValue = "1";
                else
                    setting.SetValue = "0";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Records the new selection of a tracked combo. Combos filled from markup hold ListBoxItem
        /// objects, so their Content text is stored. The invoice printer combo holds plain strings,
        /// so its Text is used instead.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bSetValueDone)
            {
                return;
            }

            ComboBox chkItem = sender as ComboBox;
            string ItemName = chkItem.Name;
            Setting setting = new Setting();
            try
            {
                switch (ItemName)
                {
                    case "cboTagPrinter":
                        setting = this.settings.Find(x => x.Description == "tagPrinterModel");
                        // Although item is declared in this case, C# switch sections share one
                        // scope, so the later cases reuse the same variable.
                        ListBoxItem item = (System.Windows.Controls.ListBoxItem)chkItem.SelectedItem;
                        setting.SetValue = item.Content.ToString();
                        break;
                    case "cboTagPort":
                        setting = this.settings.Find(x => x.Description == "tagPrinterPort");
                        if (chkItem.SelectedIndex == 0)
                        {
                            setting.SetValue = "0";
                        }
                        else
                        {
                            item = (System.Windows.Controls.ListBoxItem)chkItem.SelectedItem;
                            // For any entry but the first, this keeps "S" plus the trimmed two
                            // characters starting at index 3 of the item text. The text must be at
                            // least five characters long, or Substring throws and the message box
                            // shows the error.
                            setting.SetValue = "S" + item.Content.ToString().Substring(3, 2).Trim();
                        }
                        break;
                    case "cboInvoiePrinter":
                        setting = this.settings.Find(x => x.Description == "InvoicePrinterName");
                        setting.SetValue = cboInvoiePrinter.Text;
                        break;
                    case "cbo2ndDisplayTextColor":
                        setting = this.settings.Find(x => x.Description == "textColor2ndDisp");
                        setting.SetValue = cbo2ndDisplayTextColor.SelectedIndex.ToString();
                        break;
                    case "cboInvoiceColumn":
                        setting = this.settings.Find(x => x.Description == "invoicePrinterColumns");
                        item = (System.Windows.Controls.ListBoxItem)cboInvoiceColumn.SelectedItem;
                        setting.SetValue = item.Content.ToString();
                        break;
                    case "cboInvNoFont":
                        setting = this.settings.Find(x => x.Description == "invoiceNoFont");
                        item = (System.Windows.Controls.ListBoxItem)cboInvNoFont.SelectedItem;
                        setting.SetValue = item.Content.ToString();
                        break;
                }
                // This is set after the switch, so every matched case is flagged for
                // btnSave_Click.
                setting.Updated = "1";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens a Windows API Code Pack folder picker that starts at the current path. Cancelling
        /// leaves the text unchanged. A chosen folder is put into the box, which through
        /// textBox_TextChanged updates customerPictureFolder.
        /// </summary>
        private void txtPictureFolder_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
               Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog dlg = new Microsoft.WindowsAPICodePack.Dialogs.CommonOpenFileDialog();
                dlg.InitialDirectory = txtPictureFolder.Text;
                dlg.IsFolderPicker = true;
                if (dlg.ShowDialog(this) != Microsoft.WindowsAPICodePack.Dialogs.CommonFileDialogResult.Ok)
                    return;
                txtPictureFolder.Text = dlg.FileName;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

}
