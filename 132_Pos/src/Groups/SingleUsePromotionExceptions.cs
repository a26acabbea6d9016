/*
 * Defines four exceptions derived from SingleUsePromotionException. Three carry no data and are
 * marked to be skipped by both serializers. The already-redeemed one carries a location name and a
 * time, and writes them in binary form, time first.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [SerializeIgnore, XmlSerializeIgnore]
    public class SingleUsePromotionNotConfiguredException : SingleUsePromotionException { }

    [SerializeIgnore, XmlSerializeIgnore]
    public class SingleUsePromotionCodeNotFoundException : SingleUsePromotionException { }

    [XmlSerializeIgnore]
    public class SingleUsePromotionCodeAlreadyRedeemedException : SingleUsePromotionException, ISerialize
    {
        private DateTime _time;
        private string _locationName;

        public string LocationName { get { return _locationName; } }

        public DateTime Time
        {
            get { return _time; }
        }

        /// <summary>
        /// Leaves the name null and the time at default(DateTime), which is DateTime.MinValue,
        /// until Read fills them.
        /// </summary>
        public SingleUsePromotionCodeAlreadyRedeemedException() { }

        public SingleUsePromotionCodeAlreadyRedeemedException(string locationName, DateTime time)
        {
            _locationName = locationName;
            _time = time;
        }

        #region ISerialize Members

        /// <summary>
        /// Must keep the order used in Write, time then name. The name uses plain ReadString,
        /// matching the plain WriteString below.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _time = reader.ReadDateTime();
            _locationName = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDateTime(_time);
            writer.WriteString(_locationName);
        }

        #endregion
    }

    [SerializeIgnore, XmlSerializeIgnore]
    public class SingleUsePromotionPromotionIdMismatchException : SingleUsePromotionException { }
}
