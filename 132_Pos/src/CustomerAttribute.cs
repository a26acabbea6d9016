/*
 * Describes a per-customer field definition and serializes it on top of SettingsObjectBase, in
 * both binary and XML form. Each Read and Write calls the base first, so the base's fields always
 * come before this class's in the stream and the two sides stay aligned.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A field recorded for each customer, with its prompt, type and allowed values.
    /// </summary>
    [Serializable]
    public class CustomerAttribute : SettingsObjectBase
    {
        public string Prompt { get; set; }

        public CustomerAttributeType Type { get; set; }

        public string ValidationExpression { get; set; }

        public List<string> Values { get; set; }

        public CustomerAttribute()
        {
            // Gives Values a non-null empty list so Write can take Values.Count without a null
            // check.
            Values = new List<string>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Prompt = reader.ReadStringNull();
            // The cast accepts any Int32, so a stored number with no named CustomerAttributeType
            // member still loads.
            Type = (CustomerAttributeType)reader.ReadInt32();
            ValidationExpression = reader.ReadStringNull();
            // Rebuilds Values from a leading count and that many strings, matching Write. A count
            // of zero or less leaves the list empty.
            Values = new List<string>(); for (int i = 0, count = reader.ReadInt32(); i < count; i++) Values.Add(reader.ReadStringNull());
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(Prompt);
            writer.WriteInt32((int)Type);
            writer.WriteStringNull(ValidationExpression);
            writer.WriteInt32(Values.Count); foreach (string item in Values) writer.WriteStringNull(item);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            Prompt = reader.ReadString("Prompt", Prompt);
            Type = reader.ReadEnum("Type", Type);
            ValidationExpression = reader.ReadString("ValidationExpression", ValidationExpression);
            Values = reader.ReadStringList("Values", "Value", Values);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("Prompt", Prompt);
            writer.WriteEnum("Type", Type);
            writer.WriteString("ValidationExpression", ValidationExpression);
            writer.WriteStringList("Values", "Value", Values);
        }
    }
}
