/*
 * Abstract base settings that bundle an order-id flag, processor settings, tokenization options, a
 * recursive-selection flag and a version number, with binary and XML persistence. The constructor
 * creates both child objects, so a new instance can be written straight away. Binary Read and
 * Write are virtual and handle the fields in one fixed order, with Version last. The XML members
 * leave Version out entirely.
 */
using System;
using Syrator.Foundation;

namespace Pos.Groups
{
    [Serializable]
    public abstract class GroupClientSettings : ISerialize, IXmlSerialize
    {
        public bool EncodeOrderIds { get; set; }
        public GroupProcessorSettings ProcessorSettings { get; set; }
        public TokenizationOptions Tokenization { get; set; }

        /// <summary>
        /// Marked to be skipped by XML and not touched by the XML members, so only the binary form
        /// carries it.
        /// </summary>
        [XmlSerializeIgnore]
        public int Version { get; set; }

        public bool SelectNodesRecursive { get; set; }

        public GroupClientSettings()
        {
            EncodeOrderIds = false;
            ProcessorSettings = new GroupProcessorSettings();
            Tokenization = new TokenizationOptions();
            SelectNodesRecursive = false;
        }

        #region ISerialize Members

        public virtual void Read(IReader reader)
        {
            EncodeOrderIds = reader.ReadBoolean();
            ProcessorSettings = reader.ReadObject<GroupProcessorSettings>();
            Tokenization = reader.ReadObject<TokenizationOptions>();
            SelectNodesRecursive = reader.ReadBoolean();
            // Read last because Write emits it last; any reordering on one side must be made on
            // the other.
            Version = reader.ReadInt32();
        }

        public virtual void Write(IWriter writer)
        {
            writer.WriteBoolean(EncodeOrderIds);
            writer.WriteObject(ProcessorSettings);
            writer.WriteObject(Tokenization);
            writer.WriteBoolean(SelectNodesRecursive);
            writer.WriteInt32(Version);
        }

        #endregion

        #region IXmlSerialize Members

        public virtual void Read(IXmlReader reader)
        {
            // The fallback here is true, while the constructor sets false, so an XML document
            // without this element turns the flag on.
            EncodeOrderIds = reader.ReadBoolean("EncodeOrderIds", true);
            // The current, constructor-created object is passed as fallback, so a missing element
            // keeps a non-null ProcessorSettings.
            ProcessorSettings = reader.ReadObject<GroupProcessorSettings>("ProcessorSettings", ProcessorSettings);
            Tokenization = reader.ReadObject<TokenizationOptions>("Tokenization", Tokenization);
            SelectNodesRecursive = reader.ReadBoolean("SelectNodesRecursive", false);
        }

        public virtual void Write(IXmlWriter writer)
        {
            writer.WriteBoolean("EncodeOrderIds", EncodeOrderIds);
            writer.WriteObject("ProcessorSettings", ProcessorSettings);
            writer.WriteObject("Tokenization", Tokenization);
            writer.WriteBoolean("SelectNodesRecursive", SelectNodesRecursive);
        }

        #endregion
    }
}
