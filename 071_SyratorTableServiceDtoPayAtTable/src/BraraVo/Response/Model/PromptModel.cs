/*
 * Describes one prompt screen: a header, two message lines, up to three button labels, input
 * length limits, a format code and a screen timeout. All of these are held as strings with
 * per-element length limits.
 */
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class PromptModel
	{
		/// <summary>
		/// Required plus a length of one means a valid Type is exactly one non-blank character,
		/// since Required rejects empty and whitespace-only text.
		/// </summary>
		[XmlElement(ElementName = "Type")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Type is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "Type length must be no longer than 1")]
		public string Type { get; set; }

		[XmlElement(ElementName = "HeaderText")]
		[System.ComponentModel.DataAnnotations.StringLength(40, ErrorMessage = "HeaderText length must be no longer than 40")]
		public string HeaderText { get; set; }

		[XmlElement(ElementName = "MessageLine1")]
		[System.ComponentModel.DataAnnotations.StringLength(35, ErrorMessage = "MessageLine1 length must be no longer than 35")]
		public string MessageLine1 { get; set; }

		/// <summary>
		/// IsNullable makes a null value appear as an element marked xsi:nil="true". Other null
		/// strings here, such as MessageLine1, are left out of the XML entirely.
		/// </summary>
		[XmlElement(ElementName = "MessageLine2", IsNullable = true)]
		[System.ComponentModel.DataAnnotations.StringLength(35, ErrorMessage = "MessageLine2 length must be no longer than 35")]
		public string MessageLine2 { get; set; }

		[XmlElement(ElementName = "ButtonText1")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "ButtonText1 length must be no longer than 10")]
		public string ButtonText1 { get; set; }

		[XmlElement(ElementName = "ButtonText2")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "ButtonText2 length must be no longer than 10")]
		public string ButtonText2 { get; set; }

		/// <summary>
		/// Same nil handling as MessageLine2.
		/// </summary>
		[XmlElement(ElementName = "ButtonText3", IsNullable = true)]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "ButtonText3 length must be no longer than 10")]
		public string ButtonText3 { get; set; }

		/// <summary>
		/// The element is named MinInputLimit while the property is MinimumInputLength. The value
		/// is text of one or two characters, so numbers up to 99.
		/// </summary>
		[XmlElement(ElementName = "MinInputLimit")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "MinInputLimit is required")]
		[System.ComponentModel.DataAnnotations.StringLength(2, ErrorMessage = "MinInputLimit length must be no longer than 2")]
		public string MinimumInputLength { get; set; }

		/// <summary>
		/// Mirrors MinimumInputLength under the element name MaxInputLimit.
		/// </summary>
		[XmlElement(ElementName = "MaxInputLimit")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "MaxInputLimit is required")]
		[System.ComponentModel.DataAnnotations.StringLength(2, ErrorMessage = "MaxInputLimit length must be no longer than 2")]
		public string MaximumInputLength { get; set; }

		/// <summary>
		/// Like Type, this must be a single non-blank character.
		/// </summary>
		[XmlElement(ElementName = "Format")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Format is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "Format length must be no longer than 1")]
		public string Format { get; set; }

		/// <summary>
		/// Required text of one to five characters.
		/// </summary>
		[XmlElement(ElementName = "ScreenTimeOut")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "ScreenTimeOut is required")]
		[System.ComponentModel.DataAnnotations.StringLength(5, ErrorMessage = "ScreenTimeOut length must be no longer than 5")]
		public string ScreenTimeOut { get; set; }

		public PromptModel()
		{
		}
	}
}
