/*
 * Holds the helpers that screens share: day-by-day text logs in a Log folder beside the program, a
 * SearchHistory row per customer visit, switching screens by replacing the content of the nearest
 * ContentControl, and small date, text and printer helpers. Settings load in layers.
 * getDBConntionInfo has to run first, because every database read here uses the
 * DBConnectionInfo.dbConnectionString it builds. getSettingValues then copies zSetting rows into
 * the static setting classes by OrderNo. getLocalSettingValues has to run after it so that the
 * station's values in localSetting.xml overwrite the shared ones. Each get method catches and logs
 * its own exceptions, so a failed read leaves the values loaded earlier in place.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace MainModule.Common
{
    /// <summary>
    /// Program-wide helpers: log files, screen switching, date and text helpers, and the
    /// loading of the settings into DBConnectionInfo, BusinessInfo, SettingInfo, Options,
    /// MenuOptions, Discount and localSettingInfo.
    /// </summary>
    public static class GlobalModules
    {
        /// <summary>
        /// The members have explicit numbers, so reordering them or adding new ones does not change
        /// the values already in use.
        /// </summary>
        public enum FromScreen
        {
            PICKUPSEARCH = 1,
            PICKUPMENU = 2,
            ROYALMAIN = 99
        }

        /// <summary>
        /// The numbers match the DropOrPickup codes 1 and 2 that writeCustomerID stores; code 3, a
        /// new customer, has no member here.
        /// </summary>
        public enum DropOrPickup
        {
            DROP = 1,
            PICKUP = 2
        }

        /// <summary>
        /// Starts as an empty table with no columns. getMemoInfo replaces it only after a read
        /// succeeds, so a failed read keeps the previous table.
        /// </summary>
        internal static DataTable memoTable = new DataTable();

        #region Log files
        /// <summary>
        /// Called on every write. CreateDirectory does nothing when the folder already exists, so
        /// old logs are kept.
        /// </summary>
        private static string logFolder()
        {
            // This is the program's base folder, not the working folder that getLocalSettingValues
            // reads from. The two differ when the program is started from elsewhere.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Appends an error message, with the time, to the day's message log (Log\Message_yyyyMMdd.txt).
        /// A failure to write is ignored: logging never stops the caller.
        /// </summary>
        public static void writeMessageToFile(string message)
        {
            // The date in the file name is taken at each call, so entries written after midnight
            // go into the next day's file.
            try
            {
                // The invariant culture keeps Gregorian digits whatever the regional settings are,
                // so with yyyyMMdd the log files sort by name in date order.
                string fileName = Path.Combine(logFolder(), "Message_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt");
                File.AppendAllText(fileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "  " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends a line to the day's history log (Log\History_yyyyMMdd.txt): the time, the kind
        /// of entry, the logged-in employee and the text.
        /// </summary>
        public static void writeHistoryToFile(int kind, string message)
        {
            // Same daily-file scheme as writeMessageToFile, in a separate History file.
            try
            {
                string fileName = Path.Combine(logFolder(), "History_" + DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ".txt");
                // SettingInfo.EmployeeID is read when the line is written, so entries made before
                // a login carry whatever value it holds then.
                File.AppendAllText(fileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "  [" + kind.ToString(CultureInfo.InvariantCulture) + "] Emp " + SettingInfo.EmployeeID.ToString(CultureInfo.InvariantCulture) + " : " + message + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records the visit of the customer just served in SearchHistory (CustomerID, VisitDate
        /// now, DropOrPickup = kind: 1 drop-off, 2 pickup, 3 new customer), the rows that the
        /// Last History lists of DropSearch and SearchCustomer show.
        /// </summary>
        public static void writeCustomerID(string customerID, int kind)
        {
            // Every failure is only logged and no row is written. For example, a customerID that
            // is not an integer throws FormatException inside this try.
            try
            {
                using (SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString))
                {
                    SqlCommand command = new SqlCommand("insert into SearchHistory ( CustomerID, VisitDate, DropOrPickup ) values ( @CustomerID, @VisitDate, @DropOrPickup )", connection);
                    // A null customerID converts to 0 rather than throwing, so a row with
                    // CustomerID 0 is inserted.
                    command.Parameters.AddWithValue("@CustomerID", Convert.ToInt32(customerID, CultureInfo.InvariantCulture));
                    command.Parameters.AddWithValue("@VisitDate", DateTime.Now);
                    // Sent as a 16-bit integer, matching the kinds 1 to 3 described above.
                    command.Parameters.AddWithValue("@DropOrPickup", (short)kind);
                    // The using block closes the connection after the insert, even when
                    // ExecuteNonQuery throws.
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - writeCustomerID() : " + ex.Message);
            }
        }

        /// <summary>
        /// The station name comes from localSettingInfo, so it appears only if
        /// getLocalSettingValues has already run.
        /// </summary>
        public static void recordProgramStartTime()
        {
            writeHistoryToFile(0, "Program Start - Station " + localSettingInfo.machineID);
        }
        #endregion

        #region Screens
        /// <summary>
        /// Shows `to` in place of `from`: the content of the ContentControl that holds `from`
        /// (MainWindow's ccMain) becomes `to`.
        /// </summary>
        public static void JumpToWindow(UserControl from, UserControl to)
        {
            // Tries the logical parent first and falls back to the visual parent. This finds the
            // holder both for a screen set as Content and for one reached only through a template.
            DependencyObject parent = LogicalTreeHelper.GetParent(from) ?? VisualTreeHelper.GetParent(from);
            // Takes the first ContentControl found. UserControl, Button and Window all derive from
            // ContentControl, so if `from` sits inside one of them, that element's content is the
            // one replaced.
            while (parent != null && !(parent is ContentControl))
                parent = LogicalTreeHelper.GetParent(parent) ?? VisualTreeHelper.GetParent(parent);

            ContentControl holder = parent as ContentControl;
            if (holder == null)
            {
                // Nothing is switched; the current screen stays on view.
                writeMessageToFile("GlobalModules - JumpToWindow() : no screen holder for " + from.GetType().Name);
                return;
            }
            // Setting Content takes `from` out of the tree, which raises its Unloaded event, and
            // loads `to` in its place.
            holder.Content = to;
        }

        /// <summary>
        /// Shows a new screen of type T in place of `from`.
        /// </summary>
        public static void JumpToWindow<T>(UserControl from) where T : UserControl
        {
            // T needs a public parameterless constructor. An exception thrown by that constructor
            // arrives wrapped in TargetInvocationException and is not caught here.
            JumpToWindow(from, Activator.CreateInstance<T>());
        }

        /// <summary>
        /// The first element of type T below parent in the visual tree (depth first), or null.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // The search goes depth first: a match deep inside the first child wins over a direct
            // child of type T that comes later.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                // GetChild returns a DependencyObject. Children that are not Visual, such as
                // Visual3D, are skipped together with everything below them.
                Visual v = VisualTreeHelper.GetChild(parent, i) as Visual;
                if (v == null)
                    continue;
                child = v as T;
                if (child == null)
                    child = GetVisualChild<T>(v);
                if (child != null)
                    break;
            }
            return child;
        }
        #endregion

        #region Dates and text
        /// <summary>
        /// Sunday of the current week, at midnight.
        /// </summary>
        public static DateTime FirstDayOfCurrentWeek()
        {
            // Uses today's date, so the result changes at midnight, not at any fixed hour.
            return StartOfWeek(DateTime.Today);
        }

        /// <summary>
        /// Sunday of the week that holds dt, at midnight.
        /// </summary>
        public static DateTime StartOfWeek(DateTime dt)
        {
            // DayOfWeek counts Sunday as 0 and Saturday as 6. A Wednesday (3) goes back 3 days to
            // Sunday, and a Sunday returns itself. The culture's first day of the week is not
            // used.
            return dt.Date.AddDays(-(int)dt.DayOfWeek);
        }

        /// <summary>
        /// Calendar months from startDate to endDate (1 Jan to 31 Jan is 0, 31 Jan to 1 Feb is 1);
        /// negative when endDate is in an earlier month.
        /// </summary>
        public static int GetMonthDifference(DateTime startDate, DateTime endDate)
        {
            // Only the year and month count; days are ignored. December of one year to January of
            // the next gives 1*12 + 1 - 12 = 1.
            return (endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month;
        }

        /// <summary>
        /// The caller's NumberStyles decides what counts as a number, and the station's culture
        /// decides the decimal separator. A null value gives false.
        /// </summary>
        public static bool isNumeric(string val, NumberStyles numberStyle)
        {
            double result;
            return double.TryParse(val, numberStyle, CultureInfo.CurrentCulture, out result);
        }

        /// <summary>
        /// Title case: the first letter of every word upper case, the rest lower case
        /// ("SMITH, JOHN" gives "Smith, John").
        /// </summary>
        public static string UppercaseWords(string value)
        {
            // Null or empty is returned unchanged.
            if (string.IsNullOrEmpty(value))
                return value;
            // Everything is lowered first, so letters that were upper case inside a word become
            // lower case.
            char[] array = value.ToLower().ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                // Only a space starts a new word. "o'neil-smith" gives "O'neil-smith", and a
                // letter after a tab stays lower case.
                if (i == 0 || array[i - 1] == ' ')
                    array[i] = char.ToUpper(array[i]);
            }
            return new string(array);
        }

        /// <summary>
        /// The text with its first letter upper case; the rest stays as it is.
        /// </summary>
        public static string UppercaseFirst(string s)
        {
            // Unlike UppercaseWords, null becomes an empty string here.
            if (string.IsNullOrEmpty(s))
                return string.Empty;
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Repairs text whose UTF-8 bytes were read as single-byte characters: the characters are
        /// turned back into those bytes and decoded as UTF-8.
        /// </summary>
        public static string Utf8ToUtf16(string utf8String)
        {
            // Encoding.Default is the platform's default encoding, so which bytes come back
            // depends on where the program runs.
            byte[] utf8Bytes = Encoding.Default.GetBytes(utf8String);
            // Decodes the bytes as UTF-8 and re-encodes them as UTF-16. Invalid UTF-8 sequences
            // become the U+FFFD replacement character.
            byte[] utf16Bytes = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, utf8Bytes);
            return Encoding.Unicode.GetString(utf16Bytes);
        }

        public static string GetDefaultPrinterName()
        {
            // A new PrinterSettings starts out pointing at the system's default printer, and its
            // PrinterName is that printer's name.
            return new System.Drawing.Printing.PrinterSettings().PrinterName;
        }
        #endregion

        #region Settings
        /// <summary>
        /// Reads the database server from App.config (appSettings ServerAddress, ServerPort,
        /// UserID, Password) and builds dbConnectionString for the TalneNo database.
        /// </summary>
        public static void getDBConntionInfo()
        {
            // A missing key becomes an empty string, not an error. With no address and no port,
            // the source ends up as just a comma.
            try
            {
                DBConnectionInfo.ipAddress = ConfigurationManager.AppSettings["ServerAddress"] ?? "";
                DBConnectionInfo.portNo = ConfigurationManager.AppSettings["ServerPort"] ?? "";
                DBConnectionInfo.userID = ConfigurationManager.AppSettings["UserID"] ?? "";
                DBConnectionInfo.password = ConfigurationManager.AppSettings["Password"] ?? "";
                setDBConnectionString();
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getDBConntionInfo() : " + ex.Message);
            }
        }

        private static void setDBConnectionString()
        {
            // The parts are joined as Password=...;User Id=...;Initial Catalog=TalneNo;Data
            // Source=address,port. SQL Server reads the number after the comma as the TCP port.
            string connectionString = "";
            connectionString += "Password=" + DBConnectionInfo.password + ";";
            connectionString += "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString += "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;
            DBConnectionInfo.dbConnectionString = connectionString;
        }

        /// <summary>
        /// Fill opens the closed connection itself and closes it again, so no Open call is needed.
        /// Exceptions go to the caller, and every caller catches and logs them.
        /// </summary>
        private static DataTable readTable(SqlCommand command)
        {
            DataTable table = new DataTable();
            using (SqlConnection connection = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                // The command may be built without a connection; it is given this one just before
                // the read.
                command.Connection = connection;
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                    adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// Loads every zSetting row: business information, ticket and printer settings, options
        /// and menu slots.
        /// </summary>
        public static void getSettingValues()
        {
            try
            {
                // Rows are applied in ascending OrderNo, so if two rows share a number, the later
                // one wins.
                setSettingValues(readTable(new SqlCommand("Select * From zSetting order by OrderNo")));
            }
            catch (Exception ex)
            {
                // Besides logging, the error is shown to the user, because without these settings
                // the program runs on its defaults.
                writeMessageToFile("GlobalModules - getSettingValues() : " + ex.Message);
                MessageBox.Show("GlobalModules - getSettingValues() : " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the settings that the manager's setting screen edits (every group but Printer).
        /// </summary>
        public static void getSettingValues_Manager()
        {
            try
            {
                // Rows of the Printer group are left out, so whatever those rows would set keeps
                // its current value.
                SqlCommand command = new SqlCommand("Select * From zSetting where GroupCode <> @GroupCode order by OrderNo");
                command.Parameters.AddWithValue("@GroupCode", "Printer");
                setSettingValues(readTable(command));
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getSettingValues_Manager() : " + ex.Message);
                MessageBox.Show("GlobalModules - getSettingValues_Manager() : " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the store's name and address (the Business rows of zSetting).
        /// </summary>
        public static void getBusinessInfo()
        {
            try
            {
                // Only the rows of this group are passed on, so only the settings they map to are
                // changed.
                SqlCommand command = new SqlCommand("Select * From zSetting where GroupCode = @GroupCode order by OrderNo");
                command.Parameters.AddWithValue("@GroupCode", "Business");
                setSettingValues(readTable(command));
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getBusinessInfo() : " + ex.Message);
            }
        }

        /// <summary>
        /// Trims spaces and parses with the invariant culture. " 3 " gives 3, while "3.0" or ""
        /// keeps the current value.
        /// </summary>
        private static int toInt(string value, int current)
        {
            int result;
            return int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : current;
        }

        private static decimal toDecimal(string value, decimal current)
        {
            decimal result;
            // NumberStyles.Number allows a thousands comma and a decimal point, so "1,250.50"
            // gives 1250.50. "1.250,50" fails and keeps the current value.
            return decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : current;
        }

        private static double toDouble(string value, double current)
        {
            double result;
            // Same rules as toDecimal, for the one double setting.
            return double.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : current;
        }

        /// <summary>
        /// Puts zSetting rows (columns OrderNo, Value, Comment) into the setting classes, each row
        /// by its OrderNo. Rows with another number are not used here. A number setting whose
        /// value is not a number keeps its current value.
        /// </summary>
        public static void setSettingValues(DataTable settingTable)
        {
            // There is no catch here. An exception stops the loop, and the rows already processed
            // stay applied.
            foreach (DataRow row in settingTable.Rows)
            {
                // Convert.ToInt32 throws on a NULL OrderNo.
                int orderNo = Convert.ToInt32(row["OrderNo"]);
                // A NULL Value becomes an empty string, so the number parsers keep the current
                // value.
                string value = Convert.ToString(row["Value"]);
                // The Comment column is optional, so a query that does not return it still works.
                string comment = settingTable.Columns.Contains("Comment") ? Convert.ToString(row["Comment"]) : "";

                switch (orderNo)
                {
                    // Business
                    case 1: BusinessInfo.BusinessName = value; BusinessInfo.Comment = comment; break;
                    case 2: BusinessInfo.Address = value; break;
                    case 3: BusinessInfo.City = value; break;
                    case 4: BusinessInfo.State = value; break;
                    case 5: BusinessInfo.Zipcode = value; break;
                    case 6: BusinessInfo.PhoneNo = value; break;

                    // Ticket
                    case 7: SettingInfo.businessHour1 = value; break;
                    case 8: SettingInfo.businessHour2 = value; break;
                    case 9: SettingInfo.businessHour3 = value; break;
                    case 10: SettingInfo.businessHour4 = value; break;
                    case 11: SettingInfo.dueDay = toInt(value, SettingInfo.dueDay); break;
                    case 12: SettingInfo.dueDayTime = value; break;
                    case 13: SettingInfo.dueDayTime_Sat = value; break;
                    case 14: SettingInfo.printAddress = toInt(value, SettingInfo.printAddress); break;
                    // True only for "1" after trimming; "01" or "true" give false.
                    case 15: SettingInfo.checkPassword = value.Trim() == "1"; break;

                    case 17: Options.NoOfDropCopies = toInt(value, Options.NoOfDropCopies); break;
                    case 18: Options.NoOfShirtCopies = toInt(value, Options.NoOfShirtCopies); break;
                    case 19: Options.NoOfQuickEditCopies = toInt(value, Options.NoOfQuickEditCopies); break;
                    case 20: Options.NoOfQuickCopies = toInt(value, Options.NoOfQuickCopies); break;
                    case 21: Options.ShowKeyboard = toInt(value, Options.ShowKeyboard); break;
                    case 22: Options.ShowSummary = toInt(value, Options.ShowSummary); break;
                    case 23: Options.CouponOption = value; break;

                    case 34: SettingInfo.BackupDestination = value; break;
                    case 35: SettingInfo.InvoiceType = toInt(value, SettingInfo.InvoiceType); break;
                    case 38: SettingInfo.editTagPrinting = toInt(value, SettingInfo.editTagPrinting); break;
                    case 39: Options.Keyboard = toInt(value, Options.Keyboard); break;
                    case 40: Options.NameSearch = toInt(value, Options.NameSearch); break;
                    case 41: Options.PhoneNoShow = toInt(value, Options.PhoneNoShow); break;
                    case 42: Options.TotalHowShow = toInt(value, Options.TotalHowShow); break;
                    case 43: Options.PrintBusinessHours = toInt(value, Options.PrintBusinessHours); break;
                    case 44: Options.PrintEmployeeID = toInt(value, Options.PrintEmployeeID); break;

                    // Card terminal
                    case 45: SettingInfo.SP30CommType = value; break;
                    // The card terminal address, port and integration can be overwritten by
                    // swiperIP, swiperPort and swiperIntegration in localSetting.xml.
                    case 46: SettingInfo.SP30IP = value; break;
                    case 47: SettingInfo.SP30Port = value; break;
                    case 48: SettingInfo.SP30TimeOut = value; break;
                    case 49: SettingInfo.SP30BaudRate = value; break;
                    case 51: SettingInfo.CCIntegration = value; break;

                    case 53: SettingInfo.ConditionMsg1 = value; break;
                    case 56: SettingInfo.PrtAltCondition = value; break;

                    // Options
                    case 57: Options.Version = toInt(value, Options.Version); break;
                    case 58: Options.PrintTopReady = toInt(value, Options.PrintTopReady); break;
                    case 59: Options.DefaultStarch = toInt(value, Options.DefaultStarch); break;
                    case 60: Options.SameDayOption = toInt(value, Options.SameDayOption); break;
                    case 61: Options.SameDaySurchargeValue = toDecimal(value, Options.SameDaySurchargeValue); break;
                    case 62: Options.MergeOption = toInt(value, Options.MergeOption); break;
                    case 63: Options.PrintOneOption = toInt(value, Options.PrintOneOption); break;
                    case 64: Options.NoOfHHCopies = toInt(value, Options.NoOfHHCopies); break;
                    case 65: Options.NoOfDeliveryCopies = toInt(value, Options.NoOfDeliveryCopies); break;
                    case 66: Options.EditedDateOption = toInt(value, Options.EditedDateOption); break;
                    case 67: Options.DefaultPayType = toInt(value, Options.DefaultPayType); break;
                    case 68: Options.DefaultUpchargePanel = value; break;
                    case 70: Options.Endline1 = value; break;
                    case 71: Options.Endline2 = value; break;
                    case 72: Options.Endline3 = value; break;
                    case 73: Options.EndBlankLinesForCustomer = toInt(value, Options.EndBlankLinesForCustomer); break;
                    case 74: Options.EndBlankLinesForStore = toInt(value, Options.EndBlankLinesForStore); break;
                    case 76: Options.NoOfBoxCopies = toInt(value, Options.NoOfBoxCopies); break;
                    case 77: Options.PrepayHold = toInt(value, Options.PrepayHold); break;
                    case 80: Options.blockDiscount = toInt(value, Options.blockDiscount); break;
                    case 81: Options.onlyWashNFold = toInt(value, Options.onlyWashNFold); break;
                    case 82: Options.voiceFunction = toInt(value, Options.voiceFunction); break;
                    case 84: Options.intQuickButtonPos = toInt(value, Options.intQuickButtonPos); break;
                    case 85: Options.dEnvRate = toDouble(value, Options.dEnvRate); break;
                    case 86: Options.EnvOption = toInt(value, Options.EnvOption); break;
                    case 87: Options.CC2Company = value; break;
                    case 88: Options.CC2Username = value; break;
                    case 89: Options.CC2Password = value; break;
                    case 91: Options.DefaultEmp = value; break;
                    case 93: Options.BusinessModel = toInt(value, Options.BusinessModel); break;
                    case 94: Options.Rounding = toInt(value, Options.Rounding); break;
                    case 95: Options.CheckPWDEnter = toInt(value, Options.CheckPWDEnter); break;
                    case 96: Options.VoidEditOpenDrawer = value; break;
                    case 98: Options.IncludingDropEmp = toInt(value, Options.IncludingDropEmp); break;
                    case 99: Options.SeperateInvoice = value; break;
                    case 100: Options.ScalePortNo = value; break;
                    case 101: Options.PrintRackSlip = toInt(value, Options.PrintRackSlip); break;
                    case 102: Options.DateForChargeAccount = toInt(value, Options.DateForChargeAccount); break;
                    case 104: Options.PrintWithDrycleaning = toInt(value, Options.PrintWithDrycleaning); break;
                    case 105: Options.BigLetterForDropDate = toInt(value, Options.BigLetterForDropDate); break;
                    case 106: Options.SummaryPassword = toInt(value, Options.SummaryPassword); break;
                    case 107: Options.VoidPassword = toInt(value, Options.VoidPassword); break;
                    case 108: Options.EditPassword = toInt(value, Options.EditPassword); break;
                    case 109: Options.OpenDrawerPassword = toInt(value, Options.OpenDrawerPassword); break;
                    case 110: Options.ShirtInvoiceItems = toInt(value, Options.ShirtInvoiceItems); break;
                    case 111: Options.PriceAtInvoice = toInt(value, Options.PriceAtInvoice); break;
                    case 112: Options.TagOptions = toInt(value, Options.TagOptions); break;
                    case 113: Options.PressOnlyMethod = toInt(value, Options.PressOnlyMethod); break;
                    case 114: Options.PrintPhoneInShirtInv = toInt(value, Options.PrintPhoneInShirtInv); break;
                    case 117: Options.WebCamera = toInt(value, Options.WebCamera); break;
                    case 119: Options.TagSpaceInInvoice = toInt(value, Options.TagSpaceInInvoice); break;
                    case 121: Options.PayableTo = value; break;
                    case 124: Options.PopupNote = toInt(value, Options.PopupNote); break;
                    case 126: Options.ScaleCompany = value; break;
                    case 128: Options.ScalingWay = toInt(value, Options.ScalingWay); break;
                    case 129: Options.OptionClickForce = toInt(value, Options.OptionClickForce); break;
                    case 131: SettingInfo.TagShirtPrint = value; break;
                    case 132: Options.LogoPrint = toInt(value, Options.LogoPrint); break;
                    case 133: Options.Endline3Location = toInt(value, Options.Endline3Location); break;
                    case 135: Options.ScaleEntryDisable = toInt(value, Options.ScaleEntryDisable); break;
                    case 137: Options.ZeroPayRate = value; break;
                    // Can also be overwritten by secondDisplay in localSetting.xml.
                    case 138: Options.SecondDisplay = toInt(value, Options.SecondDisplay); break;
                    case 147: Options.CloudingDelivery = toInt(value, Options.CloudingDelivery); break;
                    case 149: Options.UseDefaultEmp = toInt(value, Options.UseDefaultEmp); break;
                    case 150: Options.ScaleAccumulationWay = toInt(value, Options.ScaleAccumulationWay); break;
                    case 151: Options.InvoiceOption2 = toInt(value, Options.InvoiceOption2); break;
                    case 152: Options.ZeroPayName = value; break;

                    // SMS; the SID and token are saved encrypted by the setting screen.
                    case 153: Options.UsePremiumSMS = value; break;
                    // An empty value stays empty. A value that DecryptString cannot read throws,
                    // which ends the loop, so the rows after it (156 onward) are not applied.
                    case 154: Options.SMS_SID = value == "" ? "" : CommonModule.DecryptString(value); break;
                    case 155: Options.SMS_AuthToken = value == "" ? "" : CommonModule.DecryptString(value); break;
                    case 156: Options.SMS_SenderPhoneNo = value; break;
                    case 158: Options.SMS_StartDate = value; break;
                    case 159: Options.SMS_LastUsedDate = value; break;
                    // Kept as text; the parsing is left to whatever uses it.
                    case 160: Options.SMS_Count = value; break;
                    case 161: Options.SMS_MessageLimit = toInt(value, Options.SMS_MessageLimit); break;
                    case 162: Options.AskHowManyInvoices = toInt(value, Options.AskHowManyInvoices); break;

                    // The mail account that statements are sent from
                    case 164: EmailInfo.SenderEmail = value; break;
                    case 165: EmailInfo.EmailPassword = value; break;
                    case 166: EmailInfo.SMTPserver = value; break;
                    case 167: EmailInfo.SMTPport = value; break;

                    case 501: Options.RPickupReturnScreen = toInt(value, Options.RPickupReturnScreen); break;
                    case 502: Options.RAlterationPopup = toInt(value, Options.RAlterationPopup); break;
                    case 504: Options.RSeperateWFReport = toInt(value, Options.RSeperateWFReport); break;
                    case 505: Options.RDefaultReceiptSales = toInt(value, Options.RDefaultReceiptSales); break;
                    case 507: Options.REmployeeCashdrawer = toInt(value, Options.REmployeeCashdrawer); break;
                    case 801: Options.CouponCountMethod = value; break;
                    case 900: Options.CheckDemoString = value; break;

                    // Menu slots and the employee level each one needs
                    case 901: MenuOptions.MenuC1 = toInt(value, MenuOptions.MenuC1); break;
                    case 902: MenuOptions.MenuC2 = toInt(value, MenuOptions.MenuC2); break;
                    case 903: MenuOptions.MenuC3 = toInt(value, MenuOptions.MenuC3); break;
                    case 904: MenuOptions.MenuL1 = toInt(value, MenuOptions.MenuL1); break;
                    case 905: MenuOptions.MenuL2 = toInt(value, MenuOptions.MenuL2); break;
                    case 906: MenuOptions.MenuL3 = toInt(value, MenuOptions.MenuL3); break;
                    case 907: MenuOptions.MenuL4 = toInt(value, MenuOptions.MenuL4); break;
                    case 908: MenuOptions.MenuR1 = toInt(value, MenuOptions.MenuR1); break;
                    case 909: MenuOptions.MenuR2 = toInt(value, MenuOptions.MenuR2); break;
                    case 910: MenuOptions.MenuR3 = toInt(value, MenuOptions.MenuR3); break;
                    case 911: MenuOptions.MenuR4 = toInt(value, MenuOptions.MenuR4); break;
                    case 921: MenuOptions.MenuMC1 = toInt(value, MenuOptions.MenuMC1); break;
                    case 922: MenuOptions.MenuMC2 = toInt(value, MenuOptions.MenuMC2); break;
                    case 923: MenuOptions.MenuMC3 = toInt(value, MenuOptions.MenuMC3); break;
                    case 924: MenuOptions.MenuML1 = toInt(value, MenuOptions.MenuML1); break;
                    case 925: MenuOptions.MenuML2 = toInt(value, MenuOptions.MenuML2); break;
                    case 926: MenuOptions.MenuML3 = toInt(value, MenuOptions.MenuML3); break;
                    case 927: MenuOptions.MenuML4 = toInt(value, MenuOptions.MenuML4); break;
                    case 928: MenuOptions.MenuMR1 = toInt(value, MenuOptions.MenuMR1); break;
                    case 929: MenuOptions.MenuMR2 = toInt(value, MenuOptions.MenuMR2); break;
                    case 930: MenuOptions.MenuMR3 = toInt(value, MenuOptions.MenuMR3); break;
                    case 931: MenuOptions.MenuMR4 = toInt(value, MenuOptions.MenuMR4); break;

                    case 998: Options.ShirtNo = value; break;
                }
            }
        }

        /// <summary>
        /// Reads this station's settings from localSetting.xml in the working folder (the file
        /// SetupStation edits). A missing file leaves the values as they are.
        /// </summary>
        public static void getLocalSettingValues()
        {
            try
            {
                // The working folder, which can differ from the program's folder that holds the
                // Log folder.
                string fileName = Path.Combine(Directory.GetCurrentDirectory(), "localSetting.xml");
                if (!File.Exists(fileName))
                {
                    // A missing file is only logged and shows no message box. The shared zSetting
                    // values stay in effect.
                    writeMessageToFile("GlobalModules - getLocalSettingValues() : " + fileName + " not found");
                    return;
                }
                // A malformed file throws inside XDocument.Load. That is caught below, logged and
                // shown, and no value changes.
                setLocalSettingValues(XDocument.Load(fileName));
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getLocalSettingValues() : " + ex.Message);
                MessageBox.Show("GlobalModules - getLocalSettingValues() : " + ex.Message);
            }
        }

        /// <summary>
        /// Puts the elements of a localSetting.xml document into localSettingInfo and the
        /// station's part of SettingInfo and Options. These override the same values from zSetting.
        /// </summary>
        public static void setLocalSettingValues(XDocument xDoc)
        {
            // Only the root's direct children are read. Names are matched by local name, ignoring
            // any namespace and with case mattering. Unknown names are skipped, and when a name
            // repeats, the last one wins.
            foreach (XElement element in xDoc.Root.Elements())
            {
                // Value joins the text of every descendant, so an element with child elements
                // gives their combined text.
                string value = element.Value;
                switch (element.Name.LocalName)
                {
                    case "machineID":
                        localSettingInfo.machineID = value;
                        break;
                    case "InvoicePrinterName":
                        // Written both to the station record and to SettingInfo, which the shared
                        // zSetting load also feeds.
                        localSettingInfo.InvoicePrinterName = value;
                        SettingInfo.InvoicePrinterName = value;
                        break;
                    case "tagPrinterPort":
                        SettingInfo.TagPrinterOption = value;
                        break;
                    case "tagPrinterModel":
                        SettingInfo.TagPrinterName = value;
                        break;
                    case "swiperIP":
                        SettingInfo.SP30IP = value;
                        break;
                    case "swiperPort":
                        SettingInfo.SP30Port = value;
                        break;
                    case "swiperIntegration":
                        SettingInfo.CCIntegration = value;
                        break;
                    case "secondDisplay":
                        // A value that is not a number keeps the setting loaded from zSetting.
                        Options.SecondDisplay = toInt(value, Options.SecondDisplay);
                        break;
                    case "invoicePrinterColumns":
                        SettingInfo.InvoicePrinterCols = value;
                        break;
                    case "invoiceNoFont":
                        SettingInfo.InvoiceNoFont = value;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the store-wide discount (first row of the Discount table).
        /// </summary>
        public static void getDiscountInfo()
        {
            try
            {
                // Without an ORDER BY, if there are several rows, the one used is whichever the
                // server returns first. An empty table leaves Discount unchanged.
                DataTable table = readTable(new SqlCommand("Select * From Discount"));
                if (table.Rows.Count > 0)
                    setDiscountValues(table.Rows[0]);
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getDiscountInfo() : " + ex.Message);
            }
        }

        // Discount columns may be NULL: no discount, no flag.
        private static int discountInt(object value)
        {
            // A NULL rate or amount counts as 0.
            return value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        private static decimal discountDecimal(object value)
        {
            return value == DBNull.Value ? 0 : Convert.ToDecimal(value);
        }

        private static bool discountFlag(object value)
        {
            // A NULL flag counts as false. A bit column converts directly, and a numeric one is
            // true when it is not zero.
            return value != DBNull.Value && Convert.ToBoolean(value);
        }

        /// <summary>
        /// Puts a Discount row into Discount: percents per department for pickup and prepay,
        /// the shirt amount, the minimum order and the day flags.
        /// </summary>
        public static void setDiscountValues(DataRow row)
        {
            // A missing column throws here. getDiscountInfo logs it, and the fields set before
            // that column keep their new values.
            Discount.DCPickup = discountInt(row["DCPickup"]);
            Discount.DCPrepay = discountInt(row["DCPrepay"]);
            Discount.LDPickup = discountInt(row["LDPickup"]);
            Discount.LDPrepay = discountInt(row["LDPrepay"]);
            Discount.ALPickup = discountInt(row["ALPickup"]);
            Discount.ALPrepay = discountInt(row["ALPrepay"]);
            Discount.OTPickup = discountInt(row["OTPickup"]);
            Discount.OTPrepay = discountInt(row["OTPrepay"]);
            Discount.POPickup = discountInt(row["POPickup"]);
            Discount.POPrepay = discountInt(row["POPrepay"]);
            Discount.ShirtPickup = discountInt(row["ShirtPickup"]);
            Discount.ShirtPrepay = discountInt(row["ShirtPrepay"]);
            Discount.ShirtPickupAmt = discountDecimal(row["ShirtPickupAmt"]);
            Discount.MinAmount = discountDecimal(row["MinAmount"]);
            Discount.boMonday = discountFlag(row["Monday"]);
            Discount.boTuesday = discountFlag(row["Tuesday"]);
            Discount.boWednesday = discountFlag(row["Wednesday"]);
            Discount.boThursday = discountFlag(row["Thursday"]);
            Discount.boFriday = discountFlag(row["Friday"]);
            Discount.boSaturday = discountFlag(row["Saturday"]);
            Discount.boSunday = discountFlag(row["Sunday"]);
            Discount.boEveryday = discountFlag(row["Everyday"]);
            Discount.boPrepay = discountFlag(row["Prepay"]);
        }

        /// <summary>
        /// Reads the memo choices (Memo table, in display order).
        /// </summary>
        public static void getMemoInfo()
        {
            try
            {
                // Assigned only after the read succeeds. The Memo rows come in DisplayOrder, ready
                // for display without sorting.
                memoTable = readTable(new SqlCommand("Select * From Memo order by DisplayOrder"));
            }
            catch (Exception ex)
            {
                writeMessageToFile("GlobalModules - getMemoInfo() : " + ex.Message);
            }
        }
        #endregion
    }
}
