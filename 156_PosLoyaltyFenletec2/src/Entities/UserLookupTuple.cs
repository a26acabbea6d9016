using Pos.Loyalty.Fenletec2.Constants;

namespace Pos.Loyalty.Fenletec2.Entities
{
    /// <summary>
    /// How a customer is looked up at Fenletec and by what text (card number, phone, e-mail, QR code, token).
    /// Fenletec2Helper stores it on the order as "&lt;letter&gt;:&lt;text&gt;" and reads it back.
    /// </summary>
    public class UserLookupTuple
    {
        public UserLookupTuple(UserLookupMode mode, string text)
        {
            Mode = mode;
            Text = text;
        }

        public UserLookupMode Mode { get; }

        public string Text { get; }
    }
}
