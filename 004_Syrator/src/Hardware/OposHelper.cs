namespace Syrator.Hardware
{
	/// <summary>
	/// Provides helper methods and constants for the OPOS hardware.
	/// </summary>
	public static class OposHelper
	{
		/// <summary>
		/// The method succeeded, if it returns a value (the function did not return OPOSERR) and the value is greater than or equal to 0.
		/// </summary>
		public const int OPOS_SUCCESS = 0;

		/// <summary>
		/// The control is closed.
		/// </summary>
		public const int OPOS_E_CLOSED = 101;

		/// <summary>
		/// Another control object instance has successfully claimed the device.
		/// </summary>
		/// <remarks>
		/// This value is returned only when the device is opened with exclusive-use; otherwise, exclusion errors are returned from the method when it is invoked.
		/// </remarks>
		public const int OPOS_E_CLAIMED = 102;

		/// <summary>
		/// The device is not claimed.
		/// </summary>
		/// <remarks>
		/// This value is returned when the method requires exclusive-use of the device but it has not been claimed.
		/// </remarks>
		public const int OPOS_E_NOTCLAIMED = 103;

		/// <summary>
		/// No service object is available to support this device.
		/// </summary>
		public const int OPOS_E_NOSERVICE = 104;

		/// <summary>
		/// The device is claimed and enabled but is not available.
		/// </summary>
		/// <remarks>
		/// This is because the exclusive-use owner has disabled the device
		/// using the <see cref="Control.DeviceEnabled">DeviceEnabled</see> property.
		/// Device information is typically not accessible in this state. You should not try to claim exclusive-use of the device or its recovery programs when applications have exclusively disabled the device.
		/// </remarks>
		public const int OPOS_E_DISABLED = 105;

		/// <summary>
		/// An OLE for POS method was called but was not appropriate at this time or with the given parameters
		/// </summary>
		public const int OPOS_E_ILLEGAL = 106;

		/// <summary>
		/// The physical device is not connected, not at this address, or not powered on.
		/// </summary>
		/// <remarks>
		/// The Opened property is returned false, but the object instance has been successfully initialized.
		/// </remarks>
		public const int OPOS_E_NOHARDWARE = 107;

		/// <summary>
		/// The physical device is turned off (offline).
		/// </summary>
		/// <remarks>
		/// The Opened property is returned false, but the object instance has been successfully initialized.
		/// </remarks>
		public const int OPOS_E_OFFLINE = 108;

		/// <summary>
		/// An item was not found (like a file not found error).
		/// </summary>
		/// <remarks>
		/// This does not indicate that the device is no longer present, that the object instance has been destroyed, or that any data error has occurred. It indicates only that an item, such as a file, was not found.
		/// </remarks>
		public const int OPOS_E_NOEXIST = 109;

		/// <summary>
		/// An item already exists.
		/// </summary>
		/// <remarks>
		/// This does not indicate that the device is no longer present, that the object instance has been destroyed, or that any data error has occurred. It indicates only that an item, such as a file, already exists.
		/// </remarks>
		public const int OPOS_E_EXISTS = 110;

		/// <summary>
		/// The method failed, which indicates a problem with either the object instance or the Physical Device Object (PDO) not: the physical device itself; a method parameter is valid, hardware-related error).
		/// </summary>
		/// <remarks>
		/// The application should take compensating action (based on the method and result codes) to resume normal function.
		/// </remarks>
		public const int OPOS_E_FAILURE = 111;

		/// <summary>
		/// The method timed out.
		/// </summary>
		public const int OPOS_E_TIMEOUT = 112;

		/// <summary>
		/// Another method is still in process.
		/// </summary>
		/// <remarks>
		/// This value can also indicate contention with another method.
		/// </remarks>
		public const int OPOS_E_BUSY = 113;

		/// <summary>
		/// An extended error occurred.
		/// </summary>
		/// <remarks>
		/// Additional information is encoded in the error code and is described in any errors or appendices associated with a given device category.
		/// </remarks>
		public const int OPOS_E_EXTENDED = 114;

		/// <summary>
		/// This flag is a convenient bit mask that can be used to determine if an OPOS function/method indicated the error condition (if the function/method return value is equal to or greater than OPOSERR).
		/// </summary>
		/// <example>
		/// <code>
		///	retval = obj->close();
		///	if (retval == OPOS_SUCCESS)
		///		message(_T("Close Succeeded"));
		///	else
		///		message(_T("Close Failed: ") + GetResultCodeDescription(retval));
		///	</code>
		/// </example>
		public const int OPOSERR = 100;

		/// <summary>
		/// This value indicates an extended OPOS error condition.
		/// </summary>
		public const int OPOSERREXT = 200;

		/// <summary>
		/// Fetches the descriptive name for the specified Result Code.
		/// </summary>
		/// <param name="result">The result of an OPOS function.</param>
		/// <returns>The descriptive name for the Result Code.</returns>
		public static string GetResultDescription(int result)
		{
			// Codes that are not listed, including OPOSERR, OPOSERREXT and extended codes above
			// 200, give an empty string.
			string description = string.Empty;

			switch (result)
			{
				case OPOS_SUCCESS:
					description = "OPOS_SUCCESS";
					break;
				case OPOS_E_CLOSED:
					description = "OPOS_E_CLOSED";
					break;
				case OPOS_E_CLAIMED:
					description = "OPOS_E_CLAIMED";
					break;
				case OPOS_E_NOTCLAIMED:
					description = "OPOS_E_NOTCLAIMED";
					break;
				case OPOS_E_NOSERVICE:
					description = "OPOS_E_NOSERVICE";
					break;
				case OPOS_E_DISABLED:
					description = "OPOS_E_DISABLED";
					break;
				case OPOS_E_ILLEGAL:
					description = "OPOS_E_ILLEGAL";
					break;
				case OPOS_E_NOHARDWARE:
					description = "OPOS_E_NOHARDWARE";
					break;
				case OPOS_E_OFFLINE:
					description = "OPOS_E_OFFLINE";
					break;
				case OPOS_E_NOEXIST:
					description = "OPOS_E_NOEXIST";
					break;
				case OPOS_E_EXISTS:
					description = "OPOS_E_EXISTS";
					break;
				case OPOS_E_FAILURE:
					description = "OPOS_E_FAILURE";
					break;
				case OPOS_E_TIMEOUT:
					description = "OPOS_E_TIMEOUT";
					break;
				case OPOS_E_BUSY:
					description = "OPOS_E_BUSY";
					break;
				case OPOS_E_EXTENDED:
					description = "OPOS_E_EXTENDED";
					break;
			}

			return description;
		}
	}
}
