// Stand-in for Iocomp's licence provider: it records the keys it is given and accepts none of
// them, always (a licence check stays in force).
using System;
using System.Collections.Generic;

namespace Iocomp.Licensing
{
    public static class IocompLicenseProvider
    {
        private static readonly List<KeyValuePair<Type, string>> s_keys = new List<KeyValuePair<Type, string>>();

        public static void AddLicenseKey(Type type, string key)
        {
            lock (s_keys)
            {
                s_keys.Add(new KeyValuePair<Type, string>(type, key));
            }
        }

        public static IList<string> GetLicenseKeys(Type type)
        {
            lock (s_keys)
            {
                return s_keys.FindAll(k => k.Key == type).ConvertAll(k => k.Value);
            }
        }

        public static bool IsLicensed(Type type)
        {
            return false;
        }
    }
}
