/*
 * Prices a by-pound order from the chosen tier and a weight. Load fills the tier list and selects
 * the first tier. A change of tier and every change of the weight box, including one made by a
 * scale reading, go through showPrice, which uses getPrice for the live total. OK runs the same
 * getPrice, stores the weight and the rounded price on the selected ByPound itself and closes with
 * true; Cancel closes with false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using MainModule.Common;
using MainModule.Model;

namespace MainModule.Drop
{
    /// <summary>
    /// Weighs a by-pound order: pick the tier (active items of category 60), type the weight or
    /// read it from the scale (FindWay 2 with a scale port set), and OK hands back the tier with
    /// its weight and price in ThisThisByPound and the price of each additional pound in
    /// UnitPerPrice. The price is the tier's price up to its pound limit, and above the limit
    /// the additional price for every pound over it.
    /// </summary>
    public partial class ByPoundDrop : Window
    {
        /// <summary>
        /// Filled once in Window_Loaded and used as the list's ItemsSource, so the object handed
        /// back in ThisThisByPound is an entry of this list.
        /// </summary>
        private List<ByPound> byPounds = new List<ByPound>();

        public int FindWay { get; set; }
        public ByPound ThisThisByPound { get; private set; }
        public string UnitPerPrice { get; private set; } = "";

        public ByPoundDrop()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The scale button works only when the caller chose FindWay 2 and a scale port
                // other than '0' is set; the weight can be typed either way.
                btnReadScale.IsEnabled = FindWay == 2 && Options.ScalePortNo != "0";

                SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString);
                SqlDataAdapter da = new SqlDataAdapter("Select * From Item where ( Active = 'True' ) and CategoryID = 60 order by ItemID;", conn);
                DataSet ds = new DataSet();
                da.Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    ByPound item = new ByPound();
                    item.ID = Convert.ToInt32(row["ItemID"]);
                    item.ItemID = item.ID;
                    item.Description = Convert.ToString(row["Description"]);
                    item.UpTolbs = Convert.ToString(row["Pieces"]);
                    item.UpToPrice = Convert.ToDecimal(row["Price"]).ToString("0.00", CultureInfo.InvariantCulture);
                    item.AdditionalPrice = Convert.ToDecimal(row["PriceGroup1"]).ToString("0.00", CultureInfo.InvariantCulture);
                    byPounds.Add(item);
                }
                // ItemsSource is set before SelectedIndex, so selecting index 0 raises
                // SelectionChanged, which fills the details label and the price.
                lstByPound.ItemsSource = byPounds;
                if (byPounds.Count > 0)
                    lstByPound.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                GlobalModules.writeMessageToFile("ByPoundDrop-Window_Loaded() : " + ex.Message.ToString());
                MessageBox.Show("ByPoundDrop-Window_Loaded() : " + ex.Message.ToString());
            }
        }

        private void lstByPound_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ByPound tier = lstByPound.SelectedItem as ByPound;
            if (tier == null)
                return;
            lblDetails.Content = " $" + tier.UpToPrice + " Up to " + tier.UpTolbs + "lbs, Additional $" + tier.AdditionalPrice + "/lb";
            showPrice();
        }

        private void txtWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            showPrice();
        }

        /// <summary>
        /// Returns false, with weight and price left at 0, when no tier is selected or the weight
        /// box does not parse; otherwise it applies the tier formula. Example with a limit of 10
        /// lbs, price 12.00 and additional 1.25: weight 8 gives 12.00, weight 10 gives 12.00 + 0 =
        /// 12.00, and weight 13.4 gives 12.00 + 3.4 * 1.25 = 16.25.
        /// </summary>
        private bool getPrice(out decimal weight, out decimal price)
        {
            weight = 0;
            price = 0;
            ByPound tier = lstByPound.SelectedItem as ByPound;
            if (tier == null || !decimal.TryParse(txtWeight.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out weight))
                return false;

            decimal upToLbs = Convert.ToDecimal(tier.UpTolbs, CultureInfo.InvariantCulture);
            decimal upToPrice = Convert.ToDecimal(tier.UpToPrice, CultureInfo.InvariantCulture);
            decimal additional = Convert.ToDecimal(tier.AdditionalPrice, CultureInfo.InvariantCulture);
            price = weight < upToLbs ? upToPrice : upToPrice + (weight - upToLbs) * additional;
            return true;
        }

        private void showPrice()
        {
            decimal weight, price;
            // A weight that does not parse clears the price label instead of leaving an old total.
            lblPrice.Content = getPrice(out weight, out price) ? "$" + price.ToString("0.00", CultureInfo.InvariantCulture) : "";
        }

        /// <summary>
        /// Asks the scale on Options.ScalePortNo ("P3" is COM3) for the weight and takes the first
        /// number of its answer.
        /// </summary>
        private void btnReadScale_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string portName = "COM" + Options.ScalePortNo.Substring(1);
                // Port names are compared upper-cased, so 'com3' in the system list also matches.
                if (!SerialPort.GetPortNames().Any(x => x.ToUpper() == portName))
                {
                    MessageBox.Show("Scale not ready");
                    return;
                }
                using (SerialPort serial = new SerialPort(portName, 9600, Parity.None, 8, StopBits.One))
                {
                    serial.ReadTimeout = 1000;
                    serial.WriteTimeout = 200;
                    serial.Open();
                    serial.Write("W\r");
                    // ReadLine waits at most ReadTimeout, 1000 ms, for a line. With no answer it
                    // throws, the catch shows the message and the weight stays unchanged.
                    string answer = serial.ReadLine();
                    Match m = Regex.Match(answer, @"\d+(\.\d+)?");
                    if (m.Success)
                        txtWeight.Text = m.Value;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Scale : " + ex.Message);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            decimal weight, price;
            if (!getPrice(out weight, out price))
                return;

            ThisThisByPound = (ByPound)lstByPound.SelectedItem;
            ThisThisByPound.WeightedNet = weight;
            // The stored price is rounded half away from zero to cents, e.g. 16.255 becomes 16.26.
            ThisThisByPound.WeightedPrice = Math.Round(price, 2, MidpointRounding.AwayFromZero);
            // UnitPerPrice is the tier's additional price as its formatted string, e.g. '1.25'.
            UnitPerPrice = ThisThisByPound.AdditionalPrice;
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
