/*
 * Tracks whether a section is open and serializes that flag as a single boolean value.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class SectionState : ISerialize
    {
        public bool Open { get; set; }

        void ISerialize.Read(IReader reader)
        {
            Open = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(Open);
        }
    }
}
