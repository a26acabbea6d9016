/*
 * Records the chosen prepaid item processor and that processor's options. In binary the processor
 * byte comes first; for anything but None, a one-byte type tag and then the options object follow.
 * The tag tells Read which concrete options class to create. In XML the options type is identified
 * by name through the maps on PrepaidItemProcessorOptions.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PrepaidItemOptions : ISerialize, IXmlSerialize
    {
        public PrepaidItemProcessor Processor { get; set; }
        public PrepaidItemProcessorOptions ProcessorOptions { get; set; }

        void ISerialize.Read (IReader reader)
        {
            // The enum is stored as one byte, so its values must fit in 0 to 255.
            this.Processor = (PrepaidItemProcessor)reader.ReadByte ();

            switch (this.Processor)
            {
                case PrepaidItemProcessor.None:
                    break;

                default:
                    // Tag 0 is the only one known and stands for InCommPrepaidItemOptions; any
                    // other byte throws InvalidDerivedTypeException.
                    switch (reader.ReadByte ())
                    {
                        case 0:
                            this.ProcessorOptions = reader.ReadObject<InCommPrepaidItemOptions> ();
                            break;
                        default:
                            throw new InvalidDerivedTypeException ();
                    }
                    break;
            }
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteByte ((byte)this.Processor);

            switch (this.Processor)
            {
                // For None nothing follows the processor byte, so any ProcessorOptions still set
                // is left out of the binary data.
                case PrepaidItemProcessor.None:
                    break;

                default:
                    // A null ProcessorOptions matches no type pattern and reaches the default
                    // branch, so a processor other than None with no options throws before
                    // anything more is written.
                    switch (this.ProcessorOptions)
                    {
                        case InCommPrepaidItemOptions _: writer.WriteByte (0); break;
                        default: throw new InvalidDerivedTypeException ();
                    }
                    writer.WriteObject (this.ProcessorOptions);
                    break;
            }
        }

        void IXmlSerialize.Read (IXmlReader reader)
        {
            this.Processor = reader.ReadEnum<PrepaidItemProcessor> ("Processor", this.Processor);
            // The name-to-type map picks the concrete class from the stored name, while Write uses
            // the reverse map.
            this.ProcessorOptions = reader.ReadObjectTyped<PrepaidItemProcessorOptions> ("ProcessorOptions", PrepaidItemProcessorOptions.XmlNameTypeMap, this.ProcessorOptions);
        }

        void IXmlSerialize.Write (IXmlWriter writer)
        {
            writer.WriteEnum<PrepaidItemProcessor> ("Processor", this.Processor);
            writer.WriteObjectTyped ("ProcessorOptions", PrepaidItemProcessorOptions.XmlTypeNameMap, this.ProcessorOptions);
        }
    }
}
