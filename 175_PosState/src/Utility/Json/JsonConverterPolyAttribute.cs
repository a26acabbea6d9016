using System;

namespace Pos.State.Utility.Json
{
    /// <summary>
    /// Names one concrete class that the annotated base type may be read as, and the value of the
    /// discriminator property that selects it. Repeat once per concrete class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class JsonConverterPolyAttribute : Attribute
    {
        public JsonConverterPolyAttribute(Type discriminator, byte discriminatorValue)
        {
            Discriminator = discriminator;
            DiscriminatorValue = discriminatorValue;
        }

        public Type Discriminator { get; }

        public byte DiscriminatorValue { get; }
    }
}
