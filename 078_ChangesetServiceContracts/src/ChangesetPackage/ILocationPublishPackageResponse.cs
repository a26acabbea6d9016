/*
 * Marker interface that adds nothing to ILocationResponseCommon; it types publish-package
 * responses.
 */
namespace ChangesetService.Contracts.ChangesetPackage
{
	public interface ILocationPublishPackageResponse : ILocationResponseCommon
	{
	}
}
