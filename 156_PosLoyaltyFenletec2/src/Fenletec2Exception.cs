/*
 * Loyalty exception type for Fenletec2 code, carrying only a message.
 */
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec2
{
    public class Fenletec2Exception : LoyaltyException
    {
        public Fenletec2Exception(string message)
            : base(message)
        {
        }
    }
}
