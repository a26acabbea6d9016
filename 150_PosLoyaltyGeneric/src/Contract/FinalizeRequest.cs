namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// Sent when the order closes, so the service can award and settle its rewards.
    /// </summary>
    public class FinalizeRequest
    {
        public Order Order { get; set; }
        public int TerminalId { get; set; }
        public Destination Destination { get; set; }
        public Employee Employee { get; set; }
    }
}
