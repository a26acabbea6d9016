/*
 * Holds a read-only snapshot of one terminal's status, location, names and employee, and
 * serializes it field by field. Values are set only by the full constructor or by ISerialize.Read,
 * which must read the fields in exactly the order Write emits them, or later fields are misread.
 */
using System;
using Syrator.Foundation;
using Pos.Clients;

namespace Pos.State.Terminal 
{
	public class GlobalTerminalStatusInfo : ISerialize
	{
		#region Getters / Setters

		public int EmployeeId => _employeeId;
		public Guid LocationId => _locationId;
		public string LocationName => _locationName;
		public int TerminalId => _terminalId;
		public string TerminalName => _terminalName;
		public TerminalStatus TerminalStatus => _terminalStatus;
		public TerminalType TerminalType => _terminalType;

		#endregion

		#region Constructors

		public GlobalTerminalStatusInfo() {}

		public GlobalTerminalStatusInfo(int employeeId, Guid locationId, string locationName, int terminalId, string terminalName, TerminalStatus terminalStatus, TerminalType terminalType)
		{
			_employeeId = employeeId;
			_locationId = locationId;
			_locationName = locationName;
			_terminalId = terminalId;
			_terminalName = terminalName;
			_terminalStatus = terminalStatus;
			_terminalType = terminalType;
		}

		#endregion

		#region ISerialize Implementation

		void ISerialize.Read(IReader reader)
		{
			_employeeId = reader.ReadInt32();
			_locationId = reader.ReadGuid();
			_locationName = reader.ReadString();
			_terminalId = reader.ReadInt32();
			_terminalName = reader.ReadString();
			// The nested status is written with WriteObject, so it has to be read back with
			// ReadObject rather than as a plain value.
			_terminalStatus = reader.ReadObject<TerminalStatus>();
			// Terminal type is stored as a single byte, so the cast back to the enum matches the
			// byte cast in Write.
			_terminalType = (TerminalType) reader.ReadByte();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteInt32(_employeeId);
			writer.WriteGuid(_locationId);
			writer.WriteString(_locationName);
			writer.WriteInt32(_terminalId);
			writer.WriteString(_terminalName);
			writer.WriteObject(_terminalStatus);
			writer.WriteByte((byte)_terminalType);
		}

		#endregion

		#region Data

		private int _employeeId;
		private Guid _locationId;
		private string _locationName;
		private int _terminalId;
		private string _terminalName;
		private TerminalStatus _terminalStatus;
		private TerminalType _terminalType;

		#endregion
	}
}
