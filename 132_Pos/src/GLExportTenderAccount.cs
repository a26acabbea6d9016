/*
 * A GL export account that adds a tender identifier, serialized after the base account's fields in
 * both binary and XML forms.
 */
using Syrator.Foundation;

namespace Pos
{
	/// <summary>Represents a GL export tender account.</summary>
	[System.Serializable]
	public class GLExportTenderAccount : GLExportAccount
	{
		#region Properties ................................

		/// <summary>Gets or sets the tender identifier.</summary>
		public int TenderId { get; set; }
		
		#endregion

		#region isUSBin Memory Methods ...............

		protected override void Read(IReader reader)
		{
			// Base fields are read first, matching Write, so TenderId is the last value in the
			// stream.
			base.Read(reader);

			TenderId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			
			writer.WriteInt32(TenderId);
		}

		#endregion

		#region Xml Methods .........................

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			TenderId = reader.ReadInt32("TenderId", TenderId);
			// Falls back to an "Id" element when "TenderId" yields 0. For example, no TenderId
			// with Id 4 gives TenderId 4. Write emits only "TenderId".
			if (TenderId == 0)
				TenderId = reader.ReadInt32("Id", 0);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			writer.WriteInt32("TenderId", TenderId);
		}

		#endregion
	}
}
