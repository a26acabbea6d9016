/*
 * Holds one cash drawer's cash amount, id and optional till number.
 */
using System.Text.Json.Serialization;

namespace Par.DalneTo.Models.Version1;
public class CashDrawer
{
    public decimal CashInDrawer { get; set; }
    public int Id { get; set; }
    public int? TillNumber { get; set; }
}
