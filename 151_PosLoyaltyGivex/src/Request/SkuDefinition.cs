namespace Pos.Loyalty.Givex.Request
{
    /// <summary>
    /// One order line sent with a points request.
    /// </summary>
    public class SkuDefinition
    {
        public string Sku { get; set; }

        public decimal Amount { get; set; }

        public decimal Quantity { get; set; }
    }
}
