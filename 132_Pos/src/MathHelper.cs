using System;

namespace Pos
{
    public static class MathHelper
    {
        /// <summary>
        /// Cuts value to the given number of decimal places, towards zero: 3.339 to two places is
        /// 3.33, and -3.339 is -3.33.
        /// </summary>
        public static decimal Truncate(this decimal value, int places)
        {
            var factor = (decimal)Math.Pow(10, places);
            return Math.Truncate(value * factor) / factor;
        }

        /// <summary>
        /// The number of decimal places value needs, trailing zeros left out: 1.2300 gives 2.
        /// </summary>
        public static int GetPlaceCount(this decimal value)
        {
            var places = (decimal.GetBits(value)[3] >> 16) & 0xFF;
            while (places > 0 && value == Math.Round(value, places - 1))
                places--;
            return places;
        }
    }
}
