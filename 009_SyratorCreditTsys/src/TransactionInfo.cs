/*
 * Maps the Transaction_Info XML element to and from typed fields for a credit request. FromXml
 * reads each child element, turning service, sub-service and type text into enums and integer cent
 * amounts into decimals, then validates. ToXml validates first and writes only the elements that
 * are set. The private Get* overload pairs translate enum values to wire strings and back,
 * throwing NotSupportedException for anything outside their fixed set, so unknown codes fail in
 * both directions.
 */
using System;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
	internal class TransactionInfo
	{
		internal decimal? Amount { get; set; }

		private const string AmountXmlName = "Amount";

		private const string DateTimeFormat = "MM/dd/yyyy HH:mm:ss";

		internal string HostReferenceNumber { get; set; }

		private const string HostReferenceNumberXmlName = "Host_Ref_Number";

		internal const string XmlName = "Transaction_Info";

		internal ServiceCode ServiceCode { get; set; }

		private const string ServiceCodeXmlName = "Service_Code";

		internal SubServiceCode SubServiceCode { get; set; }

		private const string SubServiceCodeXmlName = "SubServiceCode";

		internal decimal? Tip { get; set; }

		private const string TipXmlName = "Tip";

		internal string TransactionId { get; set; }

		private const string TransactionIdXmlName = "Transaction_ID";

		internal TransactionType Type { get; set; }

		private const string TypeXmlName = "Type";

		internal void FromXml(XElement element)
		{
			// The element must be named exactly Transaction_Info; any other name throws
			// ArgumentException with no message.
			if (element.Name != XmlName)
			{
				throw new ArgumentException();
			}
			// Service and sub-service are required: a missing child casts to null, which the
			// string overloads reject with NotSupportedException.
			ServiceCode = GetServiceCode((string)element.Element(ServiceCodeXmlName));
			SubServiceCode = GetSubServiceCode((string)element.Element(SubServiceCodeXmlName));
			XElement xelement = element.Element(TypeXmlName);
			if (xelement != null)
			{
				// Type is optional; when absent it keeps its current value, None for a new
				// instance.
				Type = GetType((string)xelement);
			}
			xelement = element.Element(AmountXmlName);
			if (xelement != null)
			{
				// Amounts arrive as whole cents, e.g. <Amount>1250</Amount> becomes 12.50; a
				// non-integer value makes the int cast throw.
				Amount = new decimal?(TsysHelper.GetAmount((int)xelement));
			}
			xelement = element.Element(TransactionIdXmlName);
			if (xelement != null)
			{
				TransactionId = xelement.Value;
			}
			xelement = element.Element(HostReferenceNumberXmlName);
			if (xelement != null)
			{
				HostReferenceNumber = (string)xelement;
			}
			xelement = element.Element(TipXmlName);
			if (xelement != null)
			{
				// An empty Tip element is skipped because the int cast of an empty value would
				// throw; Tip then stays null.
				if (xelement.Value != string.Empty)
				{
					Tip = new decimal?(TsysHelper.GetAmount((int)xelement));
				}
			}
			// Validation runs only after every field is read, so the cross-field rules see the
			// complete transaction.
			Validate();
		}

		private static string GetServiceCode(ServiceCode serviceCode)
		{
			if (serviceCode != ServiceCode.Credit)
			{
				throw new NotSupportedException();
			}
			return "CREDIT";
		}

		private static ServiceCode GetServiceCode(string serviceCode)
		{
			if (serviceCode != "CREDIT")
			{
				throw new NotSupportedException();
			}
			return ServiceCode.Credit;
		}

		private static string GetSubServiceCode(SubServiceCode subServiceCode)
		{
			switch (subServiceCode)
			{
				case SubServiceCode.Auth:
					return "AUTH";
				case SubServiceCode.Reversal:
					return "REVERSAL";
				case SubServiceCode.Modify:
					return "MODIFY";
				case SubServiceCode.Cancel:
					return "CANCEL";
				default:
					throw new NotSupportedException();
			}
		}

		private static SubServiceCode GetSubServiceCode(string subServiceCode)
		{
			if (subServiceCode != null)
			{
				if (subServiceCode == "AUTH")
				{
					return SubServiceCode.Auth;
				}
				if (subServiceCode == "REVERSAL")
				{
					return SubServiceCode.Reversal;
				}
				if (subServiceCode == "MODIFY")
				{
					return SubServiceCode.Modify;
				}
				if (subServiceCode == "CANCEL")
				{
					return SubServiceCode.Cancel;
				}
			}
			throw new NotSupportedException();
		}

		private static string GetType(TransactionType type)
		{
			switch (type)
			{
				case TransactionType.Forced:
					return "FORCED";
				case TransactionType.Settle:
					return "SETTLE";
				case TransactionType.Return:
					return "RETURN";
				default:
					throw new NotSupportedException();
			}
		}

		private static TransactionType GetType(string type)
		{
			if (type != null)
			{
				if (type == "FORCED")
				{
					return TransactionType.Forced;
				}
				if (type == "SETTLE")
				{
					return TransactionType.Settle;
				}
				if (type == "RETURN")
				{
					return TransactionType.Return;
				}
			}
			throw new NotSupportedException();
		}

		/// <summary>
		/// Cancel, and Reversal without a Type, refer to an existing transaction, so they need a
		/// TransactionId other than "0" and no amount. Every other combination, e.g. Auth or
		/// Modify, must carry an Amount that passes the IsNullOrZero check, otherwise "Amount is
		/// required" is thrown.
		/// </summary>
		private void Validate()
		{
			if (this.ServiceCode == ServiceCode.None)
			{
				throw new ArgumentException("ServiceCode is required");
			}
			if (this.SubServiceCode == SubServiceCode.None)
			{
				throw new ArgumentException("SubServiceCode is required");
			}
			if (this.SubServiceCode == SubServiceCode.Cancel || (this.SubServiceCode == SubServiceCode.Reversal && this.Type == TransactionType.None))
			{
				if (this.TransactionId == "0")
				{
					throw new ArgumentException("TransactionId is required");
				}
			}
			else
			{
				if (this.Amount.IsNullOrZero<decimal>())
				{
					throw new ArgumentException("Amount is required");
				}
			}
			// A null or empty host reference skips the check; a non-empty one longer than 50
			// characters is rejected.
			if (!string.IsNullOrEmpty(this.HostReferenceNumber))
			{
				if (this.HostReferenceNumber.Length > 50)
				{
					throw new ArgumentException("HostReferenceNumber can't be more than 50 characters");
				}
			}
		}

		/// <summary>
		/// Validate runs first so an invalid object is never serialized; children are written in
		/// the order service, sub-service, type, amount, id, host reference, tip.
		/// </summary>
		internal XElement ToXml()
		{
			this.Validate();
			XElement xelement = new XElement(XmlName);
			xelement.Add(new XElement(ServiceCodeXmlName, GetServiceCode(this.ServiceCode)));
			xelement.Add(new XElement(SubServiceCodeXmlName, GetSubServiceCode(this.SubServiceCode)));
			if (this.Type != TransactionType.None)
			{
				xelement.Add(new XElement(TypeXmlName, GetType(this.Type)));
			}
			if (this.Amount.HasValue)
			{
				// Decimal amounts are sent as cents, e.g. 12.50 is written as 1250.
				xelement.Add(new XElement(AmountXmlName, TsysHelper.GetAmount(this.Amount.Value)));
			}
			// The element is left out only when TransactionId is exactly "0", the same value
			// Validate treats as missing.
			if (this.TransactionId != "0")
			{
				xelement.Add(new XElement(TransactionIdXmlName, this.TransactionId));
			}
			if (!string.IsNullOrEmpty(this.HostReferenceNumber))
			{
				xelement.Add(new XElement(HostReferenceNumberXmlName, this.HostReferenceNumber));
			}
			if (this.Tip.HasValue)
			{
				xelement.Add(new XElement(TipXmlName, TsysHelper.GetAmount(this.Tip.Value)));
			}
			return xelement;
		}
	}
}
