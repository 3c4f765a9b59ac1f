/*
 * Generates random integer identifiers and checks nullable identifiers for a nonzero value.
 */
namespace Peldetix.DataAdapter.Misc
{
    using System;
    public static class GuidHandler
    {
        public static bool CheckGuid(int? guid)
        {
            // Null or zero yields false; any negative value passes.
            return guid.HasValue ? ((guid.Value >= 1) || (guid.Value < 0)) : false;
        }

        private static readonly Random random = new Random();

        public static int NewGuid()
        {
            // Random is not thread-safe, so calls are serialized.
            lock (random)
            {
                return random.Next(0x10000000, 0x7fffffff);
            }
        }
    }
}
