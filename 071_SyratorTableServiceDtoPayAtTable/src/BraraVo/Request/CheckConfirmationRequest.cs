/*
 * Describes the XML body of a check confirmation request. XmlSerializer reads and writes each
 * property under the element name in its XmlElement attribute, such as APPID for ApplicationId.
 * Renaming a property therefore leaves the wire format unchanged, but changing an ElementName
 * changes it. The DataAnnotations attributes set length and presence limits that apply only when
 * validation is run on the object; XmlSerializer ignores them.
 */
using System;
using System.Xml.Serialization;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request
{
	/// <summary>
	/// The root element name here and the string XmlRootName returns below name the same element,
	/// so the two must stay equal.
	/// </summary>
	[XmlRoot(ElementName = "CheckConfirmationRequest")]
	public class CheckConfirmationRequest : ICheckConfirmationRequest
	{
		[XmlElement(ElementName = "APPID")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "APPID length must be no longer than 10 characters.")]
		public string ApplicationId { get; set; }

		[XmlElement(ElementName = "CCTID")]
		[System.ComponentModel.DataAnnotations.StringLength(25, ErrorMessage = "CCTID length must be no longer than 25 characters.")]
		public string BeltetraId { get; set; }

		/// <summary>
		/// The pattern accepts 0 to 13 characters of the amount's text form, so "1234567890.12" (13
		/// characters) passes and one more digit fails.
		/// </summary>
		[XmlElement(ElementName = "CheckAmount")]
		[System.ComponentModel.DataAnnotations.RegularExpression(@"^.{0,13}$", ErrorMessage = "CheckAmount length must be no longer than 10 characters.")]
		public decimal CheckAmount { get; set; }

		[XmlElement(ElementName = "CheckNumber")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "CheckNumber is required.")]
		public long CheckNumber { get; set; }

		/// <summary>
		/// Same kind of pattern with 0 to 12 characters, checked against the clerk number written
		/// as text.
		/// </summary>
		[XmlElement(ElementName = "ClerkID")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "ClerkID is required.")]
		[System.ComponentModel.DataAnnotations.RegularExpression(@"^.{0,12}$", ErrorMessage = "ClerkID length must be no longer than 12")]
		public int ClerkId { get; set; }

		[XmlElement(ElementName = "POSID")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "POSID is required")]
		[System.ComponentModel.DataAnnotations.StringLength(20, ErrorMessage = "POSID length must be no longer than 20 characters.")]
		public string PosId { get; set; }

		/// <summary>
		/// Allows up to 5 characters of the count's text, so 99999 passes and 100000 fails.
		/// </summary>
		[XmlElement(ElementName = "ProductCount")]
		[System.ComponentModel.DataAnnotations.RegularExpression(@"^.{0,5}$", ErrorMessage = "ProductCount length must be no longer than 10 characters.")]
		public int ProductCount { get; set; }

		[XmlElement(ElementName = "ADSDKSpecVer")]
		[System.ComponentModel.DataAnnotations.StringLength(15, ErrorMessage = "ADSDKSpecVer length must be no longer than 15 characters.")]
		public string SdkVersion { get; set; }

		[XmlElement(ElementName = "ServerNumber")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "ServerNumber length must be no longer than 10 characters.")]
		public string ServerNumber { get; set; }

		[XmlElement(ElementName = "SessionId")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "SessionId is required")]
		[System.ComponentModel.DataAnnotations.StringLength(40, ErrorMessage = "SessionId length must be no longer than 40 characters.")]
		public string SessionId { get; set; }

		[XmlElement(ElementName = "TableNumber")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "TableNumber length must be no longer than 10 characters.")]
		public string TableNumber { get; set; }

		/// <summary>
		/// XmlIgnore keeps this out of the XML. It repeats the XmlRoot name, so the two must change
		/// together.
		/// </summary>
		[XmlIgnore]
		public string XmlRootName => "CheckConfirmationRequest";
	}
}
