/*
 * Declares two private delegate types on the DropOffRoyal partial class, one taking a string and
 * one taking nothing, and ByPoundItem, a plain holder of four string properties.
 */
using System.Windows;
using System.Windows.Controls;
using MainModule.Model;
using MainModule.Common;
using System.Windows.Threading;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// DropOffRoyal.xaml 的交互逻辑
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        private delegate void UpdateUiTextDelegate(string text);
        private delegate void myDelegate1();
    }

    public class ByPoundItem
    {
        public string Id { set; get; }
        public string Description { set; get; }
        public string Price { set; get; }
        public string ExtraPieces { set; get; }
    }
}
