using System.ComponentModel;

namespace MainModule.Royal.Pickup
{
    public partial class PickupRoyalTwo
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
