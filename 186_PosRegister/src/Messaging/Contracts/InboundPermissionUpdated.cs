/*
 * Carries a permission's current name and active flag, keyed by both its int and Guid ids.
 */
namespace Pos.Register.Messaging.Contracts
{
	public class InboundPermissionUpdated
	{
		public bool Active { get; set; }

		public System.Guid EntityId { get; set; }

		public int Id { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }

		public string Name { get; set; }
	}
}
