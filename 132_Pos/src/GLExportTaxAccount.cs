/*
 * A GL export account that adds a tax identifier, serialized after the base account's fields in
 * both binary and XML forms.
 */
using Syrator.Foundation;

namespace Pos
{
	/// <summary>Represents a GL export tax account.</summary>
	[System.Serializable]
	public class GLExportTaxAccount : GLExportAccount
	{
		#region Properties ................................

		/// <summary>Gets or sets the tax identifier.</summary>
		public int TaxId { get; set; }

		#endregion

		#region isUSBin Memory Methods ...............

		protected override void Read(IReader reader)
		{
			// Base fields come first in the stream, matching the order in Write, so TaxId is the
			// last value.
			base.Read(reader);

			TaxId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(TaxId);
		}

		#endregion

		#region Xml Methods .........................

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			TaxId = reader.ReadInt32("TaxId", TaxId);
			// Falls back to an "Id" element when "TaxId" yields 0. For example, a missing TaxId
			// with Id 7 gives TaxId 7. Write emits only "TaxId".
			if (TaxId == 0)
				TaxId = reader.ReadInt32("Id", 0);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32("TaxId", TaxId);
		}

		#endregion
	}
}
