/*
 * Computes CRC-32 through HashAlgorithm: the first constructor builds a 256-entry table that every
 * instance shares, HashCore folds each byte into _crc through it, and HashFinal inverts the
 * register and writes it most significant byte first.
 */
using System.Security.Cryptography;

namespace FrameWork
{
    /// <summary>
    /// 标准 CRC-32（多项式 0xEDB88320，初值与结果异或 0xFFFFFFFF），结果为大端 4 字节
    /// </summary>
    public class Crc32 : HashAlgorithm
    {
        private static uint[] _table;
        private uint _crc;

        public Crc32()
        {
            HashSizeValue = 32;
            if (_table == null)
            {
                uint[] table = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int j = 0; j < 8; j++)
                    {
                        // Each entry is byte i run through eight shift steps, xoring in the
                        // polynomial whenever the bit shifted out is 1.
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    }
                    table[i] = c;
                }
                _table = table;
            }
            Initialize();
        }

        public override void Initialize()
        {
            _crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
            {
                _crc = _table[(_crc ^ array[i]) & 0xFF] ^ (_crc >> 8);
            }
        }

        protected override byte[] HashFinal()
        {
            uint crc = ~_crc;
            // A final value of 0x12345678 gives the bytes 12 34 56 78.
            return new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc };
        }
    }
}
