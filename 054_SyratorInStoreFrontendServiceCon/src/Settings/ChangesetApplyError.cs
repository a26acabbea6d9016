/*
 * Pairs an apply error code with the changeset item and name it concerns.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetApplyError
	{
		public ChangesetApplyErrorCode ErrorCode { get; set; }
		public ChangesetItem Item { get; set; }
		public string Name { get; set; }
	}
}
