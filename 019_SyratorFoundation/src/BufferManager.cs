/*
 * Hands out fresh BinaryWriter and BinaryReader instances behind the IWriter and IReader
 * interfaces, with a 1024-byte starting size, and grows readers on request. Nothing is pooled:
 * every Acquire allocates, and the Release methods do nothing.
 */
namespace Syrator.Foundation
{
    public static class BufferManager
    {
        /// <summary>
        /// Read once from the TypicalSize getter when the class is initialised.
        /// </summary>
        private static readonly int _typicalSize = TypicalSize;

        public static int TypicalSize
        {
            get { return 1024; }
        }

        #region Methods

        public static IWriter AcquireWriter()
        {
            return new BinaryWriter(_typicalSize);
        }

        /// <summary>
        /// The returned reader has Length 0, so its buffer must be filled and Length set before any
        /// read.
        /// </summary>
        public static IReader AcquireReader()
        {
            return new BinaryReader(_typicalSize);
        }
        
        public static IReader AcquireReader(IReader source, int length)
        {
            return new BinaryReader(source, length);
        }

        /// <param name="buffer">The buffer this reader will wrap</param>
        /// <summary>
        /// Gets the reader used to interpret the provided buffer bytes.
        /// </summary>
        /// <returns>Reader that has control over the provided buffer.</returns>
        public static IReader AcquireReader(byte[] buffer, int length)
        {
            return new BinaryReader(buffer, length);
        }

        /// <summary>
        /// CapacityAvailable's setter takes the total free space wanted, so adding the shortfall
        /// sets it to exactly spaceNeeded. Example: with 100 bytes free and 300 needed, the buffer
        /// grows to Length + 300.
        /// </summary>
        public static IReader EnsureCapacity(IReader reader, int spaceNeeded)
        {
            if (reader.CapacityAvailable < spaceNeeded)
            {
                reader.CapacityAvailable += (spaceNeeded - reader.CapacityAvailable);
            }
            return reader;
        }

        public static void Release(IReader reader)
        {
        }

        public static void Release(IWriter writer)
        {
        }

        #endregion
    }
}
