/*
 * Names a deleted security level by both ids plus its last-update time.
 */
namespace Pos.Register.Messaging.Contracts
{
	public class InboundSecurityLevelDeleted
	{
		public int Id { get; set; }

		public System.Guid EntityId { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }
	}
}
