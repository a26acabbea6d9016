namespace Pos.Windows
{
    using System;

    /// <summary>
    /// A location of the group as the screens list it: its id and name.
    /// </summary>
    public class LocationLookup
    {
        public Guid LocationId { get; set; }

        public string Name { get; set; }
    }
}
