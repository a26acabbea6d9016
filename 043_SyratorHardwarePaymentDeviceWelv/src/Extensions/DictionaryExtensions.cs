/*
 * Reads a dictionary value by key and returns null instead of throwing when the key is missing. A
 * null key still throws.
 */
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Extensions
{
    public static class DictionaryExtensions
    {
        public static string GetVal(this Dictionary<string, string> dict, string key)
        {
            dict.TryGetValue(key, out string val);
            return val;
        }
    }
}
