/*
 * Reads the address and CVV verification codes from a Transaction_Response_Info element. Each code
 * stays null when its child element is absent, and a wrongly named element throws
 * ArgumentException.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
	internal class TransactionResponseInfo
	{
		internal string AddressVerificationCode
		{
			get
			{
				return this._addressVerificationCode;
			}
		}

		internal string CvvVerificationCode
		{
			get
			{
				return this._cvvVerificationCode;
			}
		}

		internal void FromXml(XElement element)
		{
			if (element.Name != XmlName)
			{
				throw new ArgumentException();
			}
			// Codes are kept as the raw strings the host sent, without mapping to result enums.
			XElement xelement = element.Element("Addr_Vrfy_Code");
			if (xelement != null)
			{
				this._addressVerificationCode = (string)xelement;
			}
			xelement = element.Element("Cvv2_Vrfy_Code");
			if (xelement != null)
			{
				this._cvvVerificationCode = (string)xelement;
			}
		}

		private string _addressVerificationCode;

		private string _cvvVerificationCode;

		internal const string XmlName = "Transaction_Response_Info";
	}
}
