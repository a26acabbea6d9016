/*
 * Stores which external payment processor is selected together with its processor-specific
 * options, and serializes those options polymorphically. In binary form a one-byte tag written
 * before the options object tells Read which concrete class to construct. In XML the concrete type
 * is recorded by name through the two maps on ExternalProcessorOptions.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ExternalPaymentOptions : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("ExternalProcessorType.None")]
        public ExternalProcessorType Processor { get; set; }

        public ExternalProcessorOptions ProcessorOptions { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Processor = (ExternalProcessorType)reader.ReadInt32();
            // When Processor is None nothing more is read, and ProcessorOptions keeps whatever
            // value it already had.
            if(Processor != ExternalProcessorType.None)
            {
                // The tag byte selects the concrete options type and must match the values Write
                // emits: 0 for LevelUp, 1 for Fenletec. Any other tag throws.
                var type = reader.ReadByte();
                switch(type)
                {
                    case 0:
                        ProcessorOptions = reader.ReadObject<LevelUpExternalOptions>();
                        break;
                    case 1:
                        ProcessorOptions = reader.ReadObject<FenletecExternalPaymentOptions>();
                        break;
                    default:
                        throw new InvalidDerivedTypeException();
                }
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32((int)Processor);
            // Mirrors Read: options are written only when a processor is set. A null
            // ProcessorOptions or an unlisted subclass fails both type tests and throws, so a
            // processor other than None needs one of the two known option types.
            if (Processor != ExternalProcessorType.None)
            {
                if (ProcessorOptions is LevelUpExternalOptions)
                {
                    writer.WriteByte(0);
                }
                else if (ProcessorOptions is FenletecExternalPaymentOptions)
                {
                    writer.WriteByte(1);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }
                writer.WriteObject(ProcessorOptions);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Processor = reader.ReadEnum("Processor", ExternalProcessorType.None);
            // The name-to-type map picks the concrete class from the name stored in the XML; the
            // current ProcessorOptions is passed as the second argument.
            ProcessorOptions = reader.ReadObjectTyped<ExternalProcessorOptions>("ProcessorOptions", ExternalProcessorOptions.XmlNameTypeMap, ProcessorOptions);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteEnum("Processor", Processor, ExternalProcessorType.None);
            writer.WriteObjectTyped("ProcessorOptions", ExternalProcessorOptions.XmlTypeNameMap, ProcessorOptions);
        }
    }
}
