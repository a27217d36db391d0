/*
 * Extends string dictionaries with a header lookup that fails loudly on a missing key.
 */
using System;
using System.Collections.Generic;

namespace RestSharp.Authenticators.Digest
{
    static class IDictionaryHeaderExtension
    {
        internal static string GetHeader(this IDictionary<string, string> header, string key)
        {
            // A missing key throws ApplicationException naming that key instead of returning null.
            return header.TryGetValue(key, out var value) ? value : throw new ApplicationException($"Header not found: {key}");
        }
    }
}
