namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	/// <summary>
	/// Specifies whether or not a request is meant to validate or actually publish the changeset.
	/// </summary>
	public enum RequestTypes
	{
		/// <summary>
		/// Specifies the request is meant to check the validity of the changeset, but not change anything.
		/// </summary>
		Validate,

		/// <summary>
		/// Specifies the request is meant to actually publish the changeset and make changes to the files.
		/// </summary>
		Publish,
	}
}
