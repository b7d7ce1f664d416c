using System.ComponentModel;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyal
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
