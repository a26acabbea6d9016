/*
 * Publish response type whose constructors pass either nothing, a context, or another response's
 * context and status map straight to LocationResponseBase.
 */
using Syrator.Messaging;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public class LocationPublishPackageResponse : LocationResponseBase, ILocationPublishPackageResponse
	{
		public LocationPublishPackageResponse() : base() { }
		public LocationPublishPackageResponse(ICommonContext context) : base(context) { }
		public LocationPublishPackageResponse(ILocationResponseCommon common) : base(common) { }
	}
}
