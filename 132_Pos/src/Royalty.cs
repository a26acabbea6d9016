using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// Binary layout only: no XML Read or Write is written here. Field order in Read must mirror
    /// Write.
    /// </summary>
    [XmlSerialize]
    [XmlSerializeIgnore]
    [Serializable]
    public class Royalty : ISerialize
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the identifier of the royalty.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the start date the royalty will be in effect.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the date for which the royalty will stop being in effect.
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Gets or sets whether the royalty is only for certain locations.
        /// </summary>
        public bool LimitLocations { get; set; }

        /// <summary>
        /// Gets or sets the locations for which the royalty would apply to.
        /// </summary>
        public GuidList LocationIds { get; set; }

        /// <summary>
        /// Gets or sets the name of the royalty.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of royalty.
        /// </summary>
        public RoyaltyType Type { get; set; }

        /// <summary>
        /// Gets or sets the amount of the Percent or Flat fee applied.
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// Gets or sets the minimum royalty value.
        /// </summary>
        public decimal Minimum { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Initializes an empty new instance of a <see cref="Royalty"/>.
        /// </summary>
        public Royalty()
        {
            // LocationIds starts empty, not null, so Write has an object to write.
            LocationIds = new GuidList();
            Type = RoyaltyType.Percent;
        }

        #endregion Public Methods

        #region ISerialize Interface

        /// <summary>
        /// Deserialize from reader.
        /// </summary>
        /// <param name="reader"></param>
        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            this.StartDate = reader.ReadDateTime();
            this.EndDate = reader.ReadDateTime();
            this.LimitLocations = reader.ReadBoolean();
            this.LocationIds = reader.ReadObject<GuidList>();
            // Name is read with ReadString, not the null-aware variant. A null Name may not
            // round-trip.
            this.Name = reader.ReadString();
            // The type is stored as two bytes, so the RoyaltyType values must fit in a short.
            this.Type = (RoyaltyType)reader.ReadInt16();
            this.Amount = reader.ReadDecimal();
            this.Minimum = reader.ReadDecimal();
        }

        /// <summary>
        /// Serializes into writer.
        /// </summary>
        /// <param name="writer"></param>
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteDateTime(this.StartDate);
            writer.WriteDateTime(this.EndDate);
            writer.WriteBoolean(this.LimitLocations);
            writer.WriteObject(this.LocationIds);
            writer.WriteString(this.Name);
            writer.WriteInt16((short)this.Type);
            writer.WriteDecimal(this.Amount);
            writer.WriteDecimal(this.Minimum);
        }

        #endregion ISerialize Interface
    }
}
