/*
 * Holds the identifier of the printer that output is rerouted to, and serializes it as one 32-bit
 * integer.
 */
using Syrator.Foundation;

namespace Pos.State
{
    public class PrinterState : ISerialize
    {
        public int ReroutePrinterId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            ReroutePrinterId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(ReroutePrinterId);
        }
    }
}
