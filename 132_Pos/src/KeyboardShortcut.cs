/*
 * Adds a shortcut Type to the base settings and serializes it after the base fields: as one byte
 * in binary form and as a named enum element in XML.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class KeyboardShortcut : SettingsObjectBase
    {
        public KeyboardShortcutType Type { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Type = (KeyboardShortcutType)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)Type);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The fallback passed here is the current Type, not a constant.
            Type = reader.ReadEnum("Type", Type);
        }
        
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("Type", Type);
        }
    }
}
