/*
 * Holds the Paytronix credentials, merchant id, store code and service URL. Paytronix reads
 * MerchantId and StoreCode into every request header and casts incoming ConnectionProperties to
 * this type, so other subtypes fail at that cast.
 */
using Syrator.Credit;

namespace Syrator.Gift.Paytronix
{
	public class PaytronixConnectionProperties : ConnectionProperties, IPaytronixConnectionProperties
	{
		//
		// Properties
		//

		#region IPaytronixConnectionProperties members
		public int MerchantId { get; set; }
		public string Password { get; set; }
		public string StoreCode { get; set; }
		public string Url { get; set; }
		public string Username { get; set; }
        #endregion
		/// <summary>
		/// Constructor
		/// </summary>
		public PaytronixConnectionProperties(string username, string password, int merchantId, string storeCode, string url)
		{
			MerchantId = merchantId;
			Password = password;
			StoreCode = storeCode;
			Url = url;
			Username = username;
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public PaytronixConnectionProperties()
		{
		}
	}
}
