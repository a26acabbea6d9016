/*
 * Wraps the search option list with a count element derived from it.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class SearchOptionsOptionsModel
	{
		public SearchOptionsOptionsModel()
		{
			Options = new List<SearchOptionsOptionModel>();
		}

		[XmlElement(ElementName = "OptionsCount")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "OptionsCount is required")]
		[System.ComponentModel.DataAnnotations.StringLength(3, ErrorMessage = "OptionsCount length must be no longer than 3")]
		public string OptionsCount
		{
			// Always computed from Options, with "0" when the list is null. The empty setter keeps
			// the property serializable and drops any incoming value. A length of three allows up
			// to 999 options.
			get { return Options?.Count.ToString() ?? "0"; }
			set { }
		}

		/// <summary>
		/// Each option is written as a repeated Option element without a wrapper.
		/// </summary>
		[XmlElement(ElementName = "Option")]
		public List<SearchOptionsOptionModel> Options { get; set; }
	}
}
