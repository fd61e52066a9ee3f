/*
 * License check outcomes; Invalid is 0, so the default value is Invalid.
 */
namespace JaldeNia.Licensing
{
    internal enum LicenseInfoCheckResult
    {
        Invalid = 0,
        WrongLicenseCode = 1,
        WrongLicenseActivationCode = 2,
        OK = 3
    }
}
