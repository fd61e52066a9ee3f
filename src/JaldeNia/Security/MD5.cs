/*
 * Computes the MD5 digest of the byte array last assigned to ValueAsByte. Each read of
 * FingerPrintAsByte pads a new copy of that array and runs every block through the compression
 * loop. Nothing is cached, and the stored input is left unchanged. The static constructor fills
 * the sine table once, before any digest can be taken.
 */
using System;

namespace JaldeNia.Security
{
    /// <summary>
    /// Managed MD5 (RFC 1321), for where the framework's hasher is not allowed (FIPS mode): set
    /// ValueAsByte, read the 16-byte digest from FingerPrintAsByte.
    /// </summary>
    internal sealed class MD5
    {
        private static readonly int[] _shifts =
        {
            7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22, 7, 12, 17, 22,
            5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20, 5, 9, 14, 20,
            4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23, 4, 11, 16, 23,
            6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21, 6, 10, 15, 21
        };

        /// <summary>
        /// floor(abs(sin(i + 1)) * 2^32).
        /// </summary>
        private static readonly uint[] _sines = new uint[64];

        private byte[] _value = new byte[0];

        static MD5()
        {
            for (int i = 0; i < 64; i++)
            {
                // Going through long truncates the non-negative product toward zero, which gives
                // the floor that the table needs.
                _sines[i] = (uint)(long)(System.Math.Abs(System.Math.Sin(i + 1)) * 4294967296.0);
            }
        }

        public byte[] ValueAsByte
        {
            get { return _value; }
            // Assigning null stores an empty array, so the digest is then that of zero bytes.
            set { _value = value ?? new byte[0]; }
        }

        public byte[] FingerPrintAsByte
        {
            get { return ComputeDigest(_value); }
        }

        private static byte[] ComputeDigest(byte[] message)
        {
            // Padding: a 1 bit, zeros up to 56 mod 64 bytes, then the bit length (little-endian).
            int paddedLength = ((message.Length + 8) / 64 + 1) * 64;
            // paddedLength leaves room for the 0x80 byte and the 8 length bytes. A 55-byte message
            // fits one 64-byte block, since (55+8)/64+1 = 1. A 56-byte message needs two blocks,
            // since 64/64+1 = 2.
            var data = new byte[paddedLength];
            Buffer.BlockCopy(message, 0, data, 0, message.Length);
            data[message.Length] = 0x80;
            ulong bitLength = (ulong)message.Length * 8;
            for (int i = 0; i < 8; i++)
            {
                data[paddedLength - 8 + i] = (byte)(bitLength >> (8 * i));
            }

            uint a0 = (uint)MD5InitializerConstant.A, b0 = (uint)MD5InitializerConstant.B;
            uint c0 = (uint)MD5InitializerConstant.C, d0 = (uint)MD5InitializerConstant.D;
            var words = new uint[16];
            for (int block = 0; block < paddedLength; block += 64)
            {
                // Buffer.BlockCopy copies raw bytes, so each 4-byte group becomes a uint in the
                // host's byte order.
                Buffer.BlockCopy(data, block, words, 0, 64);
                uint a = a0, b = b0, c = c0, d = d0;
                for (int i = 0; i < 64; i++)
                {
                    uint f;
                    int g;
                    // Each quarter of the 64 steps has its own mixing function f and its own
                    // formula g for picking the message word. For example, i = 16 gives g = 81 %
                    // 16 = 1.
                    if (i < 16) { f = (b & c) | (~b & d); g = i; }
                    else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                    else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                    else { f = c ^ (b | ~d); g = (7 * i) % 16; }
                    uint sum = a + f + _sines[i] + words[g];
                    // The registers rotate one place per step. Only b gets the rotated sum, added
                    // on top of its old value.
                    a = d;
                    d = c;
                    c = b;
                    b += (sum << _shifts[i]) | (sum >> (32 - _shifts[i]));
                }
                a0 += a;
                b0 += b;
                c0 += c;
                d0 += d;
            }
            var digest = new byte[16];
            // The digest is a0, b0, c0 and d0 written out in the host's byte order.
            Buffer.BlockCopy(new[] { a0, b0, c0, d0 }, 0, digest, 0, 16);
            return digest;
        }
    }
}
