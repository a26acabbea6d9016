using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	/// <summary>
	/// Overtime pay rule keyed by Id: from a given day and hour threshold, pay is scaled by Factor.
	/// </summary>
	[Serializable]
	public class OvertimeRule : ISerialize, IUniqueKeyInt32, IXmlSerialize
	{
		#region Properties

		/// <summary>
		/// Gets or sets the weekday.
		/// </summary>
		/// <value>The weekday.</value>
		public byte Day { get; set; }

		/// <summary>
		/// Gets or sets the factor (as an integral or fractional multiple of a rate).
		/// </summary>
		/// <value>The factor.</value>
		public decimal Factor { get; set; }

		/// <summary>
		/// Gets or sets the Id for this overtime rule.
		/// </summary>
		/// <value>
		/// The Id.
		/// </value>
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the hours and minutes after which the rule takes effect.
		/// </summary>
		/// <value>The hours and minutes.</value>
		public byte Hours { get; set; }

		/// <summary>
		///	Gets the calculated hours and minutes (in minutes) after which the rule takes effect.
		/// </summary>
		[SerializeIgnore, XmlSerializeIgnore]

		public int Minutes
		{
			// Hours is whole hours only, so the threshold moves in 60-minute steps; for example 8
			// hours gives 480 minutes, and the maximum of 255 gives 15300.
			get { return this.Hours * 60; }
		}

		/// <summary>
		/// Gets or sets the overtime rule type.
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public OvertimeRuleType Type { get; set; }

		#endregion Properties

		#region Serialization

		void ISerialize.Read(IReader reader)
		{
			this.Day = reader.ReadByte();
			// Factor is a decimal multiple of the base rate, e.g. 1.5 for time and a half.
			this.Factor = reader.ReadDecimal();
			this.Id = reader.ReadInt32();
			this.Hours = reader.ReadByte();
			// Type is stored as a full Int32 here, unlike the byte-sized enums elsewhere.
			this.Type = (OvertimeRuleType)reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte(this.Day);
			writer.WriteDecimal(this.Factor);
			writer.WriteInt32(this.Id);
			writer.WriteByte(this.Hours);
			writer.WriteInt32((int)this.Type);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Every field keeps its current value when its XML element is missing.
			this.Day = reader.ReadByte("Day", this.Day);
			this.Factor = reader.ReadDecimal("Factor", this.Factor);
			this.Id = reader.ReadInt32("Id", this.Id);
			this.Hours = reader.ReadByte("Hours", this.Hours);
			this.Type = reader.ReadEnum("Type", this.Type);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteByte("Day", this.Day);
			writer.WriteDecimal("Factor", this.Factor);
			writer.WriteInt32("Id", this.Id);
			writer.WriteByte("Hours", this.Hours);
			writer.WriteEnum("Type", this.Type);
		}

		#endregion Serialization
	}
}
