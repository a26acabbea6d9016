/*
 * Announces a new permission: its int and Guid ids, name, active flag and update time.
 */
namespace Pos.Register.Messaging.Contracts
{
	public class InboundPermissionCreated
	{
		public bool Active { get; set; }

		public System.Guid EntityId { get; set; }

		public int Id { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }

		public string Name { get; set; }
	}
}
