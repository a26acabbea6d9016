namespace Pos.Common.Data.Models
{
    /// <summary>
    /// One in-store settings value (the location's integration settings JSON, for one), kept in
    /// the InStoreSettings table under its type's name.
    /// </summary>
    public class InStoreSettings<T>
    {
        public T Value { get; set; }
    }
}
