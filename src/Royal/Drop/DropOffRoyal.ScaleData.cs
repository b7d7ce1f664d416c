/*
 * Reads weights sent by serial scales into the pound box of the drop-off screen, and also handles
 * a handful of buttons and the invoice grid. WriteData parses a raw text line. For AND scales,
 * Receive_AND reads the line on the port's thread and passes it to WriteDataAND through the
 * Dispatcher. The main parsers choose a line format by Options.ScaleCompany, cut the weight out of
 * the line, round it by Options.ScalingWay, point _currentTextbox at txtByPound and call
 * calculatePrice. The AND paths close the serial port after handling a matching line, and
 * WriteData's AND branch also needs boGet set and clears it. The other handlers cover webcam
 * capture, slip item descriptions, toggle buttons and cancelling the zero-pay rate.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;
using System.Drawing.Printing;
using System.Threading;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Parses one raw scale line by Options.ScaleCompany, compared upper-cased so the setting
        /// ignores case, and on a match stores, rounds and prices the weight. Lines that don't fit
        /// the chosen format return without touching txtByPound. Any exception, such as a weight
        /// Convert.ToDecimal cannot parse, reaches the catch at the end.
        /// </summary>
        private void WriteData(string text)
        {
            try
            {
            double dScaleWeightTest;
            // SALTNER lines count as a bare number. Every line is first shown in lblInput, then
            // any line containing lb is dropped, and any other line goes into txtByPound
            // unchanged.
            if (MainModule.Common.Options.ScaleCompany.ToUpper() == "SALTNER")
            {
                double.TryParse(text, out dScaleWeightTest);
              
                lblInput.Content = text;

                string[] arrScaleWeight = Regex.Split(text, "lb");
                if (text.Contains("lb") == true)
                {
                    return;
                }

                txtByPound.Text = text;


                // ScalingWay picks the rounding. 0 only trims here. 1 rounds half up: 2.4 + 0.5 =
                // 2.9 floors to 2, and 2.5 gives 3. 2 and any unlisted value round up any fraction
                // of at least 0.1: 2.1 + 0.9 = 3.0 floors to 3, while 2.05 gives 2.95 and floors
                // to 2. 9 leaves the text as is.
                switch (MainModule.Common.Options.ScalingWay)
                {
                    case 0:
                        txtByPound.Text = txtByPound.Text.ToString().Trim();
                        break;
                    case 1:
                        txtByPound.Text = (Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                        break;
                    case 2:
                        txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                        break;
                    case 9:
                        txtByPound.Text = txtByPound.Text;
                        break;
                    default:
                        txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                        break;

                }

                // With ScaleEntryDisable at 1 the box is enabled only while it is made the current
                // textbox and ends disabled, so the scale value cannot be typed over. Otherwise it
                // just becomes the current textbox.
                if (MainModule.Common.Options.ScaleEntryDisable == 1)
                {
                    txtByPound.IsEnabled = true;
                    this._currentTextbox = txtByPound;
                    txtByPound.IsEnabled = false;
                }
                else
                {
                    this._currentTextbox = txtByPound;
                }

                this.calculatePrice();
            }
            else if (MainModule.Common.Options.ScaleCompany.ToUpper() == "BRECKNELL")
            {
                // A BRECKNELL reading is taken only while txtByPound holds at most one character.
                // Once a weight of two or more characters is in the box, later lines are dropped
                // until the box is emptied or cut back.
                if (txtByPound.Text.ToString().Length > 1)
                {
                    return;
                }
                else
                {
                    lblInput.Content = text;

                    // Expects a GS, marker followed by a weight ending in lb. Example: GS,+ 2.35lb
                    // splits into +  2.35lb. The text before lb is + 2.35, and removing + and
                    // trimming leaves 2.35.
                    string[] arrScaleWeight = Regex.Split(text, "GS,");
                    if (arrScaleWeight.Count() < 2)
                    {
                        return;
                    }
                    if (arrScaleWeight[1].ToUpper().Contains("LB") == false)
                    {
                        return;
                    }
                    string strWeight = arrScaleWeight[1].Substring(0, arrScaleWeight[1].IndexOf("lb"));
                    strWeight = strWeight.Replace("lb", "");
                    strWeight = strWeight.Replace("+", "");
                    strWeight = strWeight.Trim();

                    decimal test;
                    decimal m_strWeight;
                    // Text that is not a decimal in the current culture is dropped without
                    // changing the box.
                    bool isSuccess = decimal.TryParse(strWeight, out test);

                    if (isSuccess == false)
                    {
                        return;
                    }
                    else
                    {
                        m_strWeight = Convert.ToDecimal(strWeight); 
                    }
                    // Readings under 0.1, negatives included, are ignored so a near-empty scale
                    // does not fill the box. For example 0.05 is dropped and 0.1 is kept.
                    if (m_strWeight < 0.1m)
                    {
                        return;
                    }

                    txtByPound.Text = m_strWeight.ToString();

                    // Same rounding table as the SALTNER branch, applied to the parsed decimal.
                    switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = txtByPound.Text.ToString().Trim();
                            break;
                        case 1:
                            txtByPound.Text = (Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;

                    }

                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();
                }
            }

            else if (MainModule.Common.Options.ScaleCompany.ToUpper() == "AND")
            {
                // For AND scales a line longer than ten characters must start with ST. Shorter
                // lines pass this test but are skipped by the length check below.
                if (text.Length > 10 && text.Substring(0, 2) != "ST")
                {
                    return;
                }
                // boGet gates a single reading. Nothing is taken unless it is true, and it is
                // cleared once a weight is stored, so later lines are ignored until it is set
                // again.
                if (boGet == false)
                {
                    return;
                }

                if (text.Length > 10)
                {
                    // The weight is the eight characters starting at index 4. Example:
                    // ST,+00002.40 gives 00002.40, which case 0 converts to 2.40 and case 1 to 2.
                    txtByPound.Text = text.Substring(4, 8);
                    switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                            break;
                        case 1:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                    }

                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();
                    // Clearing boGet and closing the port after a stored weight limits this branch
                    // to one reading per opening. Buffered bytes are discarded before the close.
                    boGet = false;
                    serial.DiscardInBuffer();
                    serial.DiscardOutBuffer();
                    serial.Close();

                }

            }
            // CAS is checked with a separate if, not else if, but only one company branch can
            // match because ScaleCompany holds a single value. Lines shorter than SW_SHOWDEFAULT
            // are ignored. A line of exactly that length passes this check but matches neither
            // branch below, since both need a longer line.
            if (MainModule.Common.Options.ScaleCompany.ToUpper() == "CAS")
            {
                lblInput.Content = text;
                if (text.Length < SW_SHOWDEFAULT)
                    return;



                if (text.Length > SW_SHOWDEFAULT && text.ToUpper().Contains("LB"))
                {

                    // The first character is dropped, ? marks are removed and the rest is split at
                    // LB, and the part before LB is the weight. Example: +2.35LB becomes 2.35LB
                    // and yields 2.35. If the split yields a single part, the weight falls back to
                    // 0.
                    string[] arrScaleWeight = Regex.Split(text.Substring(1).Replace("?", "").ToUpper(), "LB");

                    if (arrScaleWeight.Count() > 1)
                    {
                        txtByPound.Text = arrScaleWeight[0];
                    }
                    else
                    {
                        txtByPound.Text = "0";
                    }

                      // Here case 0 converts to decimal and back, so leading zeros go: 0002.40
                      // becomes 2.40.
                      switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                            break;
                        case 1:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                    }
                   
                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();


                }

                else if (text.Length > SW_SHOWDEFAULT && text.ToUpper().Contains("L?"))
                {

                    // With ? removed the text is split at a single L. Example: +2.35L? becomes
                    // 2.35L and yields 2.35. Since this is an else if, a line containing both LB
                    // and L? uses the LB branch.
                    string[] arrScaleWeight = Regex.Split(text.Substring(1).Replace("?", "").ToUpper(), "L");

                    if (arrScaleWeight.Count() > 1)
                    {
                        txtByPound.Text = arrScaleWeight[0];
                    }
                    else
                    {
                        txtByPound.Text = "0";
                    }

                    switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                            break;
                        case 1:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                    }

                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();


                }



            }
            // CAS2 matches CAS except that its LB branch keeps any ? characters. The text before
            // LB must therefore convert to a decimal with them in place.
            if (MainModule.Common.Options.ScaleCompany.ToUpper() == "CAS2")
            {
                lblInput.Content = text;
                if (text.Length < SW_SHOWDEFAULT)
                    return;



                if (text.Length > SW_SHOWDEFAULT && text.ToUpper().Contains("LB"))
                {

                    string[] arrScaleWeight = Regex.Split(text.Substring(1).ToUpper(), "LB");

                    if (arrScaleWeight.Count() > 1)
                    {
                        txtByPound.Text = arrScaleWeight[0];
                    }
                    else
                    {
                        txtByPound.Text = "0";
                    }

                     switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                            break;
                        case 1:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                    }

                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();


                }

                else if (text.Length > SW_SHOWDEFAULT && text.ToUpper().Contains("L?"))
                {

                    string[] arrScaleWeight = Regex.Split(text.Substring(1).Replace("?", "").ToUpper(), "L");

                    if (arrScaleWeight.Count() > 1)
                    {
                        txtByPound.Text = arrScaleWeight[0];
                    }
                    else
                    {
                        txtByPound.Text = "0";
                    }

                      switch (MainModule.Common.Options.ScalingWay)
                    {
                        case 0:
                            txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                            break;
                        case 1:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                            break;
                        case 2:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                        case 9:
                            txtByPound.Text = txtByPound.Text;
                            break;
                        default:
                            txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                            break;
                    }

                    if (MainModule.Common.Options.ScaleEntryDisable == 1)
                    {
                        txtByPound.IsEnabled = true;
                        this._currentTextbox = txtByPound;
                        txtByPound.IsEnabled = false;
                    }
                    else
                    {
                        this._currentTextbox = txtByPound;
                    }

                    this.calculatePrice();


                }
            }
            }
            catch (Exception ex)
            {
                // The full exception text of any failure in the branches above is shown to the
                // user.
                MessageBox.Show(ex.ToString());
            }

        }


        /// <summary>
        /// DataReceived handler for AND scales. SerialPort raises it on a worker thread, so it
        /// waits 200 ms for the line to arrive, then reads up to the port's NewLine. The text goes
        /// to WriteDataAND through Dispatcher.BeginInvoke, because WPF controls may only be touched
        /// on their own thread.
        /// </summary>
        private void Receive_AND(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            try
            {
                Thread.Sleep(200);
                // WriteDataAND may already have closed the port between events, and reading a
                // closed port would throw.
                if (serial.IsOpen == false)
                    return;
                string strData = serial.ReadLine();

                this.Dispatcher.BeginInvoke(new UpdateUiTextDelegate(WriteDataAND), new object[] { strData });

            }
            catch (Exception ex)
            {
            
                   // On any failure, such as a ReadLine timeout, the port is closed and a dlgOK
                   // dialog asks the user to try again.
                   serial.Close();
                   dlgOK dlg = new dlgOK();
                   dlg.StrInformation = "Please Try again";
                   dlg.ShowDialog();               
                      
            }
        }
      

        /// <summary>
        /// An AND parser that splits at + instead of at ST,+ and needs a line over 30 characters.
        /// It takes the second space-separated word after the +, checks that its first eight
        /// characters are numeric, and shows them in a message box before storing them. It sets the
        /// Name of the control already in _currentTextbox, and it waits 300 ms before closing the
        /// port.
        /// </summary>
        private void WriteDataAND_OLD(string data)
        {
            try
            {
                if (data == null)
                    return;

                if (data.Contains("ST,+") == true)
                {
                    string[] arrText = data.Split(new string[] { "+" }, StringSplitOptions.None);

                    if (data.Length > 30 && arrText.Length > 1 && arrText[1].Length >= 8)
                    {
                        // A space right after the + leaves an empty first word, so index 1 holds
                        // the number.
                        arrText = arrText[1].Split(new string[] { " " }, StringSplitOptions.None);

                        if (GlobalModules.isNumeric(arrText[1].Substring(0, 8), System.Globalization.NumberStyles.Number) == false)
                        {
                            return;
                        }
                        MessageBox.Show(arrText[1].Substring(0, 8));
                        txtByPound.Text = arrText[1].Substring(0, 8);

                        switch (MainModule.Common.Options.ScalingWay)
                        {
                            case 0:
                                txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                                break;
                            case 1:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                                break;
                            case 2:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                                break;
                            case 9:
                                txtByPound.Text = txtByPound.Text;
                                break;
                            default:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                                break;
                        }
                        if (MainModule.Common.Options.ScaleEntryDisable == 1)
                        {
                            txtByPound.IsEnabled = true;
                            this._currentTextbox.Name = "txtByPound";
                            txtByPound.IsEnabled = false;
                        }
                        else
                        {
                            this._currentTextbox.Name = "txtByPound";
                        }

                        this.calculatePrice();

                    }
                    Thread.Sleep(300);

                    if (serial.IsOpen == true)
                    {
                        serial.DiscardInBuffer();
                        serial.DiscardOutBuffer();
                    }
                    serial.Close();



                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the UI thread, queued by Receive_AND. The raw line is logged before any check,
        /// so rejected lines are written too.
        /// </summary>
        private void WriteDataAND(string data)
        {
                    GlobalModules.writeMessageToFile("R - Drop Off-DropOff() : " + data);
            try
            {
                if (data == null)
                    return;

                if (data.Contains("ST,+") == true)
                {
                    // After the ST,+ marker there must be at least eight characters, and the first
                    // eight must pass isNumeric with NumberStyles.Number. Example: ST,+00002.40 lb
                    // gives 00002.40, which ScalingWay 0 turns into 2.40 and ScalingWay 2 into 3.
                    string[] arrText = data.Split(new string[] { "ST,+" }, StringSplitOptions.None);


                    if (arrText.Length > 1 && arrText[1].Length >= 8)
                    {

                        if (GlobalModules.isNumeric(arrText[1].Substring(0, 8), System.Globalization.NumberStyles.Number) == false)
                        {
                            // This return comes before the close, so the port stays open for the
                            // next line.
                            return;
                        }
                        txtByPound.Text = arrText[1].Substring(0, 8);

                        switch (MainModule.Common.Options.ScalingWay)
                        {
                            case 0:
                                txtByPound.Text = Convert.ToDecimal(txtByPound.Text).ToString();
                                break;
                            case 1:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.5m)).ToString();
                                break;
                            case 2:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                                break;
                            case 9:
                                txtByPound.Text = txtByPound.Text;
                                break;
                            default:
                                txtByPound.Text = ((int)Math.Floor(Convert.ToDecimal(txtByPound.Text) + 0.9m)).ToString();
                                break;
                        }
                        if (MainModule.Common.Options.ScaleEntryDisable == 1)
                        {
                            txtByPound.IsEnabled = true;
                            this._currentTextbox = txtByPound;
                            txtByPound.IsEnabled = false;
                        }
                        else
                        {
                            this._currentTextbox = txtByPound;
                        }

                        this.calculatePrice();
                    
                    }
                    // Once an ST,+ line is handled, even one too short to hold a weight, the port
                    // is closed after a 200 ms pause on the UI thread. Lines without ST,+ leave it
                    // open.
                    Thread.Sleep(200);               

                    if (serial.IsOpen == true)
                    {
                        serial.DiscardInBuffer();
                        serial.DiscardOutBuffer();
                    }
                    serial.Close();



                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void DropOffRoyalUI_Unloaded(object sender, RoutedEventArgs e)
        {
            // Closing starts only if the port is open. CloseSerialOnExit runs on a new thread kept
            // in CloseDown, so Unloaded returns without waiting on the port.
            if (serial.IsOpen == true)
            {
                CloseDown = new Thread(new ThreadStart(CloseSerialOnExit));
                CloseDown.Start();
            }
        }
      
        private void dgInvoice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Shows a fixed message on every left-button release over the invoice grid, including
            // releases that only select a row.
            MessageBox.Show("QQQ");
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds and starts a new WebCam and replaces the reference held in webcam.
            webcam = new WebCam();
            webcam.InitializeWebCam(ref imgVideo);
            webcam.Start();

        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Copies the source shown in imgVideo into imgCapture, which button2 saves from.
            imgCapture.Source = imgVideo.Source;
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {

            // The cast needs imgCapture.Source to be a BitmapSource. If nothing was captured, null
            // is passed on.
            Helper.SaveImageCapture((BitmapSource)imgCapture.Source);
              
        }

        private void btnType_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is used as an index into slipItems, so the grid rows must stay in the
            // same order as slipItems.
            if (dgInvoice.SelectedIndex < 0)
            {
                return;
            }

           SlipItem currentSlipItem = slipItems[dgInvoice.SelectedIndex];

            dlgType dlgType = new dlgType();
            dlgType.Description = currentSlipItem.ItemDescription;
            dlgType.ShowDialog();

            // dlgType reports a Windows Forms DialogResult. Only OK writes the edited description
            // back to the slip item before the grid is reorganized.
            if (dlgType.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                currentSlipItem.ItemDescription = dlgType.Description;
                this.reOrganizeInVoiceGrid();
            }
        }

        private void DropOffRoyalUI_LayoutUpdated(object sender, EventArgs e)
        {

        }

        private void btnOneCopy_Click(object sender, RoutedEventArgs e)
        {
            // The toggle state lives in the button's Background. Any brush other than LightPink,
            // the starting one included, turns it pink, and pink turns it white.
            if (btnOneCopy.Background != Brushes.LightPink)
            {
                btnOneCopy.Background = Brushes.LightPink;
            }
            else
            {
                btnOneCopy.Background = Brushes.White;
            }
        }

        private void btnNoTag_Click(object sender, RoutedEventArgs e)
        {
            // Same background toggle as btnOneCopy.
            if (btnNoTag.Background != Brushes.LightPink)
            {
                btnNoTag.Background = Brushes.LightPink;
            }
            else
            {
                btnNoTag.Background = Brushes.White;
            }
        }

        private void txtByPound_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
           
        }

        private void btnDefaultDate2_Click(object sender, RoutedEventArgs e)
        {
            // Raises btnPrint's Click routed event, so the handlers on btnPrint run as if it had
            // been clicked.
            btnPrint.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        }


        private void txtByPound_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void btnCancelZeropay_Click(object sender, RoutedEventArgs e)
        {
            string strCardAmount = txtCard.Text;
            // Writing the same text back alone would not change the box. So the text is first set
            // to 0.00 and then restored, which changes it twice and ends on the original amount.
            // Any TextChanged handling on txtCard then runs with the rate now zero.
            _zeropayRate = 0;
            txtCard.Text = "0.00";
            txtCard.Text = strCardAmount;
        }

        private void btnQuickDrop_Click(object sender, RoutedEventArgs e)
        {
            QuickDrop();
        }
    }
}
