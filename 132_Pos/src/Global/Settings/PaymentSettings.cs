/*
 * Holds the ExternalProcessor and Processor settings sections and serializes them in binary and
 * XML form. The constructor creates both sections, so neither starts null. The binary form is
 * positional, with ExternalProcessor first and then Processor, while the XML form pairs each
 * section with its element name.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
    [Serializable]
    public class PaymentSettings : ISerialize, IXmlSerialize
    {
        #region Properties

        public ExternalProcessorSettings ExternalProcessor { get; set; }
        public ProcessorSettings Processor { get; set; }

        #endregion

        #region Construction

        public PaymentSettings()
        {
            ExternalProcessor = new ExternalProcessorSettings();
            Processor = new ProcessorSettings();
        }

        #endregion

        #region ISerialize Members

        /// <summary>
        /// Must read in the same order that Write writes: ExternalProcessor first, then Processor,
        /// or each value lands in the wrong section.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            ExternalProcessor = reader.ReadObject<ExternalProcessorSettings>();
            Processor = reader.ReadObject<ProcessorSettings>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(ExternalProcessor);
            writer.WriteObject(Processor);
        }

        #endregion

        #region IXmlSerialize Members

        /// <summary>
        /// Element names here must match those used in the XML Write below.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            ExternalProcessor = reader.ReadObject("ExternalProcessor", ExternalProcessor);
            Processor = reader.ReadObject("Processor", Processor);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("ExternalProcessor", ExternalProcessor);
            writer.WriteObject("Processor", Processor);
        }

        #endregion
    }
}
