using Fenletec.PosLib.Common.Models;

namespace Fenletec.PosLib.Common.AppUtility
{
    /// <summary>
    /// Packs BarcodeConfig.CheckNumber (rBits), a 4-bit checksum (cBits) and ShortKey (iBits) into
    /// one 12-digit key by placing their bits at the positions the maps give; the barcode is that
    /// key with an EAN-13 check digit.
    /// </summary>
    public class GenerateBarcode
    {
        private readonly BarcodeConfig _config;

        public GenerateBarcode(BarcodeConfig config)
        {
            _config = config;
        }

        public BarcodeResponse GetBarcode()
        {
            ulong checksum = 0;
            for (int i = 0; i < 4; ++i)
                checksum += (_config.ShortKey >> (i * 4)) & 15;
            for (int i = 0; i < 6; ++i)
                checksum += (_config.CheckNumber >> (i * 4)) & 15;
            checksum &= 15;

            ulong key = 0;
            key = SetBits(_config.CheckNumber, key, _config.rBits);
            key = SetBits(checksum, key, _config.cBits);
            key = SetBits(_config.ShortKey, key, _config.iBits);
            if (key < 100000000000)
                key += 549755813888;

            var digits = key.ToString();
            var sum = 0;
            for (int i = 0; i < digits.Length; i++)
                sum += (digits[i] - '0') * (i % 2 == 0 ? 1 : 3);
            return new BarcodeResponse { FenletecKey = digits, Barcode = digits + ((10 - sum % 10) % 10) };
        }

        private static ulong SetBits(ulong source, ulong destination, int[] map)
        {
            for (int i = 0; i < map.Length; i++)
            {
                if (((source >> i) & 1) == 1)
                    destination |= (ulong)1 << map[i];
                else
                    destination &= ~((ulong)1 << map[i]);
            }
            return destination;
        }
    }
}
