using System;

namespace JaldeNia.Security
{
    /// <summary>
    /// Managed MD5 (RFC 1321) for systems where the framework's MD5 cannot be created (FIPS mode).
    /// Setting ValueAsByte computes the digest that FingerPrintAsByte returns.
    /// </summary>
    internal class MD5
    {
        private static readonly int[] Shifts = { 7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21 };
        private static readonly uint[] Sines = CreateSines();
        private byte[] _value = new byte[0];
        private byte[] _digest;

        public byte[] ValueAsByte
        {
            get { return _value; }
            set
            {
                _value = value ?? new byte[0];
                _digest = Compute(_value);
            }
        }

        public byte[] FingerPrintAsByte
        {
            get { return _digest ?? (_digest = Compute(_value)); }
        }

        private static uint[] CreateSines()
        {
            var k = new uint[64];
            for (int i = 0; i < 64; i++)
                k[i] = (uint)(long)System.Math.Floor(System.Math.Abs(System.Math.Sin(i + 1)) * 4294967296.0);
            return k;
        }

        private static byte[] Compute(byte[] input)
        {
            // Padding: 0x80, zeros up to 56 mod 64, then the length in bits (little-endian).
            int padded = ((input.Length + 8) / 64 + 1) * 64;
            var data = new byte[padded];
            Buffer.BlockCopy(input, 0, data, 0, input.Length);
            data[input.Length] = 0x80;
            ulong bits = (ulong)input.Length * 8;
            for (int i = 0; i < 8; i++)
                data[padded - 8 + i] = (byte)(bits >> (8 * i));

            uint a0 = (uint)MD5InitializerConstant.A, b0 = (uint)MD5InitializerConstant.B;
            uint c0 = (uint)MD5InitializerConstant.C, d0 = (uint)MD5InitializerConstant.D;
            var m = new uint[16];
            for (int block = 0; block < padded; block += 64)
            {
                for (int i = 0; i < 16; i++)
                    m[i] = BitConverter.ToUInt32(data, block + i * 4);
                uint a = a0, b = b0, c = c0, d = d0;
                for (int i = 0; i < 64; i++)
                {
                    uint f;
                    int g;
                    if (i < 16) { f = (b & c) | (~b & d); g = i; }
                    else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
                    else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
                    else { f = c ^ (b | ~d); g = (7 * i) % 16; }
                    uint sum = a + f + Sines[i] + m[g];
                    int s = Shifts[(i / 16) * 4 + i % 4];
                    a = d;
                    d = c;
                    c = b;
                    b += (sum << s) | (sum >> (32 - s));
                }
                a0 += a; b0 += b; c0 += c; d0 += d;
            }

            var digest = new byte[16];
            Buffer.BlockCopy(new[] { a0, b0, c0, d0 }, 0, digest, 0, 16);
            return digest;
        }
    }
}
