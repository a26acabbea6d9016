/*
 * Enumerations for the request and response model. None members mark an unset value, which
 * TransactionInfo rejects or omits for service, sub-service and type. ErrorCode values are
 * compared with numeric host status codes.
 */
namespace Syrator.Credit.Tsys
{
	internal enum CardSource
	{
		None,
		Present,
		Internet
	}

	internal enum CvvAvailability
	{
		None,
		Present,
		Illegible,
		NotPresent,
		NotProvided
	}

	internal enum EntryMode
	{
		None,
		Manual,
		Swipe
	}

	internal enum ErrorCode
	{
		Success = 0,
		PartialApproval = 2,
		CannotModify = 7,
		NotDataFound = 5209
	}

	internal enum ErrorSeverity
	{
		None,
		Info,
		Warning,
		Validate,
		Fatal
	}

	internal enum ReportId
	{
		None,
		BatchTotal
	}

	internal enum ServiceCode
	{
		None,
		Credit
	}

	internal enum SubServiceCode
	{
		None,
		Auth,
		Reversal,
		Modify,
		Cancel
	}

	internal enum TransactionType
	{
		None,
		Forced,
		Settle,
		Return
	}
}
