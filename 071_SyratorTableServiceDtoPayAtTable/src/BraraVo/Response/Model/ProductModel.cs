/*
 * Turns one order item into a product line with its description and a formatted price.
 */
using System.Xml.Serialization;
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	[XmlRoot(ElementName = "Product")]
	public class ProductModel
	{
		[XmlElement(ElementName = "ProductDisplayName")]
		[System.ComponentModel.DataAnnotations.StringLength(50, ErrorMessage = "ProductDisplayName must be no longer than 50 characters.")]
		public string ProductDisplayName { get; set; }

		[XmlElement(ElementName = "ProductPrice")]
		[System.ComponentModel.DataAnnotations.StringLength(13, ErrorMessage = "ProductPrice must be no longer than 13 characters.")]
		public string ProductPrice { get; set; }

		public ProductModel()
		{
		}

		/// <summary>
		/// The description is copied as is, so the 50-character limit applies only when validation
		/// runs.
		/// </summary>
		public ProductModel(PosStateOrderItem orderItem)
		{
			ProductDisplayName = orderItem.Description;
			// "0.00" with the invariant culture gives two decimals and a dot, so 3.456 becomes
			// "3.46" and 7 becomes "7.00".
			ProductPrice = orderItem.PriceWithModifiers.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
