using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The options of the Relevant loyalty provider.
	/// </summary>
	[DataContract]
	public class RelevantLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		private string _apiKey;
		private string _baseUrl;
		private int _discountId;

		public RelevantLoyaltyProviderOptions()
			: base(LoyaltyProvider.Relevant)
		{
		}

		[DataMember]
		public string ApiKey
		{
			get { return _apiKey; }
			set { SetProperty(ref _apiKey, value); }
		}

		[DataMember]
		public string BaseUrl
		{
			get { return _baseUrl; }
			set { SetProperty(ref _baseUrl, value); }
		}

		[DataMember]
		public int DiscountId
		{
			get { return _discountId; }
			set { SetProperty(ref _discountId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_apiKey = reader.ReadStringNull();
			_baseUrl = reader.ReadStringNull();
			_discountId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_apiKey);
			writer.WriteStringNull(_baseUrl);
			writer.WriteInt32(_discountId);
		}
	}
}
