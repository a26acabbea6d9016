/*
 * A version-1 party record. It holds its lane, size, quoted and estimated minutes, contact details
 * and the times at each step. CreatedTime is the only time that must be present; every other time
 * is nullable and stays null until that step happens.
 */
namespace Par.DalneTo.Models.Version1;

public class Party
{
    public DateTimeOffset? ArrivalTime { get; set; }
    public string? ContactData { get; set; }
    public DateTimeOffset? ContactedTime { get; set; }
    /// <summary>
    /// One of the <see cref="PartyContactMethod" /> values.
    /// </summary>
    public string? ContactMethod { get; set; }
    public GeoCoordinate? Coordinate { get; set; }
    public DateTimeOffset CreatedTime { get; set; }
    public DateTimeOffset? DepartureTime { get; set; }
    public int? FromEmployeeId { get; set; }
    public long Id { get; set; }
    public int LaneId { get; set; }
    public int LaneNumber { get; set; }
    /// <summary>
    /// These minute counts are shorts, so each is limited to 32767.
    /// </summary>
    public short MinutesEstimated { get; set; }
    public short MinutesQuoted { get; set; }
    public string? Name { get; set; }
    public string? Notes { get; set; }
    public short OriginalMinutesQuoted { get; set; }
    public int OwnerEmployeeId { get; set; }
    public DateTimeOffset? SeatedTime { get; set; }
    /// <summary>
    /// A decimal, so a fractional party size can be represented.
    /// </summary>
    public decimal Size { get; set; }
    /// <summary>
    /// Null when no table is set.
    /// </summary>
    public int? TableId { get; set; }
    public int? ToEmployeeId { get; set; }
}
