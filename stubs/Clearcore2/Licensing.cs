// Stand-in for the vendor's Clearcore2 licensing: it has no vendor key to verify a key against, so it refuses every key.
using System;

namespace Clearcore2.Licensing
{
    public static class LicenseKeys
    {
        public static string[] Keys { get; set; }

        internal static void Check()
        {
            throw new LicenseException("Licence refused: this Clearcore2 stand-in has no vendor key to verify a licence key against.");
        }
    }

    public class LicenseException : Exception
    {
        public LicenseException(string message) : base(message)
        {
        }
    }
}
