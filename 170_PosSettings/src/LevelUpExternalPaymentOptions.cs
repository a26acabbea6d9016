/*
 * Holds the account settings for an external payment processor, stored after the base processor
 * options: a location id, a merchant token, a URL, and optional discount and exempted item group
 * ids. Read and Write keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The LevelUp account.
	/// </summary>
	[DataContract]
	public class LevelUpExternalPaymentOptions : ExternalPaymentProcessorOptions
	{
		/// <summary>
		/// Both ids are optional and use the Int32Null pair, so null means no discount or no
		/// exempted item group.
		/// </summary>
		private int? _discountId;
		private int? _exemptedItemGroupId;
		/// <summary>
		/// Always present on the stream as a plain Int32, and 0 on a new instance until it is set.
		/// </summary>
		private int _locationId;
		private string _merchantToken;
		private string _url;

		[DataMember]
		public int? DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value); }
		}

		[DataMember]
		public int? ExemptedItemGroupId
		{
			get { return _exemptedItemGroupId; }
			set { SetProperty(ref _exemptedItemGroupId, value); }
		}

		[DataMember]
		public int LocationId
		{
			get { return _locationId; }
			set { SetProperty(ref _locationId, value); }
		}

		[DataMember]
		public string MerchantToken
		{
			get { return _merchantToken; }
			set { SetProperty(ref _merchantToken, value); }
		}

		[DataMember]
		public string Url
		{
			get { return _url; }
			set { SetProperty(ref _url, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_discountId = reader.ReadInt32Null();
			_exemptedItemGroupId = reader.ReadInt32Null();
			_locationId = reader.ReadInt32();
			// Both strings may be null. The Null variants keep that distinct on the read side.
			_merchantToken = reader.ReadStringNull();
			_url = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			// The base processor fields must come first, because Read calls base.Read before
			// reading these five fields.
			base.Write(writer);
			writer.WriteInt32Null(_discountId);
			writer.WriteInt32Null(_exemptedItemGroupId);
			writer.WriteInt32(_locationId);
			writer.WriteStringNull(_merchantToken);
			writer.WriteStringNull(_url);
		}
	}
}
