/*
 * Groups the global settings sections into one object and serializes it in both binary and XML
 * form. The constructor creates every section, so a fresh instance has none null. The binary form
 * writes the eight sections in a fixed order followed by Version, and Read must consume them in
 * that same order. The XML form reads and writes each section by element name and leaves Version
 * out entirely.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
    [Serializable]
    public class GlobalSettings : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Version travels only in the binary form; the XML Read and Write never touch it, so after
        /// an XML load it keeps whatever value it already had, which is 0 on a fresh instance.
        /// </summary>
        [XmlSerializeIgnore]
        public int Version { get; set; }
        public EnvironmentSettings Environment { get; set; }
        public ExternalServiceSettings ExternalServices { get; set; }
        public GoogleApiSettings GoogleApi { get; set; }
        public InternalWebServiceSettings InternalWebServices { get; set; }
        public MessagingSettings Messaging { get; set; }
        public MicrosoftApiSettings MicrosoftApi { get; set; }
        public PaymentSettings Payments { get; set; }
        public PrepaidItemProcessorSettings PrepaidItemProcessors { get; set; }        

        /// <summary>
        /// Every section is created here, so code that reads a fresh instance before any load finds
        /// no null section.
        /// </summary>
        public GlobalSettings()
        {
            Environment = new EnvironmentSettings();
            ExternalServices = new ExternalServiceSettings();
            InternalWebServices = new InternalWebServiceSettings();
            GoogleApi = new GoogleApiSettings();
            Messaging = new MessagingSettings();
            MicrosoftApi = new MicrosoftApiSettings();
            Payments = new PaymentSettings();
            PrepaidItemProcessors = new PrepaidItemProcessorSettings();
        }

        #region ISerialize Members

        /// <summary>
        /// Binary reads are positional: each ReadObject must come in exactly the order Write used,
        /// with Version last. Adding a section anywhere other than the matching spot on both sides
        /// shifts every later value, and data written by the other layout no longer lines up.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Environment = reader.ReadObject<EnvironmentSettings>();
            ExternalServices = reader.ReadObject<ExternalServiceSettings>();
            GoogleApi = reader.ReadObject<GoogleApiSettings>();
            InternalWebServices = reader.ReadObject<InternalWebServiceSettings>();
            Messaging = reader.ReadObject<MessagingSettings>();
            MicrosoftApi = reader.ReadObject<MicrosoftApiSettings>();
            Payments = reader.ReadObject<PaymentSettings>();
            PrepaidItemProcessors = reader.ReadObject<PrepaidItemProcessorSettings>();
            Version = reader.ReadInt32();
        }
        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Environment);
            writer.WriteObject(ExternalServices);
            writer.WriteObject(GoogleApi);
            writer.WriteObject(InternalWebServices);
            writer.WriteObject(Messaging);
            writer.WriteObject(MicrosoftApi);
            writer.WriteObject(Payments);
            writer.WriteObject(PrepaidItemProcessors);
            writer.WriteInt32(Version);
        }

        #endregion

        #region IXmlSerialize Members
        
        /// <summary>
        /// Each call hands ReadObject the section's current instance, the one created by the
        /// constructor, along with its element name, and the returned object replaces the property.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            Environment = reader.ReadObject("Environment", Environment);
            ExternalServices = reader.ReadObject("ExternalServices", ExternalServices);
            GoogleApi = reader.ReadObject("GoogleApi", GoogleApi);
            InternalWebServices = reader.ReadObject("InternalWebServices", InternalWebServices);
            Messaging = reader.ReadObject("Messaging", Messaging);
            MicrosoftApi = reader.ReadObject("MicrosoftApi", MicrosoftApi);
            Payments = reader.ReadObject("Payments", Payments);
            PrepaidItemProcessors = reader.ReadObject("PrepaidItemProcessors", PrepaidItemProcessors);
        }

        /// <summary>
        /// The element names here must stay the same as those in the XML Read above, because those
        /// names pair each written section with the property it is read back into.
        /// </summary>
        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObject("Environment", Environment);
            writer.WriteObject("ExternalServices", ExternalServices);
            writer.WriteObject("GoogleApi", GoogleApi);
            writer.WriteObject("InternalWebServices", InternalWebServices);
            writer.WriteObject("Messaging", Messaging);
            writer.WriteObject("MicrosoftApi", MicrosoftApi);
            writer.WriteObject("Payments", Payments);
            writer.WriteObject("PrepaidItemProcessors", PrepaidItemProcessors);
        }

        #endregion
    }
}
