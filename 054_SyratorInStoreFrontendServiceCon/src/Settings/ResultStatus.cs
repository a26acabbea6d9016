namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	/// <summary>
	/// Specifies the overall result of the store to central request.
	/// </summary>
	public enum ResultStatus
	{
		/// <summary>
		/// Specifies the request had no errors.
		/// </summary>
		Success,

		/// <summary>
		/// Specifies the request had errors or partial success.
		/// </summary>
		Failure,
	}
}
