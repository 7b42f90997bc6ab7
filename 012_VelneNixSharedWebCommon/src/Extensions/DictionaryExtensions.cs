/*
 * Reads a string from an object dictionary: a missing key yields null, while a present non-string
 * value makes the cast throw InvalidCastException.
 */
using System.Collections.Generic;

namespace VelneNix.Shared.WebCommon.Extensions
{
    public static class DictionaryExtensions
    {
        public static string GetString(this IDictionary<string, object> dictionary, string key)
        {
            object value;
            dictionary.TryGetValue(key, out value);
            return (string)value;
        }
    }
}
