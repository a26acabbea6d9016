/*
 * Adds a 16-bit Level to the base settings and serializes it after the base fields in both binary
 * and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ModifierTier : SettingsObjectBase
    {
        public Int16 Level { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Level = reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16(Level);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The fallback here is the current Level rather than a constant.
            Level = reader.ReadInt16("Level", Level);
        }
        
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16("Level", Level);
        }
    }
}
