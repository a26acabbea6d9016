/*
 * Describes one split choice with a type, a button label and an enabled flag, all as plain
 * strings.
 */
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class SplitOptionModel
	{
		/// <summary>
		/// Required only, with no length cap; ButtonText and IsEnabled carry no limits at all.
		/// </summary>
		[XmlElement(ElementName = "SplitType")]
		[System.ComponentModel.DataAnnotations.Required(ErrorMessage = "SplitType is required")]
		public string SplitType { get; set; }

		[XmlElement(ElementName = "ButtonText")]
		public string ButtonText { get; set; }

		[XmlElement(ElementName = "IsEnabled")]
		public string IsEnabled { get; set; }

		public SplitOptionModel()
		{
		}
	}
}
