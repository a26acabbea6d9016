/*
 * String identifiers for inbound message types. The string values, not the constant names, are
 * what get compared when messages are matched.
 */
namespace Pos.Register.Messaging.Contracts
{
	public static class InboundMessageTypes
	{
		public const string EmployeeCreated = "EmployeeCreated";
		public const string EmployeeDeleted = "EmployeeDeleted";
		public const string EmployeeUpdated = "EmployeeUpdated";
		/// <summary>
		/// The constant name and its value differ: this type is matched by the text "AllSettings".
		/// </summary>
		public const string IntegrationSettings = "AllSettings";
		public const string JobCreated = "JobCreated";
		public const string JobUpdated = "JobUpdated";
		public const string JobDeleted = "JobDeleted";
		public const string PermissionCreated = "PermissionCreated";
		public const string PermissionUpdated = "PermissionUpdated";
        public const string PermissionDeleted = "PermissionDeleted";
        public const string SecurityLevelCreated = "SecurityLevelCreated";
        public const string SecurityLevelUpdated = "SecurityLevelUpdated";
        public const string SecurityLevelDeleted = "SecurityLevelDeleted";
    }
}
