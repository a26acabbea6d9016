using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Pos.Clients;

namespace Pos.State.Terminal
{
	/// <summary>Detailed Terminal status</summary>
	public class TerminalStatus : ISerialize
	{
		#region Getters / Setters

		/// <summary>General status regarding the Terminal</summary>
		public ClientStatus ClientStatus { get; set; }

		/// <summary>Device id</summary>
		public int Id { get; set; }
		#endregion

		#region Constructors

		/// <summary>Default constructor</summary>
		public TerminalStatus() {}

		/// <summary>Constructor</summary>
		/// <param name="status">General status regarding the Terminal</param>
		public TerminalStatus(ClientStatus status)
		{
			ClientStatus = status;
		}
		#endregion

		#region ISerialize Implementation

		/// <summary>
		/// ClientStatus is stored as a single byte, so its values must stay within 0 to 255.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ClientStatus = (ClientStatus)reader.ReadByte();
			Id = reader.ReadInt32();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteByte((byte)ClientStatus);
			writer.WriteInt32(Id);
		}

		#endregion

		#region Methods

		/// <summary>Creates a clone of this object</summary>
		public TerminalStatus Clone()
		{
			// The copy is deep because it round-trips through the binary form above.
			return BinarySerializer.Clone(this);
		}

		#endregion
	}
}
