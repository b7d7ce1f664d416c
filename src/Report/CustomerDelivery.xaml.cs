/*
 * Lists delivery customers by route and prints them to the invoice printer. Grid_Loaded fills
 * cboxRoute with an "ALL" entry (ID "-1") followed by the active routes. UserControl_Loaded loads
 * rows while Page_ComboBoxIndex is still 0, so the first load lists every route without reading
 * the combo box. Closing the drop-down stores the selected index and reloads Reports, and
 * btnPrint_Click turns the current rows into fixed-width text with printer escape codes.
 */
using MainModule.Common;
using MainModule.Model;
using MainModule.View.Report;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MainModule.Report
{
    public partial class CustomerDelivery : UserControl
    {
        /// <summary>
        /// Above 900 opens the manager screen at menu FromScreen - 900, so 902 selects menu 2.
        /// Exactly 1 returns to the main window, and anything else, including 0, opens the report
        /// menu built with 3.
        /// </summary>
        public int FromScreen { get; set; }

        /// <summary>
        /// Index of the chosen combo entry. 0 is the "ALL" entry that setDeliveryRoute always puts
        /// first, and any index of 1 or more is a real route.
        /// </summary>
        private int Page_ComboBoxIndex;

        /// <summary>
        /// Built by appending in setDBConnetionInfoString, so that method must run only once per
        /// instance.
        /// </summary>
        private string connectionString = "";

        public ObservableCollection<ReportTemplate> Reports { get { return reports; } set { reports = value; } }
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();

        public CustomerDelivery()
        {
            InitializeComponent();

            setDBConnetionInfoString();
        }
        
        private void setDBConnetionInfoString()
        {
            connectionString = connectionString + "Password=" + DBConnectionInfo.password + ";";
            connectionString = connectionString + "User Id=" + DBConnectionInfo.userID + ";";
            connectionString += "Initial Catalog=TalneNo;";
            connectionString = connectionString + "Data Source=" + DBConnectionInfo.ipAddress + "," + DBConnectionInfo.portNo;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            getCustomerByRouteDataFromDB();
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (FromScreen > 900)
            {
                Royal.ManagerR managerR = new Royal.ManagerR();
                managerR.MenuSelection = (FromScreen - 900);
                GlobalModules.JumpToWindow(this, managerR);
            }
            else if (FromScreen == 1)
            {
                GlobalModules.JumpToWindow<Royal.MainR>(this);
            }
            else
            { 
                ReportMain reportMain = new ReportMain(3);
                GlobalModules.JumpToWindow(this, reportMain);
            }

        }

        /// <summary>
        /// Reloads reports from one query that joins routes to customers through
        /// Customer.DeliveryRouteGroup; the inner join leaves out customers whose group matches no
        /// route, ordered by route name and then stop number.
        /// </summary>
        private void getCustomerByRouteDataFromDB()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                string sQuery = "";
                string sRouteID = "";

                // The ALL branch also hides routes named 'None'. A route picked from the list is
                // shown even if it carries that name, because setDeliveryRoute lists every active
                // route.
                if (Page_ComboBoxIndex < 1)
                    sQuery = "Select * From DeliveryRoute INNER JOIN Customer ON DeliveryRoute.ID = Customer.DeliveryRouteGroup Where DeliveryRoute.Active = 'True' and DeliveryRoute.RouteName <> 'None' Order by RouteName, DeliveryStopNo";
                else
                {
                    // The cast holds because ItemsSource is a list of ComboBoxData, and the route
                    // ID is sent as a parameter rather than spliced into the SQL text.
                    ComboBoxData selected = (ComboBoxData)cboxRoute.SelectedItem;
                    sRouteID = selected.ID;
                    sQuery = "Select * From DeliveryRoute INNER JOIN Customer ON DeliveryRoute.ID = Customer.DeliveryRouteGroup Where DeliveryRoute.Active = 'True' and DeliveryRoute.ID = @RouteID Order by RouteName, DeliveryStopNo";
                }

                SqlDataAdapter adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand(sQuery, Conn) { CommandType = CommandType.Text }
                };
                // The parameter is added on both branches; the ALL query does not reference it,
                // and sRouteID is then "".
                adapter.SelectCommand.Parameters.AddWithValue("@RouteID", sRouteID ?? "");

                DataSet ds = new DataSet();
                adapter.Fill(ds);
                // Cleared only after the query succeeds, so a failed reload keeps the previous
                // rows.
                reports.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Rows without a last name are skipped and so never reach the printout
                        // either.
                        if (dr["LastName"] != System.DBNull.Value)
                        {
                            ReportTemplate reportTemplate = new ReportTemplate();
                            
                            reportTemplate.Column01 = " " + Convert.ToString(dr["RouteName"]); 
                            reportTemplate.Column02 = Convert.ToString(dr["DeliveryStopNo"]);
                            reportTemplate.Column03 = " " + Convert.ToString(dr["LastName"]) + ", " + Convert.ToString(dr["FirstName"]);
                            reportTemplate.Column04 = Convert.ToString(dr["PhoneArea"]) + "-" + Convert.ToString(dr["PhoneMid"]) + "-" + Convert.ToString(dr["PhoneLast"]);
                            // Description is stored in Column05, but the printout uses only the
                            // first four columns.
                            reportTemplate.Column05 = Convert.ToString(dr["Description"]);

                            reports.Add(reportTemplate);
                        }
                    }
                }

                Conn.Close();

            }
            catch (Exception ex)
            {
                // Errors are logged to file and shown in a message box, and rows already added
                // stay in the list.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fills the route list when the grid loads. Selecting index 0 there does not reload rows,
        /// because only DropDownClosed calls the loader.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            setDeliveryRoute();
        }

        private void setDeliveryRoute()
        {
            try
            {
                SqlConnection Conn = new SqlConnection(connectionString);
                SqlDataAdapter adapter = new SqlDataAdapter
                {
                    SelectCommand = new SqlCommand("Select * From DeliveryRoute where ( Active = 'True' ) order by RouteName;", Conn) { CommandType = CommandType.Text }
                };

                DataSet ds = new DataSet();
                adapter.Fill(ds);
                
                List<ComboBoxData> data = new List<ComboBoxData>();
                // The "ALL" item goes in first so that index 0 means every route;
                // getCustomerByRouteDataFromDB relies on that position.
                ComboBoxData cboData = new ComboBoxData();
                cboData.ID = "-1";
                cboData.Value = "ALL";

                data.Add(cboData);

                // Active routes follow in name order, so combo index i holds row i - 1 of this
                // result.
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    cboData = new ComboBoxData();
                    cboData.ID = ds.Tables[0].Rows[i]["ID"].ToString();
                    cboData.Value = ds.Tables[0].Rows[i]["RouteName"].ToString();

                    data.Add(cboData);
                }
                Conn.Close();

                cboxRoute.ItemsSource = data;
                cboxRoute.DisplayMemberPath = "Value";
                // SelectedValuePath exposes ID, though the loader reads ID from the selected item
                // itself.
                cboxRoute.SelectedValuePath = "ID";
                cboxRoute.SelectedIndex = 0;

            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("CustomerDelivery - setDeliveryRoute : " + ex.Message.ToString());
                MessageBox.Show("CustomerDelivery - setDeliveryRoute : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// DropDownClosed fires whenever the list closes, so closing it on the same route repeats
        /// the query.
        /// </summary>
        private void cboxRoute_DropDownClosed(object sender, EventArgs e)
        {
            Page_ComboBoxIndex = cboxRoute.SelectedIndex;
            getCustomerByRouteDataFromDB();
        }

        /// <summary>
        /// Prints the rows of reports in their current order, so the printout matches the last
        /// loaded route filter.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            string PrintString = "";
            string SecondPrintString = "";
            string strCut = "";

            // Header: business name upper-cased in large characters, then phone, address line and
            // the current date and time.
            PrintString = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            PrintString = PrintString + RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            PrintString = PrintString + RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            PrintString += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            PrintString += "\n\n";

            PrintString = PrintString + RawPrinterHelper.escBigCharOn + "** DELIVERY CUSTOMERS **" + "\n";

            // cboxRoute.Text is the displayed route name, such as "ALL".
            PrintString = PrintString + "Route : " + cboxRoute.Text + "\n";
            PrintString = PrintString + RawPrinterHelper.escClear + "  Route     Stop No.    Customer      Phone No"+"\n";
            PrintString = PrintString + "================================================" + "\n";

            string sPrint = "";
            Decimal TotalCount = 0;

            // Each line has four fields: route cut or padded to 12 characters, stop number
            // right-aligned in 4, name cut or padded to 16, and phone right-aligned in 12. A route
            // " North" (6 characters) becomes 13 characters with its pad and single space; a
            // 14-character route is cut to 12 and followed by two spaces.
            for (var i = 0; i < reports.Count; i++)
            {
                sPrint = "";
                if (reports[i].Column01.Length > 12)
                    sPrint = sPrint + reports[i].Column01.Substring(0, 12) + "  ";
                else
                    sPrint = sPrint + reports[i].Column01.PadRight(12) + " ";

                sPrint = sPrint + reports[i].Column02.PadLeft(4) + "  ";
                if (reports[i].Column03.Length > 16)
                    sPrint = sPrint + reports[i].Column03.Substring(0, 16) + " ";
                else
                    sPrint = sPrint + reports[i].Column03.PadRight(16) + " ";

                // PadLeft only pads, so a phone string longer than 12 characters prints in full
                // and the line grows.
                sPrint += reports[i].Column04.PadLeft(12);

                PrintString = PrintString + sPrint + "\n";

                // TotalCount ends equal to reports.Count, the number of printed rows.
                TotalCount++;

            }

            PrintString += "================================================\n\n";

            PrintString = PrintString + RawPrinterHelper.escDoubleHeight + "                       Total :  " + TotalCount.ToString().PadLeft(6);

            // A newline, a cut-after-feed command and another newline, so the paper is cut after
            // the total.
            strCut = strCut + "\n";
            strCut += RawPrinterHelper.escCutPaperAfterFeed;
            strCut = strCut + "\n";

            // SecondPrintString stays empty here, so it adds only a blank line between the body
            // and the cut.
            string PrintString1 = PrintString + "\n" + SecondPrintString + "\n" + strCut + "\n";
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, PrintString1);
        }


    }

}
