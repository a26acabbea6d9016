/*
 * A reward row with a name, an earned time stored as a DateTime and a redeemed time kept as a
 * String, written and read in that order.
 */
using Syrator.Foundation;
using System;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class RewardRecord : ISerialize
    {
        #region Properties

        public String RewardName { get; set; }
        /// <summary>
        /// Defaults to DateTime.MinValue until it is set or read.
        /// </summary>
        public DateTime EarnedTime { get; set; } = new DateTime();
        public String RedeemedTime { get; set; }

        #endregion Properties

        #region Serialization

        void ISerialize.Read(IReader reader)
        {
            RewardName = reader.ReadString();
            EarnedTime = reader.ReadDateTime();
            // RedeemedTime uses the string calls, not the DateTime ones.
            RedeemedTime = reader.ReadString();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteString(RewardName);
            writer.WriteDateTime(EarnedTime);
            writer.WriteString(RedeemedTime);
        }

        #endregion Serialization
    }
}
