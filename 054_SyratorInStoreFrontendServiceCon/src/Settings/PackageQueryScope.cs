namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	/// <summary>Represents the scopes of the media package queries.</summary>
	public enum PackageQueryScope
	{
		/// <summary>Apply to DB query for all packages.</summary>
		All,
		/// <summary>Apply to HQ query to return all failed packages and show the count of them.</summary>
		FailedLocationsAnyFault,
		/// <summary>Apply to HQ query to return failed packages with transient faults and show the count of them.</summary>
		FailedLocationsTransientFaults,
		/// <summary>Apply to HQ query to return failed packages with hard faults and show the count of them.</summary>
		FailedLocationsHardFaults,
		/// <summary>The location scopes that the terminal client names.</summary>
		ThisLocationOnly,
		ThisLocationAndParentLocations,
		ThisLocationAndSpecifiedAncestor
	}
}
