/*
 * Holds three one-character settings flags for the response, each written as an XML element of the
 * same name.
 */
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class ConfigurationsModel
	{
		/// <summary>
		/// Required rejects null, empty and whitespace-only text, and StringLength caps the value
		/// at one character. A valid value is therefore exactly one non-blank character; the same
		/// pair applies to all three flags.
		/// </summary>
		[XmlElement(ElementName = "KeyedEntryAVSFlag")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "KeyedEntryAVSFlag is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "KeyedEntryAVSFlag length must be no longer than 1")]
		public string KeyedEntryAVSFlag { get; set; }

		[XmlElement(ElementName = "TipEligible")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "TipEligible is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "TipEligible length must be no longer than 1")]
		public string TipEligible { get; set; }

		[XmlElement(ElementName = "SignatureFlag")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "SignatureFlag is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "SignatureFlag length must be no longer than 1")]
		public string SignatureFlag { get; set; }

		public ConfigurationsModel()
		{
		}
	}
}
