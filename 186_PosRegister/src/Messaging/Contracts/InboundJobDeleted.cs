namespace Pos.Register.Messaging.Contracts
{
	/// <summary>
	/// Delete notice keyed by both Id and EntityId, with LastUpdated for ordering against updates.
	/// </summary>
	public class InboundJobDeleted
	{
		public int Id { get; set; }

		public System.Guid EntityId { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }
	}
}
