/*
 * Holds the InComm prepaid item processor account: an access id, a private access key, a retailer
 * name and a store id, all strings. It extends PrepaidItemProcessorOptions. Read and Write append
 * the four strings after the base processor options in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The InComm prepaid item account.
	/// </summary>
	[DataContract]
	public class InCommPrepaidItemOptions : PrepaidItemProcessorOptions
	{
		private string _accessId;
		private string _privateAccessKey;
		private string _retailerName;
		private string _storeId;

		[DataMember]
		public string AccessId
		{
			get { return _accessId; }
			set { SetProperty(ref _accessId, value); }
		}

		[DataMember]
		public string PrivateAccessKey
		{
			get { return _privateAccessKey; }
			set { SetProperty(ref _privateAccessKey, value); }
		}

		[DataMember]
		public string RetailerName
		{
			get { return _retailerName; }
			set { SetProperty(ref _retailerName, value); }
		}

		[DataMember]
		public string StoreId
		{
			get { return _storeId; }
			set { SetProperty(ref _storeId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// All four values are strings read by the same call, so only their position
			// distinguishes them; Read and Write must both keep the order access id, key, retailer
			// name, store id.
			_accessId = reader.ReadStringNull();
			_privateAccessKey = reader.ReadStringNull();
			_retailerName = reader.ReadStringNull();
			_storeId = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_accessId);
			writer.WriteStringNull(_privateAccessKey);
			writer.WriteStringNull(_retailerName);
			writer.WriteStringNull(_storeId);
		}
	}
}
