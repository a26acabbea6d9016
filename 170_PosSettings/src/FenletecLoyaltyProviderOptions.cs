/*
 * Holds the Fenletec loyalty provider's settings: two base URLs, a discount id, a location key and
 * an optional timeout, each behind a data-member property whose setter goes through SetProperty.
 * The constructor tags the base options with LoyaltyProvider.Fenletec. Read and Write extend the
 * base class's stream by appending these five values after whatever the base reads or writes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The options of the Fenletec loyalty provider.
	/// </summary>
	[DataContract]
	public class FenletecLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		private string _baseUrl1;
		private string _baseUrl2;
		private int _discountId;
		private string _locationKey;
		private int? _timeout;

		/// <summary>
		/// Passes the provider kind to the base, so every instance carries LoyaltyProvider.Fenletec
		/// without the caller setting it.
		/// </summary>
		public FenletecLoyaltyProviderOptions()
			: base(LoyaltyProvider.Fenletec)
		{
		}

		[DataMember]
		public string BaseUrl1
		{
			get { return _baseUrl1; }
			set { SetProperty(ref _baseUrl1, value); }
		}

		[DataMember]
		public string BaseUrl2
		{
			get { return _baseUrl2; }
			set { SetProperty(ref _baseUrl2, value); }
		}

		[DataMember]
		public int DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value); }
		}

		[DataMember]
		public string LocationKey
		{
			get { return _locationKey; }
			set { SetProperty(ref _locationKey, value); }
		}

		[DataMember]
		public int? Timeout
		{
			get { return _timeout; }
			set { SetProperty(ref _timeout, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			// Read assigns the backing fields directly, not the properties, so loading does not go
			// through SetProperty.
			base.Read(reader);
			_baseUrl1 = reader.ReadStringNull();
			_baseUrl2 = reader.ReadStringNull();
			_discountId = reader.ReadInt32();
			_locationKey = reader.ReadStringNull();
			// _timeout is nullable, so it uses the Int32Null pair, while _discountId uses plain
			// ReadInt32 and WriteInt32; each value must be read with the call that matches the one
			// that wrote it.
			_timeout = reader.ReadInt32Null();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_baseUrl1);
			writer.WriteStringNull(_baseUrl2);
			writer.WriteInt32(_discountId);
			writer.WriteStringNull(_locationKey);
			writer.WriteInt32Null(_timeout);
		}
	}
}
