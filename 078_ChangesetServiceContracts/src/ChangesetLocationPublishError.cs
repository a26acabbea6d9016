/*
 * Carries a publish failure in two forms: as DataContract members, and as a hand-written binary
 * form through the protected Read and Write that derived types call. Both methods must keep the
 * same field order: the error code as Int32, apply errors, validation errors, warnings, then the
 * message.
 */
using Syrator.Foundation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ChangesetService.Contracts
{
	/// <summary>
	/// Why publishing to a location failed: a code, the changes that could not be applied and the
	/// validation messages. Derived types write these fields first (Read/Write).
	/// </summary>
	[Serializable]
	[DataContract]
	public class ChangesetLocationPublishError
	{
		[DataMember] public List<ChangesetApplyError> ApplyErrors { get; set; } = new List<ChangesetApplyError>();
		[DataMember] public ChangesetLocationPublishErrorCode ErrorCode { get; set; }
		[DataMember] public List<string> ValidationErrors { get; set; } = new List<string>();
		[DataMember] public List<string> ValidationWarnings { get; set; } = new List<string>();
		[DataMember] public string Message { get; set; }

		protected void Read(IReader reader)
		{
			ErrorCode = (ChangesetLocationPublishErrorCode)reader.ReadInt32();
			ApplyErrors = reader.ReadObjectList<ChangesetApplyError>();
			ValidationErrors = ReadStrings(reader);
			ValidationWarnings = ReadStrings(reader);
			Message = reader.ReadStringNull();
		}

		/// <summary>
		/// Null lists are written as empty, so after a round trip they come back as empty lists
		/// rather than null; Message may stay null.
		/// </summary>
		protected void Write(IWriter writer)
		{
			writer.WriteInt32((int)ErrorCode);
			writer.WriteObjectList(ApplyErrors ?? new List<ChangesetApplyError>());
			WriteStrings(writer, ValidationErrors);
			WriteStrings(writer, ValidationWarnings);
			writer.WriteStringNull(Message);
		}

		/// <summary>
		/// Reads a count, then that many nullable strings. A count of 0 gives an empty list, and a
		/// negative count makes the List constructor throw.
		/// </summary>
		private static List<string> ReadStrings(IReader reader)
		{
			var count = reader.ReadInt32();
			var values = new List<string>(count);
			for (var i = 0; i < count; i++)
			{
				values.Add(reader.ReadStringNull());
			}
			return values;
		}

		/// <summary>
		/// For example, ["a", null] writes 2, then each entry through WriteStringNull.
		/// </summary>
		private static void WriteStrings(IWriter writer, List<string> values)
		{
			writer.WriteInt32(values?.Count ?? 0);
			foreach (var value in values ?? new List<string>())
			{
				writer.WriteStringNull(value);
			}
		}
	}
}
