/*
 * Reads only the format version and type name from an event's XML root, so the conversion manager
 * can choose a converter before it reads the whole event.
 */
using Syrator.Foundation;
using System;

namespace Pos.State.Persistence.Conversion
{
    [SerializeIgnore]
    internal class EventHeader : IXmlSerialize
    {
        private decimal _formatVersion;
        private string _type;

        internal string Type
        {
            get
            {
                return _type;
            }
        }

        internal decimal FormatVersion
        {
            get
            {
                return _formatVersion;
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _formatVersion = reader.ReadDecimal("FormatVersion", _formatVersion);
            _type = reader.ReadString("Type", _type);

            // fix old formatless events.
            if (_formatVersion == 0)
            {
                // A format version of zero, whether absent or stored as zero, falls back to the
                // Version element, and 14.0 is passed as the default when that element is also
                // missing.
                _formatVersion = reader.ReadDecimal("Version", 14.0m);
            }
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDecimal("FormatVersion", _formatVersion);
            writer.WriteString("Type", _type);
        }
    }
}
