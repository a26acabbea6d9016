/*
 * Marker interface that adds nothing to ILocationResponseCommon; it types validate-package
 * responses.
 */
namespace ChangesetService.Contracts.ChangesetPackage
{
	public interface ILocationValidatePackageResponse : ILocationResponseCommon
	{
	}
}
