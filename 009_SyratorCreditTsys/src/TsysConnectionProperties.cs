/*
 * Holds the endpoint URL, transaction key and the two device IDs that Tsys reads when building
 * each request. Newtonsoft.Json creates it through the annotated constructor, and no value can
 * change afterwards.
 */
using Newtonsoft.Json;

namespace Syrator.Credit.Tsys
{
	public class TsysConnectionProperties : ConnectionProperties
	{
		public string DeviceId
		{
			get
			{
				return this._deviceId;
			}
		}

		public string ECommerceDeviceId
		{
			get
			{
				return this._eCommerceDeviceId;
			}
		}

		public string TransactionKey
		{
			get
			{
				return this._transactionKey;
			}
		}

		public string Url
		{
			get
			{
				return this._url;
			}
		}

		[JsonConstructor]
		public TsysConnectionProperties(string url, string transactionkey, string deviceId, string eCommerceDeviceId)
		{
			this._url = url;
			this._transactionKey = transactionkey;
			this._deviceId = deviceId;
			this._eCommerceDeviceId = eCommerceDeviceId;
		}

		private readonly string _deviceId;

		private readonly string _eCommerceDeviceId;

		private readonly string _transactionKey;

		private readonly string _url;
	}
}
