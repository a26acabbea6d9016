/*
 * Data contract with the processing details of a single payment. PaymentTime is the only
 * non-nullable field, and every other member may be null.
 */
using System;

namespace Syrator.InStoreDataMesh.Contracts
{
	/// <summary>
	/// The processing of a payment.
	/// </summary>
	public class OrderPaymentDetail
	{
		public string AcquirerReferenceData { get; set; }
		public string AuthorizationCode { get; set; }
		public string CardToken { get; set; }
		public DateTimeOffset PaymentTime { get; set; }
		public string ProcessData { get; set; }
		public int? ProcessTimeMilliseconds { get; set; }
		public string RecordNumber { get; set; }
		public string ReferenceNumber { get; set; }
	}
}
