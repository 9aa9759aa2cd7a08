using System;
using System.Security.Cryptography;

namespace Assets.valdaren.framework.IO
{
    /// <summary>
    /// CRC-32 as a HashAlgorithm, for HashHelper.ComputeCRC32; the checksum itself comes from System.IO.Hashing.
    /// The hash is the checksum's four bytes, high byte first.
    /// </summary>
    public sealed class Crc32 : HashAlgorithm
    {
        private System.IO.Hashing.Crc32 crc = new System.IO.Hashing.Crc32();

        public Crc32()
        {
            HashSizeValue = 32;
        }

        public override void Initialize()
        {
            crc.Reset();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            crc.Append(new ReadOnlySpan<byte>(array, ibStart, cbSize));
        }

        protected override byte[] HashFinal()
        {
            uint value = crc.GetCurrentHashAsUInt32();
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }
    }
}
