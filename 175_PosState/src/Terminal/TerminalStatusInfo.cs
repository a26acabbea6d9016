/*
 * Pairs a terminal id and employee with its detailed status, an optional byte-array token and a
 * master flag, and serializes them in a fixed order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Utilities;

namespace Pos.State.Terminal 
{
	public class TerminalStatusInfo : ISerialize
	{
		#region Getters / Setters

		public int EmployeeId => _employeeId;
		public int Id => _id;
		public bool IsMaster { get; set; }
		public TerminalStatus Status => _status;
		public byte[] Token => _token;

		#endregion

		#region Constructors

		public TerminalStatusInfo() {}

		public TerminalStatusInfo(int id, TerminalStatus status, int employeeId)
			: this(id, status, employeeId, null) {}

		public TerminalStatusInfo(int id, TerminalStatus status, int employeeId, byte[] token)
		{
			_id = id;
			// This constructor rejects a null status through Guard, while the JSON constructor
			// below stores whatever status it is given, null included.
			_status = Guard.ArgumentNotNull(status, "status");
			_employeeId = employeeId;
			_token = token;
		}

		/// <summary>
		/// Json.NET uses this constructor when deserializing and matches its parameters to
		/// properties by name.
		/// </summary>
		[JsonConstructor()]
		public TerminalStatusInfo(int employeeId, int id, TerminalStatus status, byte[] token, bool isMaster)
		{
			_employeeId = employeeId;
			_id = id;
			_status = status;
			_token = token;
			IsMaster = isMaster;
		}

		#endregion

		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			_employeeId = reader.ReadInt32();
			_id = reader.ReadInt32();
			IsMaster = reader.ReadBoolean();
			_status = reader.ReadObject<TerminalStatus>();
			// The token may be null, so it uses the null-aware byte array read that pairs with
			// WriteByteArrayNull in Write.
			_token = reader.ReadByteArrayNull();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(_employeeId);
			writer.WriteInt32(_id);
			writer.WriteBoolean(IsMaster);
			writer.WriteObject(_status);
			writer.WriteByteArrayNull(_token);
		}

		#endregion

		#region Data

		private int _employeeId;
		private int _id;
		private TerminalStatus _status;
		[SerializeNull()]
		private byte[] _token;

		#endregion
	}
}
