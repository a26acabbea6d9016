/*
 * Converts labor schedule criteria and data to and from byte arrays with the binary serializer,
 * and turns a business date into a string key and back.
 */
using System;
using Pos.State.Labor;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
namespace Pos.Synchronization.LaborSchedule
{
    public static class LaborScheduleDataPackager
    {
        #region Categories

        #region Constants

        /// <summary>
        /// The key keeps only year, month and day digits, so any time of day is dropped by PackKey,
        /// and UnpackKey returns midnight of that date.
        /// </summary>
        private const string DateFormat = "yyyyMMdd";
        #endregion

        #region Methods

        #region Static Methods

        public static byte[] PackCriteria(DateRange criteria)
        {
            return BinarySerializer.WriteObject(criteria);
        }

        public static byte[] PackData(LaborScheduleData data)
        {
            return BinarySerializer.WriteObject(data);
        }

        public static string PackKey(DateTime businessDate)
        {
            return businessDate.ToString(LaborScheduleDataPackager.DateFormat);
        }

        public static DateRange UnpackCriteria(byte[] criteria)
        {
            return BinarySerializer.ReadObject<DateRange>(criteria);
        }

        public static LaborScheduleData UnpackData(byte[] data)
        {
            return BinarySerializer.ReadObject<LaborScheduleData>(data);
        }

        public static DateTime UnpackKey(string key)
        {
            // A null provider means the current culture is used; ParseExact throws a
            // FormatException for a key that is not in the eight-digit form.
            return DateTime.ParseExact(key, LaborScheduleDataPackager.DateFormat, null);
        }
        #endregion

        #endregion
        #endregion
    }
}
