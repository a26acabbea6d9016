/*
 * Builds the check details response. The parameterless constructor serves XmlSerializer. The other
 * constructor turns a GetCheckDetailResult into either a list of CheckModel entries with a fixed
 * success code, or an empty list with a fixed failure code and the result's error text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	[XmlRoot(ElementName = "CheckDetails")]
	public class CheckDetailModel
	{
		[XmlElement(ElementName = "CheckCount")]
		[System.ComponentModel.DataAnnotations.Range(0, 999, ErrorMessage = "CheckCount must be no longer than 3 characters.")]
		public int CheckCount { get; set; }

		[XmlElement(ElementName = "ResponseCode")]
		[System.ComponentModel.DataAnnotations.StringLength(5, ErrorMessage = "ResponseCode must be no longer than 5 characters.")]
		public string ResponseCode { get; set; }

		[XmlElement(ElementName = "ResponseText")]
		[System.ComponentModel.DataAnnotations.StringLength(75, ErrorMessage = "ResponseText must be no longer than 75 characters.")]
		public string ResponseText { get; set; }

		/// <summary>
		/// Written as a Checks wrapper element holding one Check element per item.
		/// </summary>
		[XmlArray(ElementName = "Checks")]
		[XmlArrayItem(ElementName = "Check")]
		public List<CheckModel> Checks { get; set; }

		public CheckDetailModel()
		{
			// Both constructors create the list, so it is empty rather than null when nothing
			// matches.
			Checks = new List<CheckModel>();
		}

		public CheckDetailModel(GetCheckDetailResult result)
		{
			Checks = new List<CheckModel>();

			// Only a Success result fills the list; on any other result CheckCount stays 0 and
			// Checks stays empty.
			if (result.ResultCode == PaymentDeviceListenerResultCode.Success)
			{
				// Equals the number of CheckModel entries added below, since each MatchingOrders
				// entry adds exactly one.
				CheckCount = result.MatchingOrders.Count;
				ResponseCode = "00000";
				ResponseText = Messages.PromptApprovedText;

				foreach (var order in result.MatchingOrders)
				{
					// Each entry's value is the order, and its key is passed as the table number,
					// which CheckModel needs to be non-null.
					Checks.Add(new CheckModel(order.Value, order.Key));
				}
			}
			else
			{
				ResponseCode = "30008";
				ResponseText = result.ErrorMessage;
			}
		}
	}
}
