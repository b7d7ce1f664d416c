/*
 * Plain data holder pairing two integer codes, Group and Kinds, with a string Value.
 */
namespace MainModule.Royal.Pickup
{
    public class PickupDiscount
    {
        public int Group { get; set; }
        public int Kinds { get; set; }
        public string Value { get; set; }

    }
}
