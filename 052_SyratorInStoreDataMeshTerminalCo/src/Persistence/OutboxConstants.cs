/*
 * Holds the Outbox table name and its column names, each equal to its own constant name, shared by
 * SQL text and parameter names.
 */
namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public static class OutboxConstants
	{
		public const string BusinessDate = nameof(BusinessDate);

		public const string CreatedTime = nameof(CreatedTime);

		public const string Data = nameof(Data);

		public const string DataHash = nameof(DataHash);

		public const string DataType = nameof(DataType);

		public const string Id = nameof(Id);

		public const string SentTime = nameof(SentTime);

		public const string TableName = "Outbox";
	}
}
