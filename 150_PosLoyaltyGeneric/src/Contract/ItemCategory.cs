namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// An item's revenue center.
    /// </summary>
    public class ItemCategory
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
