/*
 * Groups the WPF controls showing one upcharge choice with its ID and extra piece count; it holds
 * references only and, unlike SlipItem, is not marked serializable.
 */
using System.Windows.Controls;

namespace MainModule.Model
{
    public class UpchargeButton
    {
        public int UpchargeID
        {
            get;
            set;
        }

        public Button ButtonControl
        {
            get;
            set;
        }

        public TextBlock LabelDescription
        {
            get;
            set;
        }

        public Label LabelPrice
        {
            get;
            set;
        }

        public Label PanelColor
        {
            get;
            set;
        }

        public int ExtraPieces
        {
            get;
            set;
        }
    }
}
