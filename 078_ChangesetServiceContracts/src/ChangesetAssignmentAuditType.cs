/*
 * Declares two audit action enumerations, one for changesets and one for changeset locations.
 */
namespace ChangesetService.Contracts
{
	public enum ChangesetAuditAction
	{
		/// <summary>
		/// Starting at 1 means a default zero value matches no member.
		/// </summary>
		Create = 1,
		Update
	}

	public enum ChangesetLocationAuditAction
	{
		Unknown = 0,
		Save,
		Publish,
		Delete,
		CancelPublish,
		ChangeDestination,
		Deactivate
	}
}
