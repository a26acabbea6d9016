/*
 * Holds one outbox row: business date, type, serialized data and hash, creation time, optional
 * sent time, and database ID.
 */
using System;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public class OutboxRecord
	{
		public OutboxRecord()
		{
		}

		/// <summary>
		/// Leaves Id at zero, which insert ignores and update rejects; a null sentTime means the
		/// record is still pending.
		/// </summary>
		public OutboxRecord(DateTime businessDate, OutboxDataType dataType, string data, string dataHash, DateTimeOffset createdTime, DateTimeOffset? sentTime = default)
		{
			BusinessDate = businessDate;
			DataType = dataType;
			Data = data;
			DataHash = dataHash;
			CreatedTime = createdTime;
			SentTime = sentTime;
		}

		public DateTime BusinessDate { get; set; }
		public DateTimeOffset CreatedTime { get; set; }
		public string Data { get; set; }
		public string DataHash { get; set; }
		public OutboxDataType DataType { get; set; }
		public long Id { get; set; }
		public DateTimeOffset? SentTime { get; set; }
	}
}
