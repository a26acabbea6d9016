using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// managed_locations answers an array of {"location": {...}} wrappers.
    /// </summary>
    [DataContract]
    public class LocationContainer
    {
        [DataMember(Name = "location")]
        public LevelUpLocation Location { get; set; }
    }
}
