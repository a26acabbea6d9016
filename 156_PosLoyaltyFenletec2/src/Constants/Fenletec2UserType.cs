/*
 * Whether the customer is a Fenletec customer, anonymous, or none.
 */
namespace Pos.Loyalty.Fenletec2.Constants
{
    public enum Fenletec2UserType
    {
        FenletecCustomer,
        AnonymousUser,
        None
    }
}
