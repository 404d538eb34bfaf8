namespace Resolvers
{
    /// <summary>
    /// The compiler's string hash (FNV-1a), with which PostalCodeFormats' table was made.
    /// </summary>
    internal static class HashHelper
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hash = 2166136261u;
            if (s != null)
            {
                for (int i = 0; i < s.Length; i++)
                    hash = (s[i] ^ hash) * 16777619u;
            }
            return hash;
        }
    }
}
