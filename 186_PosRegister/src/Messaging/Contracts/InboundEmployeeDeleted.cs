/*
 * Names a deleted employee by both ids plus its last-update time.
 */
namespace Pos.Register.Messaging.Contracts
{
	public class InboundEmployeeDeleted
	{
		public int Id { get; set; }

		public System.Guid EntityId { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }
	}
}
