using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    /// <summary>
    /// A customer's phone number.
    /// </summary>
    [Serializable]
    public class CustomerPhoneNumber : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public int Id { get; set; }

        public string AreaCode { get; set; }

        public string Number { get; set; }

        public string Extension { get; set; }

        public PhoneNumberType Type { get; set; }

        public CustomerPhoneNumber()
        {
        }

        void ISerialize.Read(IReader reader)
        {
            Id = reader.ReadInt32();
            AreaCode = reader.ReadStringNull();
            Number = reader.ReadStringNull();
            Extension = reader.ReadStringNull();
            Type = (PhoneNumberType)reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Id);
            writer.WriteStringNull(AreaCode);
            writer.WriteStringNull(Number);
            writer.WriteStringNull(Extension);
            writer.WriteInt32((int)Type);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", Id);
            AreaCode = reader.ReadString("AreaCode", AreaCode);
            Number = reader.ReadString("Number", Number);
            Extension = reader.ReadString("Extension", Extension);
            Type = reader.ReadEnum("Type", Type);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", Id);
            writer.WriteString("AreaCode", AreaCode);
            writer.WriteString("Number", Number);
            writer.WriteString("Extension", Extension);
            writer.WriteEnum("Type", Type);
        }
    }
}
