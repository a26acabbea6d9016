/*
 * Validate response type whose constructors pass either nothing, a context, or another response's
 * context and status map straight to LocationResponseBase.
 */
using Syrator.Messaging;

namespace ChangesetService.Contracts.ChangesetPackage
{
	public class LocationValidatePackageResponse : LocationResponseBase, ILocationValidatePackageResponse
	{
		public LocationValidatePackageResponse() : base() { }
		public LocationValidatePackageResponse(ICommonContext context) : base(context) { }
		public LocationValidatePackageResponse(ILocationResponseCommon common) : base(common) { }
	}
}
