/*
 * Holds the comp card provider's account settings: the merchant id, the store code, the service
 * address, a username and password, an optional default activation item and a receipt flag. Write
 * emits the base provider options and then these fields in declaration order, and Read restores
 * them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The Paytronix comp card account.
	/// </summary>
	[DataContract]
	public class PaytronixCompCardProviderOptions : CompCardProviderOptions
	{
		/// <summary>
		/// Nullable, so "no default activation item" stays distinct from an id of 0.
		/// </summary>
		private int? _defaultActivationItemId;
		/// <summary>
		/// The merchant id is not nullable, so an unset id is written as 0.
		/// </summary>
		private int _merchantId;
		private string _password;
		private bool _printMemberSummaryOnReceipt;
		private string _storeCode;
		private string _url;
		private string _username;

		[DataMember]
		public int? DefaultActivationItemId
		{
			get { return _defaultActivationItemId; }
			set { SetProperty(ref _defaultActivationItemId, value); }
		}

		[DataMember]
		public int MerchantId
		{
			get { return _merchantId; }
			set { SetProperty(ref _merchantId, value); }
		}

		[DataMember]
		public string Password
		{
			get { return _password; }
			set { SetProperty(ref _password, value); }
		}

		[DataMember]
		public bool PrintMemberSummaryOnReceipt
		{
			get { return _printMemberSummaryOnReceipt; }
			set { SetProperty(ref _printMemberSummaryOnReceipt, value); }
		}

		[DataMember]
		public string StoreCode
		{
			get { return _storeCode; }
			set { SetProperty(ref _storeCode, value); }
		}

		[DataMember]
		public string Url
		{
			get { return _url; }
			set { SetProperty(ref _url, value); }
		}

		[DataMember]
		public string Username
		{
			get { return _username; }
			set { SetProperty(ref _username, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_defaultActivationItemId = reader.ReadInt32Null();
			_merchantId = reader.ReadInt32();
			// Each string field uses the nullable string pair, so a null value round-trips as
			// null.
			_password = reader.ReadStringNull();
			// The flag sits between the password and the store code in the stream, so the string
			// fields are not contiguous.
			_printMemberSummaryOnReceipt = reader.ReadBoolean();
			_storeCode = reader.ReadStringNull();
			_url = reader.ReadStringNull();
			_username = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32Null(_defaultActivationItemId);
			writer.WriteInt32(_merchantId);
			writer.WriteStringNull(_password);
			writer.WriteBoolean(_printMemberSummaryOnReceipt);
			writer.WriteStringNull(_storeCode);
			writer.WriteStringNull(_url);
			writer.WriteStringNull(_username);
		}
	}
}
