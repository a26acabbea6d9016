/*
 * Maps one POS order to a check entry for the response. Server and table text are cut to ten
 * characters, and the total becomes a two-decimal invariant string. Each order item becomes a
 * ProductModel, and ProductCount stores how many there are.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model
{
	public class CheckModel
	{
		/// <summary>
		/// Limit shared by the server number and table number truncation.
		/// </summary>
		private const int MAX_SERVER_NAME_LENGTH = 10;

		[XmlElement(ElementName = "ServerNumber")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "ServerNumber must be no longer than 10 characters.")]
		public string ServerNumber { get; set; }

		[XmlElement(ElementName = "TableNumber")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "TableNumber must be no longer than 10 characters.")]
		public string TableNumber { get; set; }

		[XmlElement(ElementName = "CheckAmount")]
		[System.ComponentModel.DataAnnotations.StringLength(13, ErrorMessage = "CheckAmount must be no longer than 13 characters.")]
		public string CheckAmount { get; set; }

		[XmlElement(ElementName = "CheckNumber")]
		[System.ComponentModel.DataAnnotations.StringLength(10, ErrorMessage = "CheckNumber must be no longer than 10 characters.")]
		public string CheckNumber { get; set; }

		[XmlElement(ElementName = "ProductCount")]
		[System.ComponentModel.DataAnnotations.Range(0, 99999, ErrorMessage = "ProductCount must be no longer than 5 characters.")]
		public int ProductCount { get; set; }

		/// <summary>
		/// With XmlElement on a list, each product is written as its own Products element with no
		/// wrapper, unlike Checks in CheckDetailModel.
		/// </summary>
		[XmlElement(ElementName = "Products")]
		public List<ProductModel> Products { get; set; }

		/// <summary>
		/// The parameterless form XmlSerializer needs; it leaves Products null.
		/// </summary>
		public CheckModel()
		{
		}

		public CheckModel(PosStateOrder order, string tableNumber)
		{
			ServerNumber = TruncateString(order.OwnerDisplayName);
			// tableNumber must not be null, since Length is read directly. "Patio-Table-12" (14
			// characters) becomes "Patio-Tabl", while text of ten characters or fewer is kept
			// whole.
			TableNumber = (tableNumber.Length > MAX_SERVER_NAME_LENGTH) ? tableNumber.Substring(0, MAX_SERVER_NAME_LENGTH) : tableNumber;
			CheckNumber = order.LongOrderId.ToString();
			// "0.00" always gives two decimals, so 12.5 becomes "12.50", with a dot in any culture.
			CheckAmount = order.Total.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
			// Must run before ProductCount is set, because it creates the Products list that the
			// count reads.
			SetProducts(order);
			ProductCount = Products.Count;
		}

		/// <summary>
		/// Replaces any existing list, so the products mirror order.OrderItems one to one.
		/// </summary>
		void SetProducts(PosStateOrder order)
		{
			Products = new List<ProductModel>();

			foreach (var orderItem in order.OrderItems)
			{
				Products.Add(new ProductModel(orderItem));
			}
		}

		/// <summary>
		/// Null and empty strings come back unchanged. Otherwise the first ten characters are kept,
		/// so "ABCDEFGHIJKL" becomes "ABCDEFGHIJ" and shorter text passes through whole.
		/// </summary>
		string TruncateString(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				return str;
			}

			return str.Substring(0, Math.Min(str.Length, MAX_SERVER_NAME_LENGTH));
		}
	}
}
