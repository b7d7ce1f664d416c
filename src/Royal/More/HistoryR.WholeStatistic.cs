/*
 * Extends the HistoryR user control with no members and declares an internal WholeStatistic type
 * that carries a private integer total and decimal total.
 */
using System.Data.SqlClient;
using System.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace MainModule.Royal.More
{
    /// <summary>
    /// HistoryR.xaml 的交互邏輯
    /// </summary>
    public partial class HistoryR : UserControl
    {
    }

    internal class WholeStatistic
    {
        private int intTotalPcs;
        private decimal decTotalAmount;

        public WholeStatistic()
        {
        }
    }
}
