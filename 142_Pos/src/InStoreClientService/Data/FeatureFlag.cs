/*
 * A named boolean flag whose Read and Write handle the name, then the value. BeginSessionResult
 * writes flags as its own key and value pairs and does not go through these methods.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Data
{
    public class FeatureFlag : ISerialize
    {
        public string Name { get; set; }
        public bool Value { get; set; }

        public FeatureFlag()
        {
        }

        public FeatureFlag(string name, bool value)
        {
            Name = name;
            Value = value;
        }

        public void Read(IReader reader)
        {
            Name = reader.ReadString();
            Value = reader.ReadBoolean();
        }

        public void Write(IWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteBoolean(Value);
        }
    }
}
