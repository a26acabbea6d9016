using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Loyalty specific settings.
	/// </summary>
	[Serializable]
	public class LoyaltySettings : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// A flag used to enable loyalty tokenization in DinerTender.
		/// </summary>
		public bool Enabled { get; set; }

		#region ISerialize
		void ISerialize.Read(IReader reader)
		{
			Enabled = reader.ReadBoolean();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteBoolean(Enabled);
		}

		/// <summary>
		/// A missing element keeps the current flag, which is false for a new instance.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			Enabled = reader.ReadBoolean(nameof(Enabled), Enabled);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteBoolean(nameof(Enabled), Enabled);
		}
		#endregion
	}
}
