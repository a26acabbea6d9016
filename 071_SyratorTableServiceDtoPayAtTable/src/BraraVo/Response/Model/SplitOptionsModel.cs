/*
 * Wraps split options in a list and writes their count alongside.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class SplitOptionsModel
	{
		public SplitOptionsModel()
		{
			SplitOptions = new List<SplitOptionModel>();
		}

		[XmlElement(ElementName = "SplitOptionCount")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "SplitOptionCount is required")]
		[System.ComponentModel.DataAnnotations.StringLength(3, ErrorMessage = "SplitOptionCount length must be no longer than 3")]
		public string SplitOptionCount
		{
			// Computed from SplitOptions, with "0" for a null list. The empty setter keeps the
			// property serialized and ignores incoming text. Up to 999 options fit the
			// three-character limit.
			get { return SplitOptions?.Count.ToString() ?? "0"; }
			set { }
		}

		/// <summary>
		/// Each item becomes its own SplitOption element, with no wrapper.
		/// </summary>
		[XmlElement(ElementName = "SplitOption")]
		public List<SplitOptionModel> SplitOptions { get; set; }
	}
}
