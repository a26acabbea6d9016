/*
 * Holds one keyed customer default, made of a type code and an optional text value, and moves it
 * to and from the binary settings stream after the base class's own fields.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class CustomerDefault : KeyedSettingsObject
    {
        private CustomerDefaultType _type;

        [SerializeNull]
        private string _value;


        [DataMember]
        public CustomerDefaultType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, "Value"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Read and Write must stay in step: the type travels as one byte, so its enum values
            // must fit in 0 to 255, and the nullable value follows it.
            _type = (CustomerDefaultType)reader.ReadByte();
            _value = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteByte((Byte)_type);
            writer.WriteStringNull(_value);
        }
    }
}
