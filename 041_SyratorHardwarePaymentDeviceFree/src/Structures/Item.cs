namespace Syrator.Hardware.PaymentDevice.FreedomPay.Structures
{
    /// <summary>
    /// One grouped order line sent to FreedomPay with a sale (the "OrderItems" XML); a null tax
    /// amount is left out.
    /// </summary>
    public class Item
    {
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string ProductCode { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal? TaxAmount { get; set; }
        public bool ShouldSerializeTaxAmount() => TaxAmount.HasValue;
        public string SaleCode { get; set; }
    }
}
