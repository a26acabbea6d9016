namespace Pos.Kitchen.Interfaces.Enums;

/// <summary>
/// Row kinds on an order card; the values are set by hand.
/// </summary>
public enum RowType
{
    Default     = 0,
    Modifier    = 1,
    Note        = 2,

    // The name the order-card grid uses for an item's own row.
    Item        = Default,
}
