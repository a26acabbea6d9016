/*
 * Holds a shift's breaks as a list and answers lookups over it: finding a break by number, finding
 * the break still running, and testing whether a time falls inside an unpaid break. A break counts
 * as running while its EndTime is DateTime.MinValue, and both CurrentBreak and IsEmployeeOnBreak
 * rest on that rule. The binary form writes a count followed by each break, and reading expects
 * that same layout. The XML form stores the breaks as repeated Break items.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Labor
{
    /// <summary>
    /// Defines the <see cref="Breaks" />
    /// </summary>
    public class Breaks : List<Break>, ISerialize, IXmlSerialize
    {
        #region Methods

        /// <summary>
        /// The GetBreakByNumber
        /// </summary>
        /// <param name="breakNumber">The breakNumber<see cref="byte"/></param>
        /// <returns>The <see cref="Break"/></returns>
        public Break GetBreakByNumber(byte breakNumber)
        {
            // Linear scan that returns the first break with the number, so any later duplicate is
            // never reached; an empty list yields null.
            foreach (var shiftBreak in this)
            {
                if (shiftBreak.Number == breakNumber)
                    return shiftBreak;
            }
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether IsEmployeeOnBreak
        /// </summary>
        public bool IsEmployeeOnBreak => CurrentBreak != null;

        /// <summary>
        /// Gets the CurrentBreak
        /// </summary>
        public Break CurrentBreak
        {
            get
            {
                foreach (var shiftBreak in this)
                {
                    // DateTime.MinValue marks a break that has not ended; if several are open, the
                    // first in list order wins.
                    if (shiftBreak.EndTime == DateTime.MinValue)
                        return shiftBreak;
                }
                return null;
            }
        }

        /// <summary>
        /// The IsTimePartOfUnpaidBreak
        /// </summary>
        /// <param name="time">The time<see cref="DateTime"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsTimePartOfUnpaidBreak(DateTime time)
        {
            foreach (var shiftBreak in this)
            {
                // Paid breaks are skipped; the start bound is inclusive, after both sides pass
                // through DateTimeHelper.TrimSeconds.
                if (!shiftBreak.Paid && time >= DateTimeHelper.TrimSeconds(shiftBreak.StartTime))
                {
                    // A break that has not ended covers every later time, while an ended one
                    // excludes its trimmed end instant itself.
                    if (shiftBreak.EndTime == DateTime.MinValue || time < DateTimeHelper.TrimSeconds(shiftBreak.EndTime))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Serialize

        void ISerialize.Read(IReader reader)
        {
            // The count written by Write is read first and serves as both capacity and loop bound;
            // the list is not cleared, so reading into a non-empty instance appends.
            int capacity = reader.ReadInt32();
            this.Capacity = capacity;

            for (int i = 0; i < capacity; i++)
            {
                var @break = reader.ReadObject<Break>();
                Add(@break);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count goes ahead of the items so Read knows how many breaks follow.
            writer.WriteInt32(Count);

            foreach (var @break in this)
            {
                writer.WriteObject(@break);
            }
        }

        #endregion

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems<Break>("Break", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("Break", this);
        }
    }
}
