namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	/// <summary> Represents the range of package statuses, using far-spaced values to distinguish ranges or common statuses. </summary>
	public enum PackageLocationStatus : byte
	{
		/// <summary> The item has not yet been scheduled for update. </summary>
		Unprocessed = 0,
		/// <summary> The item is now being validated for update. </summary>
		Validating = Unprocessed + 4,
		/// <summary> The item is scheduled for publish. </summary>
		Scheduled = Validating + 2,
		/// <summary> The item is now being published. </summary>
		Publishing = Scheduled + 2,
		/// <summary> The package location has been published. </summary>
		Published = Publishing + 2,
		/// <summary> The scheduled publish is being cancelled. </summary>
		Cancelling = Published + 2,
		/// <summary> The scheduled publish has been cancelled. </summary>
		Cancelled = Cancelling + 2,

		/// <summary> The item(s) failed to publish/register locally at store. </summary>
		Failed = 200,
		/// <summary> The item(s) failed to publish/register locally at store due to a transient reason. </summary>
		TransientFault = Failed + 10,
		/// <summary> The item(s) failed to publish/register locally at store due to a hard reason. </summary>
		HardFault = Failed + 20
	}
}
