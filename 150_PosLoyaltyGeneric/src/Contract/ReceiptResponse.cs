namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// The loyalty lines the service wants printed on the receipt.
    /// </summary>
    public class ReceiptResponse
    {
        public string[] Lines { get; set; }
    }
}
