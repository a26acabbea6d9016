using log4net;
using System;
using System.Reflection;

namespace TransactionManager.BinManagement
{
    /// <summary>
    /// Orders closed integer ranges so a SortedDictionary can find the range holding a single key;
    /// both ends are inclusive.
    /// </summary>
    public struct Range : IComparable<Range>
    {
        public int From;
        public int To;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> struct.
        /// </summary>
        /// <param name="point">The point.</param>
        public Range(int point)
        {
            this.From = point;
            this.To = point;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> struct.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public Range(int from, int to)
        {
            this.From = from;
            this.To = to;
        }
        /// <summary>
        /// Compares the to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(Range other)
        {
            // Overlapping ranges compare as equal, so a point range like 450000..450000 matches a
            // stored 400000..499999, and overlapping keys count as duplicates when added.
            if (this.From <= other.To && this.To >= other.From)
            {
                return 0;
            }

            // Ranges that do not overlap are ordered by their start alone.
            return this.From.CompareTo(other.From);
        }
    }
}
