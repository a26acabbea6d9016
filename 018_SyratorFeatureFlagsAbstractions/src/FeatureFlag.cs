/*
 * Immutable pair of a flag name and its boolean value, both set once by the constructor.
 */
namespace Syrator.FeatureFlags.Abstractions
{
    public class FeatureFlag
    {
        public string Name { get; }
        public bool Value { get; }

        public FeatureFlag(string name, bool value)
        {
            Name = name;
            Value = value;
        }
    }
}
