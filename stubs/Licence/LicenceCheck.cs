// Stand-in for the vendor's licence check, which is not part of this program. The real check
// validates a registration key against the product code; this stand-in refuses every key, always,
// so the copy stays unregistered.
namespace Licence
{
    public static class LicenceCheck
    {
        public static bool IsRegistered()
        {
            return false;
        }

        public static bool Register(string productCode, string key)
        {
            return false;
        }
    }
}
