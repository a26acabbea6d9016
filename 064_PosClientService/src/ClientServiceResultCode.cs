namespace Pos.ClientService
{
	/// <summary>
	/// ResultCode values for service calls
	/// </summary>
    public enum ClientServiceResultCode
    {
        /// <summary>
        /// Members without explicit values are numbered from zero in order, so inserting one shifts
        /// every later value.
        /// </summary>
        Success,
        InvalidRequest,
        AccessDenied,
        InternalError,
        SettingsError,
		PartialSuccess,

		/// <summary>
		/// Fixed at 99, leaving room for new codes below it.
		/// </summary>
		Max = 99,
    }
}
