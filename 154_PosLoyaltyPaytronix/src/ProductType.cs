namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Kinds of product a Paytronix wallet reward applies to (the wallet's productType).
    /// </summary>
    public enum ProductType
    {
        MenuItem = 1,
        MajorGroup = 2,
        MinorGroup = 3,
        WholeCheck = 4
    }
}
