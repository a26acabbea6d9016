/*
 * Text kinds numbered 1 to 16, with Unknown at zero; the names parallel the text properties of
 * IUserDefinedControlTextModel, whose GetControlTextType returns this enum.
 */
namespace Pos.Windows.Interfaces.Enums
{
    public enum UserDefinedControlTextType
    {
        Unknown = 0,
        BalanceDueType = 1,
        BusinessDateType = 2,
        BusinessDateLongType = 3,
        CoinChangeType = 4,
        ConnectionModeType = 5,
        CustomerType = 6,
        LaneType = 7,
        OrderDestinationType = 8,
        OrderIdType = 9,
        OrderOwnerType = 10,
        QuantityType = 11,
        RegisterType = 12,
        SectionType = 13,
        ServerType = 14,
        UserType = 15,
        VersionType = 16
    }
}
