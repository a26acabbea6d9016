using Syrator.Foundation;

namespace ChangesetService.Contracts.ChangesetPackage
{
	/// <summary>
	/// The changeset service's request that a location publish its pending packages.
	/// </summary>
	public interface ILocationPublishPackageRequest : ILocationRequestCommon, ICommonContext, ISerialize
	{
		byte TypeCode { get; set; }
	}
}
