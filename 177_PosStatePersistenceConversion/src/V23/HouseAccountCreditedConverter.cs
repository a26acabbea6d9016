/*
 * Makes HouseAccountCredited events at format version 32.00 or below convert into an ObsoleteEvent
 * placeholder.
 */
namespace Pos.State.Persistence.Conversion.V23
{
    internal class HouseAccountCreditedConverter : ObsoleteEventConverter
    {
        private const string _eventType = "HouseAccountCredited";

        internal HouseAccountCreditedConverter()
            : base("HouseAccountCredited", (decimal)32.00)
        {
        }
    }
}
