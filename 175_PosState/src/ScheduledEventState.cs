/*
 * Records whether a scheduled event has already executed today, and round-trips that flag through
 * the serializer as one boolean.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class ScheduledEventState : ISerialize
    {
        public bool ExecutedToday { get; set; }

        void ISerialize.Read(IReader reader)
        {
            ExecutedToday = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(ExecutedToday);
        }
    }
}
