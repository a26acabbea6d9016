/*
 * Holds the text and settings of a guest-check message. Each explicit ISerialize and IXmlSerialize
 * call is routed to a protected virtual method of the same name, so a subclass can override the
 * format and call the base to keep these fields first.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// A message printed on guest checks, with its alignment and whether it is printed at all.
    /// </summary>
    [Serializable]
    public class GuestCheckMessage : ISerialize, IXmlSerialize
    {
        [XmlSerializeDefault("HorizontalAlignmentType.Center")]
        public HorizontalAlignmentType Alignment { get; set; }

        [XmlSerializeDefault("false")]
        public bool IsEnabled { get; set; }

        [SerializeNull]
        public string Message { get; set; }

        public GuestCheckMessage()
        {
            // Center matches the XmlSerializeDefault attribute on Alignment, so a new instance
            // starts at the declared default.
            Alignment = HorizontalAlignmentType.Center;
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            Alignment = (HorizontalAlignmentType)reader.ReadInt32();
            IsEnabled = reader.ReadBoolean();
            Message = reader.ReadStringNull();
        }

        protected virtual void Write(IWriter writer)
        {
            // The alignment is written as its Int32 value, so renumbering HorizontalAlignmentType
            // members would change what stored data means.
            writer.WriteInt32((int)Alignment);
            writer.WriteBoolean(IsEnabled);
            writer.WriteStringNull(Message);
        }

        protected virtual void Read(IXmlReader reader)
        {
            Alignment = reader.ReadEnum("Alignment", Alignment);
            // IsEnabled is given the literal false, the same value as its XmlSerializeDefault
            // attribute and the third argument of WriteBoolean. The other reads pass the current
            // value instead.
            IsEnabled = reader.ReadBoolean("IsEnabled", false);
            Message = reader.ReadString("Message", Message);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteEnum("Alignment", Alignment);
            writer.WriteBoolean("IsEnabled", IsEnabled, false);
            writer.WriteString("Message", Message);
        }
    }
}
