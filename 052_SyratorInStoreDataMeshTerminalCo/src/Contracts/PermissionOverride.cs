using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// A manager's approval of an action the logged-in employee may not do alone.
	/// </summary>
	public class PermissionOverride
	{
		public Guid Id { get; set; }
		public string ApprovalMethod { get; set; }
		public DateTimeOffset ApprovalTime { get; set; }
		public Guid ApprovalUserId { get; set; }
		public string ApprovalUserName { get; set; }
		public string ButtonAction { get; set; }
		public string ButtonName { get; set; }
		public Guid LoginUserId { get; set; }
		public string LoginUserName { get; set; }
	}
}
