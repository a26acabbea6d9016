/*
 * Describes one selectable search option: an ID and a button text. These are followed by the same
 * prompt fields, element names and limits as PromptModel.
 */
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class SearchOptionsOptionModel
	{
		/// <summary>
		/// Required and limited to one character, so a valid ID is a single non-blank character.
		/// </summary>
		[XmlElement(ElementName = "OptionID")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "OptionID is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "OptionID length must be no longer than 1")]
		public string OptionId { get; set; }

		/// <summary>
		/// Up to ten characters, the same cap as the other button texts.
		/// </summary>
		[XmlElement(ElementName = "SearchButtonText")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "SearchButtonText length must be no longer than 10")]
		public string SearchButtonText { get; set; }

		[XmlElement(ElementName = "HeaderText")]
		[System.ComponentModel.DataAnnotations.StringLength(40, ErrorMessage = "HeaderText length must be no longer than 40")]
		public string HeaderText { get; set; }

		[XmlElement(ElementName = "MessageLine1")]
		[System.ComponentModel.DataAnnotations.StringLength(35, ErrorMessage = "MessageLine1 length must be no longer than 35")]
		public string MessageLine1 { get; set; }

		/// <summary>
		/// When null, this is written as an element with xsi:nil="true" instead of being left out.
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
		/// Property and element names differ here. The text is one or two characters, so values up
		/// to 99.
		/// </summary>
		[XmlElement(ElementName = "MinInputLimit")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "MinInputLimit is required")]
		[System.ComponentModel.DataAnnotations.StringLength(2, ErrorMessage = "MinInputLimit length must be no longer than 2")]
		public string MinimumInputLength { get; set; }

		[XmlElement(ElementName = "MaxInputLimit")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "MaxInputLimit is required")]
		[System.ComponentModel.DataAnnotations.StringLength(2, ErrorMessage = "MaxInputLimit length must be no longer than 2")]
		public string MaximumInputLength { get; set; }

		[XmlElement(ElementName = "Format")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "Format is required")]
		[System.ComponentModel.DataAnnotations.StringLength(1, ErrorMessage = "Format length must be no longer than 1")]
		public string Format { get; set; }

		/// <summary>
		/// Required text of one to five characters, like SearchScreenTimeOut.
		/// </summary>
		[XmlElement(ElementName = "ScreenTimeOut")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "ScreenTimeOut is required")]
		[System.ComponentModel.DataAnnotations.StringLength(5, ErrorMessage = "ScreenTimeOut length must be no longer than 5")]
		public string ScreenTimeOut { get; set; }

		public SearchOptionsOptionModel()
		{
		}
	}
}
