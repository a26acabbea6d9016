/*
 * List of alternate menu windows, serialized like the other settings lists, with GetMenuId
 * choosing the menu for a request time. Each window is tested first for the request's weekday and
 * then for time of day. CalculatedSendTime windows are first shifted later by the preparation
 * minutes. 0 means no alternate menu applies.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class OnlineOrderingAlternateMenus : List<OnlineOrderingAlternateMenu>, ISerialize, IXmlSerialize
    {
        #region Implementation of ISerialize

        void ISerialize.Read(IReader reader) {
            var count = reader.ReadInt32();
            Capacity = count;
            for(var i = 0; i < count; i++) {
                var item = reader.ReadObject<OnlineOrderingAlternateMenu>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer) {
            writer.WriteInt32(Count);
            foreach(var onlineOrderingAlternateMenu in this) {
                writer.WriteObject(onlineOrderingAlternateMenu);
            }
        }
        #endregion

        #region Implementation of IXmlSerialize

        void IXmlSerialize.Read(IXmlReader reader) {
            reader.ReadObjectListItems("OnlineOrderingAlternateMenu", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer) {
            writer.WriteObjectListItems("OnlineOrderingAlternateMenu", this);
        }
        #endregion

        /// <summary>
        /// Scans every window without stopping at a match, so when several match, the last one in
        /// list order wins; returns 0 when none does. Example: a CalculatedSendTime window
        /// 11:00–14:00 with prepMinutes 20 becomes 11:20–14:20, so a 14:10 request on an allowed
        /// day matches and an 11:10 request does not.
        /// </summary>
        public int GetMenuId(DateTime requestTime, int prepMinutes) {
            var alternateMenuId = 0;

            foreach(var onlineOrderingAlternateMenu in this) {
                var onlineOrderingAlternateMenuStart = onlineOrderingAlternateMenu.StartTime;
                var onlineOrderingAlternateMenuEnd = onlineOrderingAlternateMenu.EndTime;

                // Only CalculatedSendTime windows are shifted; other TimeTypes are compared as
                // stored. A shift can carry past midnight, and TimeOfDay then wraps: 23:50 plus 20
                // minutes becomes 00:10.
                if(onlineOrderingAlternateMenu.TimeType == OnlineOrderingAlternateMenuTimeType.CalculatedSendTime) {
                    onlineOrderingAlternateMenuStart = onlineOrderingAlternateMenuStart.AddMinutes(prepMinutes);
                    onlineOrderingAlternateMenuEnd = onlineOrderingAlternateMenuEnd.AddMinutes(prepMinutes);
                }

                // These seven checks skip a window whose Days flags lack the request's weekday;
                // exactly one of them can apply to a given request.
                if (requestTime.DayOfWeek == DayOfWeek.Monday && (onlineOrderingAlternateMenu.Days & Days.Monday) != Days.Monday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Tuesday && (onlineOrderingAlternateMenu.Days & Days.Tuesday) != Days.Tuesday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Wednesday && (onlineOrderingAlternateMenu.Days & Days.Wednesday) != Days.Wednesday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Thursday && (onlineOrderingAlternateMenu.Days & Days.Thursday) != Days.Thursday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Friday && (onlineOrderingAlternateMenu.Days & Days.Friday) != Days.Friday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Saturday && (onlineOrderingAlternateMenu.Days & Days.Saturday) != Days.Saturday)
                {
                    continue;
                }

                if (requestTime.DayOfWeek == DayOfWeek.Sunday && (onlineOrderingAlternateMenu.Days & Days.Sunday) != Days.Sunday)
                {
                    continue;
                }

                // Start is inclusive and end exclusive, compared by time of day only. A window
                // whose end is not after its start (such as 22:00–02:00, or one shifted across
                // midnight) matches nothing, because no time is both at or after start and before
                // end.
                if (requestTime.TimeOfDay < onlineOrderingAlternateMenuStart.TimeOfDay ||
                    requestTime.TimeOfDay >= onlineOrderingAlternateMenuEnd.TimeOfDay)
                {
                    continue;
                }

                alternateMenuId = onlineOrderingAlternateMenu.MenuId;
            }

            return alternateMenuId;
        }
    }
}
