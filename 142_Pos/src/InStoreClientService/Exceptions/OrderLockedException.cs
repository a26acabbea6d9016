/*
 * A PosException that holds the id of the terminal owning the order, written as one 32-bit
 * integer.
 */
using Syrator.Foundation;
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderLockedException : PosException, ISerialize
    {
        private int _owningTerminalId;

        public int OwningTerminalId
        {
            get { return _owningTerminalId; }
        }
        public OrderLockedException()
        {
        }

        public OrderLockedException(int owningTerminalId)
        {
            _owningTerminalId = owningTerminalId;
        }

        /// <summary>
        /// These are explicit interface members, so Read and Write are reachable only through an
        /// ISerialize reference. Besides the constructor, Read is the only way to set the id.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _owningTerminalId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(_owningTerminalId);
        }
    }
}
