using Pos.State;

namespace Pos.Windows.Ordering
{
    /// <summary>
    /// A caller-ID line as the future-order window lists it: the window binds its line number,
    /// caller name and number, and takes them into the order's customer when the line is chosen.
    /// </summary>
    public class PhoneModel
    {
        public PhoneModel(PhoneLine phoneLine)
        {
            PhoneLine = phoneLine;
        }

        public PhoneLine PhoneLine { get; }
    }
}
