/*
 * Carries a list of prompts and a count element derived from that list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class LoginInfoModel
	{
		public LoginInfoModel()
		{
			Prompts = new List<PromptModel>();
		}

		[XmlElement(ElementName = "PromptCount")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "PromptCount is required")]
		[System.ComponentModel.DataAnnotations.StringLength(2, ErrorMessage = "PromptCount length must be no longer than 2")]
		public string PromptCount
		{
			// The count is always computed from Prompts, with "0" if the list is null. The empty
			// setter lets XmlSerializer treat the property as writable so it is emitted, and any
			// value read back is dropped. The two-character limit means up to 99 prompts validate.
			get { return Prompts?.Count.ToString() ?? "0"; }
			set { }
		}

		/// <summary>
		/// Each prompt is written as its own Prompt element directly under the parent, without a
		/// wrapper.
		/// </summary>
		[XmlElement(ElementName = "Prompt")]
		public List<PromptModel> Prompts { get; set; }
	}
}
