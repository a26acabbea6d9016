/*
 * Adds a numeric level to a named settings object, as a data-contract member and as a 16-bit
 * integer after the base fields.
 */
using System.Runtime.Serialization;

using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class ModifierTier : NamedSettingsObject
    {
        private short _level;

        [DataMember]
        public short Level
        {
            get { return _level; }
            set { SetProperty(ref _level, value); }
        }

        #region Read/Write

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Must mirror Write's order; setting the field directly avoids SetProperty.
            _level = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt16(_level);
        }

        #endregion
    }
}
