/*
 * Holds the drawer checkout settings as five flags. It serializes them in binary as five booleans
 * in a fixed order, and in XML as named elements with defaults.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class DrawerCheckoutOptions : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Sets the two flags whose XML default is true, so a newly built object matches what an
		/// XML read with no elements would produce.
		/// </summary>
		public DrawerCheckoutOptions()
		{
			this.AllowOpenOrders = true;
			this.IsBlind = true;
		}

		[XmlSerializeDefault("false")]
		public bool MustDeclareCash { get; set; }

		[XmlSerializeDefault("false")]
		public bool EnforceVarianceAmount { get; set; }

		[XmlSerializeDefault("true")]
		public bool AllowOpenOrders { get; set; }

		/// <summary>
		/// Stored in XML under the element name Blind, not IsBlind.
		/// </summary>
		[XmlSerializeDefault("true"), XmlSerializeName("Blind")]
		public bool IsBlind { get; set; }

		[XmlSerializeDefault("false")]
		public bool DeclaredCashIncludesBank { get; set; }

		void ISerialize.Read(IReader reader)
		{
			this.MustDeclareCash = reader.ReadBoolean();
			this.EnforceVarianceAmount = reader.ReadBoolean();
			this.AllowOpenOrders = reader.ReadBoolean();
			this.IsBlind = reader.ReadBoolean();
			this.DeclaredCashIncludesBank = reader.ReadBoolean();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(this.MustDeclareCash);
			writer.WriteBoolean(this.EnforceVarianceAmount);
			writer.WriteBoolean(this.AllowOpenOrders);
			writer.WriteBoolean(this.IsBlind);
			writer.WriteBoolean(this.DeclaredCashIncludesBank);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.MustDeclareCash = reader.ReadBoolean("MustDeclareCash", false);
			this.EnforceVarianceAmount = reader.ReadBoolean("EnforceVarianceAmount", false);
			this.AllowOpenOrders = reader.ReadBoolean("AllowOpenOrders", true);
			this.IsBlind = reader.ReadBoolean("Blind", true);
			this.DeclaredCashIncludesBank = reader.ReadBoolean("DeclaredCashIncludesBank", false);

			// NOTE: For backwards compatability purposes
			if (reader.ReadString("IsBlind", null) != null)
			{
				// Read last, so an element named IsBlind, when present, overrides the value just
				// read from Blind. The ReadString probe with a null default is how presence is
				// told apart from absence.
				this.IsBlind = reader.ReadBoolean("IsBlind", true);
			}
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteBoolean("MustDeclareCash", this.MustDeclareCash, false);
			writer.WriteBoolean("EnforceVarianceAmount", this.EnforceVarianceAmount, false);
			writer.WriteBoolean("AllowOpenOrders", this.AllowOpenOrders, true);
			// Only the Blind name is written back, so XML read through the IsBlind element is
			// saved under Blind.
			writer.WriteBoolean("Blind", this.IsBlind, true);
			writer.WriteBoolean("DeclaredCashIncludesBank", this.DeclaredCashIncludesBank, false);
		}
	}
}
