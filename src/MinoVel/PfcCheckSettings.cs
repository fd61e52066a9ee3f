/*
 * Holds one check object, its parameters and whether it is active.
 */
namespace MinoVel
{
    internal class PfcCheckSettings
    {
        public IPfcCheck CheckObject { get; set; }
        public object Parameters { get; set; }
        public bool IsActive { get; set; }
    }
}
