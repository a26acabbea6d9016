using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The Fenletec payments account.
	/// </summary>
	[DataContract]
	public class FenletecExternalPaymentOptions : ExternalPaymentProcessorOptions
	{
		private int _payPalTenderId;

		[DataMember]
		public int PayPalTenderId
		{
			get { return _payPalTenderId; }
			set { SetProperty(ref _payPalTenderId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_payPalTenderId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_payPalTenderId);
		}
	}
}
