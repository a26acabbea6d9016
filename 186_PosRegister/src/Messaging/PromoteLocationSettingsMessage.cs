using System;

namespace Pos.Register.Messaging
{
    /// <summary>
    /// Asks the location to make the given location settings its current ones.
    /// </summary>
    public class PromoteLocationSettingsMessage
    {
        public Guid LocationSettingsId { get; set; }
    }
}
