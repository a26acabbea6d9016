/*
 * Describes one store location: its names, address, time zone id, weekly business hours, exception
 * dates, language and coordinates. It converts between UTC and the location's local time through
 * TimeZoneHelper and LocationDateTimeHelper. IsOpen decides whether the location is open at a
 * local time: exception dates come first, then the weekly ranges, and ranges may run past
 * midnight. Binary and XML serialization write every field, including the raw display-name field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Syrator.Foundation;
using Syrator.Settings.Common;
using System.Globalization;

namespace Pos
{
    [Serializable]
    public class LocationOptions: ILocationOptions, IDisplayName, ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string Name { get; set; }
        /// <summary>
        /// This is the backing field for DisplayName. It is serialized directly, so an unset
        /// display name stays null and keeps falling back to Name rather than being stored as a
        /// copy of it.
        /// </summary>
        [SerializeNull]
        [XmlSerializeName("DisplayName")]
        protected string _displayName;
        
        public string DisplayName
        {
            get
            {
                return _displayName ?? Name;
            }

            set
            {
                _displayName = value;
            }
        }
        [SerializeNull]
        public string StoreId { get; set; }
        [SerializeNull]
        public string Address1 { get; set; }
        [SerializeNull]
        public string Address2 { get; set; }
        [SerializeNull]
        public string City { get; set; }
        /// <summary>
        /// Country and TimeZoneId use the plain string read and write calls, not the null-aware
        /// ones used for the address fields.
        /// </summary>
        public string Country { get; set; }
        [SerializeNull]
        public string State { get; set; }
        [SerializeNull]
        public string Zip { get; set; }
        [SerializeNull]
        public string Phone { get; set; }
        [SerializeNull]
        public string Fax { get; set; }
        public string TimeZoneId { get; set; }
        public BusinessHours BusinessHours { get; set; }
        public ExceptionDates ExceptionDates { get; set; }
        [XmlSerializeDefault("false")]
        public bool EnableVariablePin { get; set; }
        public Language Language { get; set; }
        /// <summary>
        /// French gives fr-CA and every other language gives en-US. A new CultureInfo is built on
        /// each get.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                CultureInfo ci;

                if (this.Language == Language.French)
                {
                    ci = new CultureInfo("fr-CA");
                }
                else
                {
                    ci = new CultureInfo("en-US");
                }

                return ci;
            }
        }
        public decimal Longitude { get; set; }
        public decimal Latitude { get; set; }

        public LocationOptions()
        {
            BusinessHours = new BusinessHours();
            ExceptionDates = new ExceptionDates();
            TimeZoneId = "GMT Standard Time";
        }

        /// <summary>
        /// The helper's offset in hours is added to UtcNow. For example, 15:00 UTC with an offset
        /// of -5 gives 10:00. The result is marked Local even though it is the location's time, not
        /// the machine's.
        /// </summary>
        public DateTime GetCurrentTime()
        {
            DateTime utc = DateTime.UtcNow;
            double timeZoneOffset = TimeZoneHelper.GetTimeZoneOffset(TimeZoneId, utc);
            return DateTime.SpecifyKind(utc.AddHours(timeZoneOffset), DateTimeKind.Local);
        }

        public DateTime GetLocalTime(DateTime utcTime)
        {
            return LocationDateTimeHelper.GetLocalTime(utcTime, TimeZoneId);
        }

        /// <summary>
        /// MinValue is returned unchanged, because shifting it to a negative offset would fall
        /// outside the DateTimeOffset range. Other values keep the same instant but carry the
        /// location's offset.
        /// </summary>
        public static DateTimeOffset GetLocalTime(DateTimeOffset currentTime, string timeZoneId)
        {
            if (currentTime == DateTimeOffset.MinValue)
            {
                return currentTime;
            }

            double timeZoneOffset = TimeZoneHelper.GetTimeZoneOffset(timeZoneId, currentTime.UtcDateTime);
            return currentTime.ToUniversalTime().ToOffset(TimeSpan.FromHours(timeZoneOffset));
        }

        public DateTimeOffset GetLocalTime(DateTimeOffset currentTime)
        {
            return GetLocalTime(currentTime, TimeZoneId);
        }

        public DateTime GetUtcTime(DateTime localTime)
        {
            return LocationDateTimeHelper.GetUtcTime(localTime, TimeZoneId);
        }

        public bool IsOpen()
        {
            return IsOpen(GetLocalTime(DateTime.UtcNow));
        }

        /// <summary>
        /// Only the first non-deleted exception whose date matches is used. If that exception is
        /// closed, the result is false without looking at the weekly hours.
        /// </summary>
        public bool IsOpen(DateTime localTime)
        {
            // Exception dates take precedence over business hours
            foreach (var exceptionDate in ExceptionDates.Where(i => !i.IsDeleted))
            {
                if (localTime.Date == exceptionDate.Date.Date)
                {
                    if (exceptionDate.IsOpen)
                    {
                        return IsOpen(exceptionDate.OpenTime, exceptionDate.CloseTime, localTime);
                    }

                    return false;
                }
            }

            // DayOfWeek counts from Sunday as 0, so Sunday has to wrap to Saturday by hand.
            var previousDay = localTime.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Saturday : localTime.DayOfWeek - 1;
            foreach (var hoursInScope in BusinessHours)
            {
                var openTime = hoursInScope.OpenTime;
                var closeTime = hoursInScope.CloseTime;

                // A same-day range matches when its weekday is today, the time is at or after
                // opening, and the helper finds the time before closing.
                if (hoursInScope.DayOfWeek == localTime.DayOfWeek &&
                    localTime.TimeOfDay >= openTime.TimeOfDay &&
                    IsOpen(openTime, closeTime, localTime))
                {
                    return true;
                }

                // Check if it's still "open" from the previous days hours, might be in the
                // morning for instance and we want to show open until 2am
                if (hoursInScope.DayOfWeek == previousDay && closeTime.TimeOfDay < openTime.TimeOfDay)
                {
                    // This covers the early hours after an overnight range. For example, Friday
                    // 18:00–02:00 counts Saturday 01:30 as open, but not Saturday 02:00.
                    if (localTime.TimeOfDay < closeTime.TimeOfDay)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only TimeOfDay values are compared. A close time earlier than the open time is cut to
        /// midnight, and midnight becomes 23:59:59.999, so the day stays open until its end. Take
        /// 18:00–02:00: 23:00 is open, but 01:00 fails the first check and is left to the caller's
        /// previous-day branch.
        /// </summary>
        private bool IsOpen(DateTime openTime, DateTime closeTime, DateTime localTime)
        {
            // Before we started for the day? return false
            if (localTime.TimeOfDay >= openTime.TimeOfDay)
            {
                // Closing after midnight: treat the day as open until midnight
                if (closeTime.TimeOfDay < openTime.TimeOfDay)
                {
                    closeTime = new DateTime(openTime.Year, openTime.Month, openTime.Day, 0, 0, 0);
                }

                // Comparing the string forms works out to testing whether the close time of day is
                // zero.
                if (closeTime.TimeOfDay.ToString() == new TimeSpan(0, 0, 0, 0).ToString())
                {
                    closeTime = closeTime.AddDays(1).AddMilliseconds(-1);
                }

                // We are in range, hence open (return true)
                if (localTime.TimeOfDay < closeTime.TimeOfDay)
                {
                    return true;
                }
            }

            return false;
        }

        #region ISerialize implementation

        /// <summary>
        /// The binary order must match the Write below. Language comes last, after the coordinates.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Name = reader.ReadStringNull();
            _displayName = reader.ReadStringNull();
            StoreId = reader.ReadStringNull();
            Address1 = reader.ReadStringNull();
            Address2 = reader.ReadStringNull();
            City = reader.ReadStringNull();
            Country = reader.ReadString();
            State = reader.ReadStringNull();
            Zip = reader.ReadStringNull();
            Phone = reader.ReadStringNull();
            Fax = reader.ReadStringNull();
            TimeZoneId = reader.ReadString();
            BusinessHours = reader.ReadObject<BusinessHours>();
            ExceptionDates = reader.ReadObject<ExceptionDates>();
            EnableVariablePin = reader.ReadBoolean();
            Longitude = reader.ReadDecimal();
            Latitude = reader.ReadDecimal();

            // Language is stored as one byte.
            Language = (Language)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Name);
            writer.WriteStringNull(_displayName);
            writer.WriteStringNull(StoreId);
            writer.WriteStringNull(Address1);
            writer.WriteStringNull(Address2);
            writer.WriteStringNull(City);
            writer.WriteString(Country);
            writer.WriteStringNull(State);
            writer.WriteStringNull(Zip);
            writer.WriteStringNull(Phone);
            writer.WriteStringNull(Fax);
            writer.WriteString(TimeZoneId);
            writer.WriteObject(BusinessHours);
            writer.WriteObject(ExceptionDates);
            writer.WriteBoolean(EnableVariablePin);
            writer.WriteDecimal(Longitude);
            writer.WriteDecimal(Latitude);
            writer.WriteByte((byte)Language);
        }

        #endregion

        #region IXmlSerialize implementation

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Name = reader.ReadString("Name", Name);
            _displayName = reader.ReadString("DisplayName", _displayName);
            StoreId = reader.ReadString("StoreId", StoreId);
            Address1 = reader.ReadString("Address1", Address1);
            Address2 = reader.ReadString("Address2", Address2);
            City = reader.ReadString("City", City);
            Country = reader.ReadString("Country", Country);
            State = reader.ReadString("State", State);
            Zip = reader.ReadString("Zip", Zip);
            Phone = reader.ReadString("Phone", Phone);
            Fax = reader.ReadString("Fax", Fax);
            TimeZoneId = reader.ReadString("TimeZoneId", TimeZoneId);
            // Each list is read under its container element, with one child element per item. The
            // current list is the fallback.
            BusinessHours = reader.ReadObjectList<BusinessHours, BusinessHourRange>("BusinessHours", "BusinessHour", BusinessHours);
            ExceptionDates = reader.ReadObjectList<ExceptionDates, ExceptionDate>("ExceptionDates", "ExceptionDate", ExceptionDates);
            EnableVariablePin = reader.ReadBoolean("EnableVariablePin", EnableVariablePin);
            Longitude = reader.ReadDecimal("Longitude", Longitude);
            Latitude = reader.ReadDecimal("Latitude", Latitude);
            // Unlike the other fields, a missing Language falls back to English, not to the
            // current value.
            Language = reader.ReadEnum("Language", Language.English);

            // After an XML load, a stored time zone id of "6" is rewritten to "1". The binary Read
            // does not do this.
            if (TimeZoneId == "6")
            {
                TimeZoneId = "1";
            }
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Name", Name);
            writer.WriteString("DisplayName", _displayName);
            writer.WriteString("StoreId", StoreId);
            writer.WriteString("Address1", Address1);
            writer.WriteString("Address2", Address2);
            writer.WriteString("City", City);
            writer.WriteString("Country", Country);
            writer.WriteString("State", State);
            writer.WriteString("Zip", Zip);
            writer.WriteString("Phone", Phone);
            writer.WriteString("Fax", Fax);
            writer.WriteString("TimeZoneId", TimeZoneId);
            writer.WriteObjectList("BusinessHours", "BusinessHour", BusinessHours);
            writer.WriteObjectList("ExceptionDates", "ExceptionDate", ExceptionDates);
            writer.WriteBoolean("EnableVariablePin", EnableVariablePin);
            writer.WriteDecimal("Longitude", Longitude);
            writer.WriteDecimal("Latitude", Latitude);
            writer.WriteEnum("Language", Language, Language.English);
        }

        #endregion
    }
}
