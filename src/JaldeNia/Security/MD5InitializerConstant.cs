/*
 * Four 32-bit MD5 starting words; the uint base type fits values above int.MaxValue, such as
 * 0xefcdab89.
 */
namespace JaldeNia.Security
{
    internal enum MD5InitializerConstant : uint
    {
        A = 0x67452301,
        B = 0xefcdab89,
        C = 0x98badcfe,
        D = 0x10325476
    }
}
