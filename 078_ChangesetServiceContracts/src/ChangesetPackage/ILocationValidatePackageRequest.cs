using Syrator.Foundation;

namespace ChangesetService.Contracts.ChangesetPackage
{
	/// <summary>
	/// The changeset service's request that a location validate its pending packages.
	/// </summary>
	public interface ILocationValidatePackageRequest : ILocationRequestCommon, ICommonContext, ISerialize
	{
		byte TypeCode { get; set; }
	}
}
