using System.Runtime.Serialization;

namespace Pos.ExternalPayments.LevelUp.Structures
{
    /// <summary>
    /// A location the merchant manages, as listed by managed_locations.
    /// </summary>
    [DataContract]
    public class LevelUpLocation
    {
        [DataMember(EmitDefaultValue = false)]
        public int id;

        [DataMember(EmitDefaultValue = false)]
        public string name;
    }
}
