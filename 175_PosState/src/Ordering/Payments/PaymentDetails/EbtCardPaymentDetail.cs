/*
 * Card payment detail that adds four fields, ProcessData, ProcessTime, RecordNumber and
 * ReferenceNumber, to its base. The fields are set through the JSON constructor and carried by
 * overridden binary and XML Read and Write methods. Each override runs the base method before its
 * own fields.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.State.Ordering.Payments.PaymentDetails
{
	public class EbtCardPaymentDetail : CardPaymentDetail
	{
		[SerializeNull]
		public string ProcessData { get; internal set; }
		public int ProcessTime { get; internal set; }
		[SerializeNull]
		public string RecordNumber { get; internal set; }
		[SerializeNull]
		public string ReferenceNumber { get; internal set; }

		public EbtCardPaymentDetail()
		{
		}

		/// <summary>
		/// Forwards the shared card fields to the base constructor and then stores the four added
		/// values; finalized defaults to true when omitted.
		/// </summary>
		[JsonConstructor]
		public EbtCardPaymentDetail(PaymentDetailAdjustmentType adjustmentType, int id, decimal amount,
			int employeeId, 
			DateTime paymentTime, int tillNumber, decimal tipAmount, string authorizationCode, string processData, int processTime, string recordNumber, 
			string referenceNumber, bool finalized = true)
			: base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, "", finalized)
		{
			this.ProcessData = processData;
			this.ProcessTime = processTime;
			this.RecordNumber = recordNumber;
			this.ReferenceNumber = referenceNumber;
		}

		/// <summary>
		/// Fields are read in the order Write writes them, after the base fields; changing either
		/// order alone would misread every later value.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			ProcessData = reader.ReadStringNull();
			ProcessTime = reader.ReadInt32();
			RecordNumber = reader.ReadStringNull();
			ReferenceNumber = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(ProcessData);
			writer.WriteInt32(ProcessTime);
			writer.WriteStringNull(RecordNumber);
			writer.WriteStringNull(ReferenceNumber);
		}

		/// <summary>
		/// Each XML value is looked up by the same element name that the XML Write uses, with the
		/// current property value passed as the second argument.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			ProcessData = reader.ReadString("ProcessData", ProcessData);
			ProcessTime = reader.ReadInt32("ProcessTime", ProcessTime);
			RecordNumber = reader.ReadString("RecordNumber", RecordNumber);
			ReferenceNumber = reader.ReadString("ReferenceNumber", ReferenceNumber);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteString("ProcessData", ProcessData);
			writer.WriteInt32("ProcessTime", ProcessTime);
			writer.WriteString("RecordNumber", RecordNumber);
			writer.WriteString("ReferenceNumber", ReferenceNumber);
		}
	}
}
