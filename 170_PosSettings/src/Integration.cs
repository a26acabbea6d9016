/*
 * Stores an integration's numeric type and a configuration string on top of a named settings
 * object, serialised after the base data.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class Integration : NamedSettingsObject
    {
        private short _integrationType;
        private string _configuration;

        [DataMember]
        public short IntegrationType
        {
            get
            {
                return _integrationType;
            }

            set
            {
                SetProperty(ref _integrationType, value, "IntegrationType");
            }
        }

        [DataMember]
        public string Configuration
        {
            get
            {
                return _configuration;
            }

            set
            {
                SetProperty(ref _configuration, value, "Configuration");
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Unlike the field assignments in the other classes here, these go through the
            // property setters, so SetProperty runs for each value read.
            IntegrationType = reader.ReadInt16();
            Configuration = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // WriteInt16 here and ReadInt16 in Read must keep the same width; writing the short as
            // Int32 would misalign every later value.
            writer.WriteInt16(IntegrationType);
            writer.WriteString(Configuration);
        }
    }
}
