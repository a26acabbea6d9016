namespace Pos.Windows
{
    using Pos.Groups;

    /// <summary>
    /// Maps the service's group locations to the lookups the screens list.
    /// </summary>
    public static class LookupMap
    {
        public static LocationLookup Map(GroupLocation location)
        {
            return new LocationLookup { LocationId = location.Id, Name = location.Name };
        }
    }
}
