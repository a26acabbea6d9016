/*
 * Describes the search screen: a header, two message lines and a timeout. A nested Options block
 * carries the option list and its count.
 */
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class SearchOptionsModel
	{
		/// <summary>
		/// No length attribute here, so any length passes validation, unlike the 35-character
		/// message lines.
		/// </summary>
		[XmlElement(ElementName = "SearchHeaderText")]
		public string SearchHeaderText { get; set; }

		[XmlElement(ElementName = "SearchMessageLine1")]
		[System.ComponentModel.DataAnnotations.StringLength(35, ErrorMessage = "SearchMessageLine1 length must be no longer than 35")]
		public string SearchMessageLine1 { get; set; }

		[XmlElement(ElementName = "SearchMessageLine2")]
		[System.ComponentModel.DataAnnotations.StringLength(35, ErrorMessage = "SearchMessageLine2 length must be no longer than 35")]
		public string SearchMessageLine2 { get; set; }

		[XmlElement(ElementName = "SearchScreenTimeOut")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "SearchScreenTimeOut is required")]
		[System.ComponentModel.DataAnnotations.StringLength(5, ErrorMessage = "SearchScreenTimeOut length must be no longer than 5")]
		public string SearchScreenTimeOut { get; set; }

		/// <summary>
		/// The constructor leaves this null, and a null value is omitted from the XML, so callers
		/// must set it for the Options block to appear.
		/// </summary>
		[XmlElement(ElementName = "Options")]
		public SearchOptionsOptionsModel Options { get; set; }

		public SearchOptionsModel()
		{
		}
	}
}
