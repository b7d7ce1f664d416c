/*
 * Shows open deliveries for one delivery route and prints the list as a receipt. These are
 * invoices of delivery customers on the chosen active route that are final, not yet picked up and
 * due from 30 days ago up to tomorrow, each with its rack number. When the grid loads, the route
 * combo box is filled with an "ALL" entry followed by the active routes. Closing its drop-down
 * stores the selected index in Page_ComboBoxIndex and reruns the query, which clears or refills
 * the shared reports collection. The print button formats whatever reports holds.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using MainModule.Common;
using MainModule.Model;
using MainModule.Royal;
using Microsoft.Reporting.WinForms;
using Spire.Pdf;
using zRCustomerList;
using Color = System.Windows.Media.Color;
using ListViewItem = System.Windows.Controls.ListViewItem;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Drawing.Size;
using ToolTip = System.Windows.Controls.ToolTip;

namespace MainModule.Report
{
    /// <summary>
    /// Interaction logic for DeliveryManifest.xaml
    /// </summary>
    public partial class DeliveryManifest : UserControl
    {
        /// <summary>
        /// Cleared when no route is chosen, refilled by each successful query, and read by the
        /// print button.
        /// </summary>
        private ObservableCollection<ReportTemplate> reports = new ObservableCollection<ReportTemplate>();
        public ObservableCollection<ReportTemplate> Reports { get { return this.reports; } set { this.reports = value; } }
        /// <summary>
        /// Defaults to 0, so the query run on load returns an empty list. It changes only in
        /// cboxRoute_DropDownClosed, so a selection made without the drop-down does not refresh the
        /// list.
        /// </summary>
        private int Page_ComboBoxIndex;

        public DeliveryManifest()
        {
            InitializeComponent();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Page_ComboBoxIndex is still 0 here, so this call only clears the list.
            getCustomerByRouteDataFromDB();
        }


        private void getCustomerByRouteDataFromDB()
        {
            try
            {
                var myConnection = new SqlConnection(DBConnectionInfo.dbConnectionString);
                string mySQL = "";
                DateTime strTodayDate;
                DateTime strPast30Date;
                DateTime td = DateTime.Today;
                DataSet myDataSet;

                // ToDate is midnight tomorrow and FromDate is midnight 30 days ago, and BETWEEN
                // includes both ends. On 31 March the window runs from 1 March 00:00 through 1
                // April 00:00.
                td = td.AddDays(1);
                // Dates go to SQL as typed date values, so no culture text is involved.
                strTodayDate = td;
                td = DateTime.Today;
                td = td.AddDays(-30);
                strPast30Date = td;

                // Index 0 is the "ALL" entry and -1 means no selection; both clear the list
                // without querying.
                if (Page_ComboBoxIndex < 1)
                {
                    reports.Clear();
                    return;
                }

                // cData.ID is the route's ID, kept as text by setDeliveryRoute.
                ComboBoxData cData = (ComboBoxData)cboxRoute.SelectedItem;
                // Invoice.InvoiceNo is aliased because SELECT * also returns Rack.InvoiceNo, so
                // InvoiceNumber is an unambiguous column. The route filters sit in the first join
                // and the invoice filters in the second. The LEFT JOIN keeps invoices with no Rack
                // row, whose RackNo then comes back NULL, and an invoice with several Rack rows
                // appears once per row. Results are sorted by customer name.
                mySQL = "Select Invoice.InvoiceNo as InvoiceNumber , * From DeliveryRoute INNER JOIN Customer ON DeliveryRoute.ID = Customer.DeliveryRouteGroup and Customer.Delivery = 'True' and DeliveryRoute.Active = 'True' and DeliveryRoute.ID = @RouteID INNER JOIN Invoice On ( invoice.FinalVersion = 'True' and Invoice.PickupDate is NULL and  Invoice.CustomerID = Customer.ID and Invoice.DueDate Between @FromDate and @ToDate)  Left Outer JOIN Rack on Rack.InvoiceNo = Invoice.InvoiceNo  Order by LastName, FirstName";

                var mySqlDataAdapter = new SqlDataAdapter(mySQL, myConnection);
                mySqlDataAdapter.SelectCommand.CommandType = CommandType.Text;
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@RouteID", cData.ID);
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@FromDate", strPast30Date);
                mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@ToDate", strTodayDate);
                myDataSet = new DataSet();
                mySqlDataAdapter.Fill(myDataSet);

                // Cleared only after Fill succeeds, so a failing query keeps the previous rows.
                reports.Clear();


                if (myDataSet.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < myDataSet.Tables[0].Rows.Count; i++)
                    {
                        if (myDataSet.Tables[0].Rows[i]["LastName"] != DBNull.Value)
                        {
                            ReportTemplate data = new ReportTemplate();

                            // Column01 and Column03 get a leading space. Column03 combines "Last,
                            // First", and Column04 joins the three phone parts with dashes, as in
                            // "555-123-4567".
                            data.Column01 = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["RouteName"]);
                            data.Column02 = Convert.ToString(myDataSet.Tables[0].Rows[i]["DeliveryStopNo"]);
                            data.Column03 = " " + Convert.ToString(myDataSet.Tables[0].Rows[i]["LastName"]) + ", " + Convert.ToString(myDataSet.Tables[0].Rows[i]["FirstName"]);
                            data.Column04 = Convert.ToString(myDataSet.Tables[0].Rows[i]["PhoneArea"]) + "-" + Convert.ToString(myDataSet.Tables[0].Rows[i]["PhoneMid"]) + "-" + Convert.ToString(myDataSet.Tables[0].Rows[i]["PhoneLast"]);
                            data.Column05 = Convert.ToString(myDataSet.Tables[0].Rows[i]["InvoiceNumber"]);
                            // A NULL RackNo from the outer join converts to an empty string.
                            data.Column06 = Convert.ToString(myDataSet.Tables[0].Rows[i]["RackNo"]);
                            // DueDate cannot be NULL here because BETWEEN filtered it; it is shown
                            // in the current culture's short date format.
                            data.Column07 = Convert.ToDateTime(myDataSet.Tables[0].Rows[i]["DueDate"]).ToShortDateString();

                            reports.Add(data);
                        }
                    }
                }
                myConnection.Close();
            }
            catch (Exception e)
            {
                // The error is logged and shown, and the list keeps whatever it held.
                GlobalModules.writeMessageToFile("CustomerByName-getCustomerByNameDataFromDB() : " + e.Message.ToString());
                MessageBox.Show("CustomerByName-getCustomerByNameDataFromDB() : " + e.Message.ToString());
            }
        }

        private void btnReturn_Click(object sender, RoutedEventArgs e)
        {
            View.Report.ReportMain reportMain = new View.Report.ReportMain(3);
            GlobalModules.JumpToWindow(this, reportMain);
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            setDeliveryRoute();
        }

        private void setDeliveryRoute()
        {
            try
            {
                var conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                // Offers only active routes, ordered by name, matching the Active = 'True' test in
                // the data query.
                var myCommand = new SqlDataAdapter("Select * From DeliveryRoute where ( Active = 'True' ) order by RouteName;", conn);
                myCommand.SelectCommand.CommandType = CommandType.Text;
                DataSet myDS = new DataSet();
                myCommand.Fill(myDS);

                List<ComboBoxData> comboList = new List<ComboBoxData>();
                // The "ALL" entry with ID -1 stays at index 0; the data query treats any index
                // below 1 as "show nothing", so picking ALL clears the list and queries nothing.
                ComboBoxData cmbData = new ComboBoxData();
                cmbData.ID = "-1";
                cmbData.Value = "ALL";
                comboList.Add(cmbData);
                for (int i = 0; i < myDS.Tables[0].Rows.Count; i++)
                {
                    cmbData = new ComboBoxData();
                    // IDs are kept as strings, since ComboBoxData.ID is text.
                    cmbData.ID = myDS.Tables[0].Rows[i]["ID"].ToString();
                    cmbData.Value = myDS.Tables[0].Rows[i]["RouteName"].ToString();
                    comboList.Add(cmbData);
                }
                conn.Close();

                cboxRoute.ItemsSource = comboList;
                cboxRoute.DisplayMemberPath = "Value";
                cboxRoute.SelectedValuePath = "ID";
                // Setting index 0 does not raise DropDownClosed, so no data query runs here.
                cboxRoute.SelectedIndex = 0;
            }
            catch (System.Exception ex)
            {
                GlobalModules.writeMessageToFile("CustomerDelivery - setDeliveryRoute : " + ex.Message.ToString());
                System.Windows.MessageBox.Show("CustomerDelivery - setDeliveryRoute : " + ex.Message.ToString());
            }
        }

        private void cboxRoute_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the drop-down without changing the choice still reruns the query for the
            // same route.
            Page_ComboBoxIndex = (sender as ComboBox).SelectedIndex;
            getCustomerByRouteDataFromDB();
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            String xDoc = "";
            String yDoc = "";
            String zDoc = "";
            // Builds a receipt-printer document from RawPrinterHelper escape sequences: business
            // header, print time, title and the route name shown in the combo box. A table of
            // route, stop, customer and phone follows; invoice number, rack and due date are not
            // printed.
            xDoc = RawPrinterHelper.escClear + RawPrinterHelper.escCenter + RawPrinterHelper.escBigCharOn + BusinessInfo.BusinessName.ToUpper() + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.PhoneNo + "\n";
            xDoc += RawPrinterHelper.escBigCharOff + BusinessInfo.Address + ", " + BusinessInfo.City + " " + BusinessInfo.State + " " + BusinessInfo.Zipcode + "\n";
            xDoc += DateTime.Now.ToString(GeneralFormat.dateTimeFormatStandard);
            xDoc += "\n\n";
            xDoc += RawPrinterHelper.escBigCharOn + "** DELIVERY CUSTOMERS **\n";
            xDoc += "Route : " + cboxRoute.Text + "\n";
            xDoc += RawPrinterHelper.escClear + "  Route     Stop No.    Customer      Phone No\n";
            xDoc += "================================================\n";

            String tmpDate = "";
            decimal totalCount =0;
            for (int i = 0; i < reports.Count; i++)
            {
                tmpDate = "";
                // A route name longer than 12 characters is cut to 12 and followed by two spaces,
                // while a shorter one is padded to 12 and followed by one, so the route field
                // takes 14 or 13 columns. Column01 already begins with a space, so " North Valley
                // Route" prints as " North Valle" plus two spaces.
                if (reports[i].Column01.Length > 12)
                {
                    tmpDate = tmpDate + reports[i].Column01.Substring(0, 12) + "  ";
                }
                else
                {
                    tmpDate = tmpDate + reports[i].Column01.PadRight(12) + " ";
                }
                // The stop number is right-aligned in 4 columns, then two spaces follow.
                tmpDate = tmpDate + reports[i].Column02.PadLeft(4) + "  ";
                // The customer name is cut or padded to 16 columns. A phone number of the usual 12
                // characters fills its 12-column field exactly.
                if (reports[i].Column03.Length > 16)
                {
                    tmpDate = tmpDate + reports[i].Column03.Substring(0, 16) + " ";
                }
                else
                {
                    tmpDate = tmpDate + reports[i].Column03.PadRight(16) + " ";
                }
                tmpDate = tmpDate + reports[i].Column04.PadLeft(12);

                xDoc += tmpDate + "\n";

                // Counts printed rows, so the Total line equals reports.Count.
                totalCount++;
            }

            xDoc += "================================================\n\n";

            // The total is printed in double height after the closing rule.
            xDoc += RawPrinterHelper.escDoubleHeight + "                       Total :  " + totalCount.ToString().PadLeft(6);

            // Feed after footer
            zDoc += "\n";
            // Feeds a line and then sends the cut command, so the paper is cut below the total.
            zDoc += RawPrinterHelper.escCutPaperAfterFeed;
            // The pieces are then joined with newlines, and yDoc stays empty, adding just a blank
            // line. The string, escape codes included, goes to the printer named as the invoice
            // printer.
            zDoc += "\n";

            // Merge String
            String totalString = (xDoc + "\n" + yDoc + "\n" + zDoc + "\n");

            //Print to printer
            RawPrinterHelper.PrintString(SettingInfo.InvoicePrinterName, totalString);
        }

    }
}
