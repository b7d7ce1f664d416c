/*
 * A WPF window that sends one SMS text through Twilio to a comma-separated list of phone numbers
 * and keeps reusable message templates as .txt files in the working directory's Pictures\Sendtext
 * folder. Recipients reach TxtBoxTo from the SendTextCustomer dialog or from
 * getCustomerDataFromDB. When Options.UsePremiumSMS is "1", BtnSend_Click filters the numbers,
 * checks a monthly limit held in Options, and calls premiumSMS to send. It then writes the new
 * count and dates back to the zSetting table. Templates live in two parallel collections,
 * textFiles and cboTemplate.Items, which getTemplates rebuilds from disk when the window loads and
 * after a delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MainModule.Common;
using System.Data.SqlClient;
using System.Net;
using MainModule.Model;
using System.IO;
using System.Text.RegularExpressions;

namespace MainModule.Marketing
{
    /// <summary>
    /// One message template. FileName includes the ".txt" extension and SContent holds the file's
    /// text. This window always sets STitle to an empty string.
    /// </summary>
    public class TextFile
    {
        public string FileName { get; set; }
        public string STitle { get; set; }
        public string SContent { get; set; }
    }

    /// <summary>
    /// SendText.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SendText : Window
    {
        /// <summary>
        /// Kept parallel to cboTemplate.Items, so entry n is the template shown at combo index n.
        /// getTemplates and btnSaveNew_Click add to both together, and SelectionChanged and
        /// btnUpdate_Click look up entries by SelectedIndex.
        /// </summary>
        List<TextFile> textFiles = new List<TextFile>();
        List<CustomerSimply> customerList = new List<CustomerSimply>();
        /// <summary>
        /// Number of sends that returned without throwing during the latest premiumSMS run.
        /// premiumSMS sets it back to 0 at its start.
        /// </summary>
        int iTotalNo;
        /// <summary>
        /// Messages already counted against the current month's limit. It is loaded from
        /// Options.SMS_Count and reset to 0 when a new month is detected.
        /// </summary>
        int iSoFarCount;

        DirectoryInfo di;
        public SendText()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picker opens modally. TxtBoxTo is replaced only when the dialog returns true, so
        /// cancelling keeps the current recipients.
        /// </summary>
        private void BtnSelect_Click(object sender, RoutedEventArgs e)
        {
            SendTextCustomer sendTextCustomer = new SendTextCustomer();
            sendTextCustomer.ShowDialog();
            if (sendTextCustomer.DialogResult == true)
            {
                TxtBoxTo.Text = sendTextCustomer.SPhoneNoList;
            }
        }

        /// <summary>
        /// Reads every customer and keeps only those whose PhoneLast is present and not "0000". It
        /// joins their area, middle and last parts into TxtBoxTo, so area "212", middle "555" and
        /// last "1234" become "2125551234". If no customer qualifies, TxtBoxTo is left as it was.
        /// </summary>
        private void getCustomerDataFromDB()
        {
            try
            {
                SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);

                SqlCommand cmd = new SqlCommand("Select * From Customer ", sqlCon);
                cmd.CommandType = System.Data.CommandType.Text;
                SqlDataAdapter cmd1 = new SqlDataAdapter(cmd);

                System.Data.DataSet ds = new System.Data.DataSet();
                cmd1.Fill(ds);

                customerList.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["PhoneLast"] != DBNull.Value && dr["PhoneLast"].ToString() != "0000")
                        {
                            CustomerSimply s = new CustomerSimply();
                            s.LastName = Convert.ToString(dr["LastName"]);
                            s.FirstName = Convert.ToString(dr["FirstName"]);
                            s.PhoneArea = Convert.ToString(dr["PhoneArea"]);
                            s.PhoneMid = Convert.ToString(dr["PhoneMid"]);
                            s.PhoneLast = Convert.ToString(dr["PhoneLast"]);
                            customerList.Add(s);
                        }
                    }
                }

                if(customerList.Count > 0)
                {
                   
                    String sPhoneNoList = "";
                    int iii = 0;
                    foreach(CustomerSimply s in customerList)
                    {
                        // The counter keeps a comma from appearing before the first number, giving
                        // "a,b,c" rather than ",a,b,c".
                        if(iii == 0)
                        {
                            sPhoneNoList = s.PhoneArea + s.PhoneMid + s.PhoneLast;
                        }
                        else
                        {
                            sPhoneNoList = sPhoneNoList + "," + s.PhoneArea + s.PhoneMid + s.PhoneLast;
                        }
                        iii = iii + 1;
                    }
                    TxtBoxTo.Text = sPhoneNoList;
                }

                sqlCon.Close();
            }
            catch (Exception e)
            {
                // A failure in the query or in the row mapping is written to the log file and also
                // shown to the user. TxtBoxTo is assigned only at the end, so it stays unchanged.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + e.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Refuses to run when there are no recipients. All filtering, limit checks, sending and
        /// counter updates happen only when UsePremiumSMS is "1".
        /// </summary>
        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (TxtBoxTo.Text == "")
                {
                    WindowOK windowOk = new WindowOK();
                    windowOk.StrInformation = "Please select customers first.";
                    windowOk.ShowDialog();
                    return;
                }

                if (Options.UsePremiumSMS == "1")
                {
                    // Keeps a number only if it has exactly 10 characters, does not start with
                    // "000" and contains no run of seven zeros. For example "2125551234" is kept,
                    // while "0001234567" and "555123" are dropped. Each number that passes is
                    // appended with a leading comma.
                    String[] arrayNo = TxtBoxTo.Text.ToString().Split(',');
                    TxtBoxTo.Text = "";
                    foreach(String sNo in arrayNo)
                    {
                        if(sNo.Length == 10 && sNo.Substring(0,3) != "000" && !sNo.Contains("0000000"))
                        {
                            TxtBoxTo.Text += "," + sNo;
                        }
                    }
                    // Removes the leading comma left by the loop above. If no number passed the
                    // filter, TxtBoxTo stays empty.
                    if(TxtBoxTo.Text.Length > 1 && TxtBoxTo.Text.Substring(0,1) == ",")
                    {
                        TxtBoxTo.Text = TxtBoxTo.Text.Substring(1);
                    }

                    // The recipient count is the number of commas plus one, so "a,b,c" gives 3. An
                    // empty box still counts as 1.
                    int iGrpCount = Regex.Matches(TxtBoxTo.Text.ToString(), ",").Count + 1;
                    
                    // Starts from the stored monthly count and resets it to 0 when
                    // GetMonthDifference says the last use was in an earlier month. For example,
                    // with a limit of 500, a stored count of 480 and 30 recipients, 510 exceeds
                    // 500, so the send is refused with "Used : 480 Left : 20".
                    iSoFarCount = Convert.ToInt32(Options.SMS_Count);
                    if (GlobalModules.GetMonthDifference(Convert.ToDateTime(Options.SMS_LastUsedDate), DateTime.Now) > 0)
                    {
                        iSoFarCount = 0;
                    }

                    if (iGrpCount + iSoFarCount > Options.SMS_MessageLimit)
                    {
                        WindowOK window = new WindowOK();
                        window.StrInformation = "You are exceeding the usage limit. " + iGrpCount.ToString() + "\n";

                        window.StrInformation = window.StrInformation + "Used : " + iSoFarCount.ToString() + " Left : " + (Options.SMS_MessageLimit - iSoFarCount).ToString();
                        window.ShowDialog();
                        return;
                    }

                    // A start date of "1/1/2000" is treated as first use. The recipient count
                    // alone is checked against the limit before sending. Afterwards the start date
                    // becomes the first day of the current month, the last-used date becomes
                    // today, and the count becomes the number of recipients, not the number of
                    // successful sends.
                    if (Options.SMS_StartDate == "1/1/2000")
                    {
                        if(iGrpCount > Options.SMS_MessageLimit)
                        {
                            WindowOK window = new WindowOK();
                            window.StrInformation = "You are exceeding the usage limit. " + iGrpCount.ToString();
                            window.ShowDialog();
                            return;
                        }

                        premiumSMS();

                        WindowOK wok = new WindowOK();
                        wok.StrInformation = "Complete for " + iTotalNo.ToString() + " Customers.";
                        wok.ShowDialog();

                        Options.SMS_StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToShortDateString();
                        Options.SMS_LastUsedDate = DateTime.Now.ToShortDateString();
                        Options.SMS_Count = iGrpCount.ToString();
                        SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);
                        sqlCon.Open();
                        SqlCommand sqlCmd = sqlCon.CreateCommand();
                        sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_StartDate'";
                        sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_StartDate);
                        sqlCmd.ExecuteNonQuery();

                        sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_LastUsedDate'";
                        // Clearing the parameters before each reuse of the command stops a second
                        // @Value from being added to its collection.
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_LastUsedDate);
                        sqlCmd.ExecuteNonQuery();

                        sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_Count'";
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_Count);
                        sqlCmd.ExecuteNonQuery();
                        sqlCon.Close();

                    }
                    else
                    {
                        // Compares only the Month property of the last-used date with the current
                        // month. In the same month, the stored count plus the recipients must stay
                        // within the limit. In a different month, the count restarts at 0 unless
                        // the stored count alone already exceeds the limit.
                        if(DateTime.Now.Month == Convert.ToDateTime(Options.SMS_LastUsedDate).Month) // same month
                        {
                            if (iGrpCount + iSoFarCount > Options.SMS_MessageLimit)
                            {
                                WindowOK window = new WindowOK();
                                window.StrInformation = "You are exceeding the usage limit. " + iGrpCount.ToString() + "\n";
                                window.StrInformation = "Used : " + iSoFarCount.ToString() + " Left : " + (Options.SMS_MessageLimit - iSoFarCount).ToString();
                                window.ShowDialog();
                                return;
                            }                           

                            iSoFarCount = Convert.ToInt32(Options.SMS_Count);
                        }
                        else
                        {
                            if (iSoFarCount > Options.SMS_MessageLimit)
                            {
                                WindowOK window = new WindowOK();
                                window.StrInformation = "You are exceeding the usage limit. " + iSoFarCount.ToString();
                                window.ShowDialog();
                                return;
                            }
                            else
                            {
                                iSoFarCount = 0;
                            }
                        }

                        // This prompt has only an OK button, so it announces the send but cannot
                        // cancel it.
                        WindowOK wOk = new WindowOK();
                        wOk.StrInformation = "Starting SMS. Press OK to Begin..";
                        wOk.ShowDialog();

                        premiumSMS();

                        WindowOK wok2 = new WindowOK();
                        wok2.StrInformation = "Complete for " + iTotalNo.ToString() + " Customers.";
                        wok2.ShowDialog();

                        // The new stored count is the earlier count plus the sends that succeeded.
                        // For example, 120 used plus 45 sent gives 165. This branch writes only
                        // SMS_LastUsedDate and SMS_Count, so SMS_StartDate keeps its value.
                        iGrpCount = iSoFarCount + iTotalNo;
                        Options.SMS_Count = iGrpCount.ToString();
                        Options.SMS_LastUsedDate = DateTime.Now.ToShortDateString();
                        SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);
                        sqlCon.Open();
                        SqlCommand sqlCmd = sqlCon.CreateCommand();


                        sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_LastUsedDate'";
                        sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_LastUsedDate);
                        sqlCmd.ExecuteNonQuery();

                        sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_Count'";
                        sqlCmd.Parameters.Clear();
                        sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_Count);
                        sqlCmd.ExecuteNonQuery();
                        sqlCon.Close();
                    }
                }
            }
            catch (Exception xE)
            {
                // After showing the exception, this saves the count and date the same way a
                // finished send does. It uses whatever iSoFarCount and iTotalNo hold when the
                // exception was raised.
                MessageBox.Show(xE.ToString());
                int iGrpCount = iSoFarCount + iTotalNo;
                Options.SMS_Count = iGrpCount.ToString();
                Options.SMS_LastUsedDate = DateTime.Now.ToShortDateString();
                SqlConnection sqlCon = new SqlConnection(DBConnectionInfo.dbConnectionString);
                sqlCon.Open();
                SqlCommand sqlCmd = sqlCon.CreateCommand();


                sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_LastUsedDate'";
                sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_LastUsedDate);
                sqlCmd.ExecuteNonQuery();

                sqlCmd.CommandText = "Update zSetting set Value=@Value where Description = 'SMS_Count'";
                sqlCmd.Parameters.Clear();
                sqlCmd.Parameters.AddWithValue("@Value", Options.SMS_Count);
                sqlCmd.ExecuteNonQuery();
                sqlCon.Close();

            }

        }
        /// <summary>
        /// Sets TLS 1.2 and Expect100Continue on ServicePointManager before any Twilio call, then
        /// initialises the client with the SID and token from Options. It reads TxtBoxTo when
        /// called, so BtnSend_Click's filtering must run first. Each number receives TextMsg's
        /// text, sent from "+1" plus the sender number to "+1" plus that number.
        /// </summary>
        private void premiumSMS()
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;


                iTotalNo = 0;

                Twilio.TwilioClient.Init(Options.SMS_SID, Options.SMS_AuthToken);

                String[] arrayPhoneNo = TxtBoxTo.Text.ToString().Split(',');
                
                for (int i = 0; i < arrayPhoneNo.Length; i++)
                {
                    // The empty catch skips a number whose send failed without counting it, so
                    // iTotalNo counts only sends that returned and the loop moves on to the next
                    // number.
                    try
                    {
                        {
                            var StrBody = TextMsg.Text;
                            var From = new Twilio.Types.PhoneNumber("+1" + Options.SMS_SenderPhoneNo);
                            var message = Twilio.Rest.Api.V2010.Account.MessageResource.Create(new Twilio.Types.PhoneNumber("+1" + arrayPhoneNo[i]), null, From, null, StrBody, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                            iTotalNo++;
                            
                            // Shows progress after every 400 successful sends. For example, with
                            // 1000 numbers it shows "400/1000" and then "800/1000".
                            if(iTotalNo % 400 == 0)
                            {
                                MessageBox.Show(iTotalNo.ToString() + "/" + arrayPhoneNo.Length.ToString());
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }               
                
            }
            catch (Exception localE)
            {
                // Reports how many messages went out before an error outside the per-number loop
                // stopped the run.
                MessageBox.Show("i# : " + iTotalNo.ToString() + " " + localE.ToString());
            }

        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes TextMsg to &lt;current directory&gt;\Pictures\Sendtext\&lt;subject&gt;.txt,
        /// replacing any existing file with that name. It then adds the template to textFiles and
        /// cboTemplate together. The folder comes from getTemplates, which runs when the window
        /// loads.
        /// </summary>
        private void btnSaveNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if(TxtBoxSubject.Text == "" || TextMsg.Text == "")
                {
                    WindowOK windowOk = new WindowOK();
                    windowOk.StrInformation = "Please fill out the title and content.";
                    windowOk.ShowDialog();
                    return;
                }

                System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + "\\Pictures\\Sendtext\\" + TxtBoxSubject.Text + ".txt", TextMsg.Text);
                WindowOK windowOk1 = new WindowOK();
                windowOk1.StrInformation = "Done.";
                windowOk1.ShowDialog();

                TextFile textFile = new TextFile();
                textFile.FileName = TxtBoxSubject.Text + ".txt";
                textFile.STitle = "";
                textFile.SContent = TextMsg.Text;
                textFiles.Add(textFile);
                cboTemplate.Items.Add(TxtBoxSubject.Text);

                // Selecting the new entry fires SelectionChanged, which reloads the fields from
                // textFiles and locks the subject box.
                cboTemplate.SelectedIndex = cboTemplate.Items.Count - 1;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }

        }

        /// <summary>
        /// Writes to the file named by the subject box, then updates the textFiles entry at the
        /// current combo index. While a template is selected, the subject box is disabled, so the
        /// name written matches the selected file. With nothing selected the index is -1, the list
        /// lookup throws after the file has been written, and the catch shows the exception.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (TxtBoxSubject.Text == "" || TextMsg.Text == "")
                {
                    WindowOK windowOk = new WindowOK();
                    windowOk.StrInformation = "Please fill out the title and content.";
                    windowOk.ShowDialog();
                    return;
                }

                System.IO.File.WriteAllText(System.IO.Directory.GetCurrentDirectory() + "\\Pictures\\Sendtext\\" + TxtBoxSubject.Text + ".txt", TextMsg.Text);
                WindowOK windowOk1 = new WindowOK();
                windowOk1.StrInformation = "Done.";
                windowOk1.ShowDialog();

                textFiles[cboTemplate.SelectedIndex].FileName = TxtBoxSubject.Text + ".txt";
                textFiles[cboTemplate.SelectedIndex].STitle = "";
                textFiles[cboTemplate.SelectedIndex].SContent = TextMsg.Text;

            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }

        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                WindowYesNo windowYesNo = new WindowYesNo();
                windowYesNo.MyQuestion = "Do you want to delete this message ? ";
                windowYesNo.ShowDialog();
                // WindowYesNo reports its answer as the string "Yes", and anything else stops the
                // delete before any file is touched.
                if (windowYesNo.DialogResult != "Yes") return;
                if (TxtBoxSubject.Text == "" || TextMsg.Text == "")
                {
                    WindowOK windowOk = new WindowOK();
                    windowOk.StrInformation = "Please select a message first.";
                    windowOk.ShowDialog();
                    return;
                }

                // Deletes the file named by the subject box. getTemplates then rebuilds textFiles
                // and the combo from disk, so the removed template drops out of both.
                System.IO.File.Delete(System.IO.Directory.GetCurrentDirectory() + "\\Pictures\\Sendtext\\" + TxtBoxSubject.Text + ".txt");
                
                getTemplates();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                getTemplates();
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }


        /// <summary>
        /// Clears both collections, creates the template folder if it is missing, and reads every
        /// *.txt file in the order GetFiles returns them. Each file becomes a TextFile and a combo
        /// item, so their indexes line up. Clearing the combo items fires SelectionChanged with -1,
        /// which empties the subject and message boxes.
        /// </summary>
        private void getTemplates()
        {
            try
            {
                cboTemplate.Items.Clear();
                textFiles.Clear();
                String sDirPhoto = Directory.GetCurrentDirectory() + "\\Pictures\\Sendtext";
                if (!System.IO.Directory.Exists(sDirPhoto))
                {
                    System.IO.Directory.CreateDirectory(sDirPhoto);
                }
                di = new DirectoryInfo(sDirPhoto);
                FileInfo[] Files = di.GetFiles("*.txt");
                if (Files.Count() == 0) return;

                foreach (FileInfo file in Files)
                {
                    TextFile textFile = new TextFile();
                    textFile.FileName = file.Name;
                    textFile.STitle = "";
                    String sFileName = sDirPhoto + "\\" + file.Name;
                    FileInfo aFile = new FileInfo(sFileName);

                    textFile.SContent = System.IO.File.ReadAllText(sFileName);

                    textFiles.Add(textFile);
                    // Replace removes every ".txt" in the name, so "a.txt.txt" appears as "a".
                    // FileName keeps the full name.
                    cboTemplate.Items.Add(file.Name.Replace(".txt", ""));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// An index of -1 means nothing is selected, so the fields are emptied and the subject can
        /// be edited. Otherwise the template at the same index in textFiles is loaded and the
        /// subject is locked, so btnUpdate_Click writes back to the same file.
        /// </summary>
        private void cboTemplate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(cboTemplate.SelectedIndex == -1)
            {
                TxtBoxSubject.Text = "";
                TextMsg.Text = "";
                TxtBoxSubject.IsEnabled = true;
            }
            else
            {
                TxtBoxSubject.Text = textFiles[cboTemplate.SelectedIndex].FileName.Replace(".txt", "");
                TextMsg.Text = textFiles[cboTemplate.SelectedIndex].SContent;
                TxtBoxSubject.IsEnabled = false;
            }
        }

        /// <summary>
        /// Resets recipients, subject and message and re-enables the subject box. The combo
        /// selection is left unchanged.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            TxtBoxTo.Text = "";
            TxtBoxSubject.Text = "";
            TextMsg.Text = "";
            TxtBoxSubject.IsEnabled = true;
        }

        /// <summary>
        /// Limits the message to 160 characters, one standard SMS, so pasting 200 characters keeps
        /// the first 160. Setting Text raises this event again, but at exactly 160 characters the
        /// check fails and no loop follows. Setting Text also moves the caret, so it is placed back
        /// at the end.
        /// </summary>
        private void TextMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(TextMsg.Text.Length > 160)
            {
                TextMsg.Text = TextMsg.Text.Substring(0, 160);
                TextMsg.SelectionStart = TextMsg.Text.Length;
                TextMsg.SelectionLength = 0;
            }
        }
    }
}
