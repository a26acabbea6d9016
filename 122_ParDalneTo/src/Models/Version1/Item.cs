/*
 * Holds one item's availability flag, optional available quantity and quantity sold.
 */
using System.Text.Json.Serialization;

namespace Par.DalneTo.Models.Version1;
public class Item
{
    public int Id { get; set; }
    public bool IsUnavailable { get; set; }
    public int? QuantityAvailable { get; set; }
    public int QuantitySold { get; set; }
}
