/*
 * A PosException that carries a terminal id and serializes it as one 32-bit integer.
 */
using Syrator.Foundation;
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class TerminalNotConnectedException : PosException, ISerialize
    {
        /// <summary>
        /// Leaves TerminalId at 0 until Read fills it in.
        /// </summary>
        public TerminalNotConnectedException()
        {
        }

        public TerminalNotConnectedException(int terminalId)
        {
            TerminalId = terminalId;
        }

        /// <summary>
        /// The setter is private, so only the constructor or Read can change the id.
        /// </summary>
        public int TerminalId { get; private set; }

        void ISerialize.Read(IReader reader)
        {
            TerminalId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TerminalId);
        }
    }
}
