/*
 * Names the ways an order can be taken; Unknown is zero, so it is the default.
 */
namespace Hardware.OrderConfirmationDisplay.HyperActive.Enums
{
    public enum HyperActiveOrderType { Unknown, EatIn, ToGo, DriveThru, CallIn, };
}
