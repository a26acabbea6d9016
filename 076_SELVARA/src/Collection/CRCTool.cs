namespace SELVARA.Collection
{
    /// <summary>
    /// Table-driven CRC of a byte block, for the signatures of signed configuration files.
    /// </summary>
    public class CRCTool
    {
        public enum CRCCode
        {
            CRC32
        }

        private readonly ulong[] table = new ulong[256];

        /// <summary>
        /// Builds the table of the code: CRC-32 (reflected polynomial EDB88320).
        /// </summary>
        public void Init(CRCCode code)
        {
            for (ulong n = 0; n < 256; n++)
            {
                ulong c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320UL ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
        }

        public ulong crctablefast(byte[] data)
        {
            ulong crc = 0xFFFFFFFFUL;
            foreach (byte b in data)
                crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFUL;
        }
    }
}
