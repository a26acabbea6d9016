/*
 * Names one destination that a price change applies to, by DestinationId and DestinationName, with
 * its own Id. The binary order is Id, DestinationId, then DestinationName in both Read and Write.
 */
namespace Pos
{
	[System.Serializable]
	public class PriceChangeDestination : Syrator.Foundation.ISerialize, Syrator.Settings.Common.IUniqueKeyInt32, Syrator.Foundation.IXmlSerialize
	{
		public int DestinationId
		{
			get; set;
		}

		public int Id
		{
			get; set;
		}

		public string DestinationName
		{
			get; set;
		}

		void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
		{
			this.Id = reader.ReadInt32();
			this.DestinationId = reader.ReadInt32();
			this.DestinationName = reader.ReadString();
		}

		void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
		{
			writer.WriteInt32(this.Id);
			writer.WriteInt32(this.DestinationId);
			// A null DestinationName is written as an empty string in both formats, so it reads
			// back as "" rather than null.
			writer.WriteString(this.DestinationName ?? "");
		}

		void Syrator.Foundation.IXmlSerialize.Read(Syrator.Foundation.IXmlReader reader)
		{
			// Every XML field falls back to its current value when its element is absent.
			this.Id = reader.ReadInt32("Id", this.Id);
			this.DestinationId = reader.ReadInt32("DestinationId", this.DestinationId);
			this.DestinationName = reader.ReadString("DestinationName", this.DestinationName);
		}

		void Syrator.Foundation.IXmlSerialize.Write(Syrator.Foundation.IXmlWriter writer)
		{
			writer.WriteInt32("Id", this.Id);
			writer.WriteInt32("DestinationId", this.DestinationId);
			writer.WriteString("DestinationName", this.DestinationName ?? "");
		}
	}
}
