/*
 * Holds a single message for the line display. It is written as a nullable string in binary and as
 * a Message element in XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class LineDisplayOptions : ISerialize, IXmlSerialize
    {
        [SerializeNull]
        public string Message { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Message = reader.ReadStringNull();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteStringNull(Message);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The current Message is handed to the reader as its second argument.
            Message = reader.ReadString("Message", Message);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteString("Message", Message);
        }
    }
}
