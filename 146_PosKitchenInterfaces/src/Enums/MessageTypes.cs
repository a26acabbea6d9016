/*
 * Lists the message kinds, and Unknown is zero, so an unset value reads as Unknown.
 */
namespace Pos.Kitchen.Interfaces.Enums;

public enum MessageTypes
{
    Unknown,
    HideSummaryScreen,
}
