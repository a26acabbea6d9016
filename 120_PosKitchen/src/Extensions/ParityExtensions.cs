using System.IO.Ports;

namespace Pos.Kitchen.Extensions
{
    /// <summary>
    /// Extension methods to convert Kitchen Parity Enum to System Parity Enum.
    /// </summary>
    public static class ParityExtensions
    {
        #region Conversions

        /// <summary>
        /// Converts Kitchen Parity Enum to System Parity Enum.
        /// </summary>
        /// <param name="kitchenParity">Kitchen Parity Enum.</param>
        /// <returns>System Parity Enum.</returns>
        public static Parity ToSystemParity(this KitchenKeypadParity kitchenParity)
        {
            // Maps each stored parity value to the System.IO.Ports parity of the same name.
            switch (kitchenParity)
            {
                case KitchenKeypadParity.None:
                    return Parity.None;

                case KitchenKeypadParity.Even:
                    return Parity.Even;

                case KitchenKeypadParity.Odd:
                    return Parity.Odd;

                case KitchenKeypadParity.Mark:
                    return Parity.Mark;

                case KitchenKeypadParity.Space:
                    return Parity.Space;

                // Unknown values fall back to no parity rather than failing.
                default:
                    return Parity.None;
            }
        }

        #endregion Conversions
    }
}
