namespace MainModule.Model
{
    /// <summary>
    /// Marks a screen that holds the item and upcharge lists (ItemPriceSetup).
    /// </summary>
    public interface IItemDataSource
    {
    }
}
