/*
 * Names the stages an order can be in; Unknown is zero, so it is the default.
 */
namespace Hardware.OrderConfirmationDisplay.HyperActive.Enums
{
    public enum HyperActiveOrderState
    { 
        Unknown,
        Open,
        Totaled,
        Paid, 
        Canceled, 
        Closed
    }
}
