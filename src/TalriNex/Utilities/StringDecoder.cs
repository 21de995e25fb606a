/*
 * Decodes Base64 text, then reads the bytes as UTF-16 little-endian characters.
 */
using System;
using System.Text;

namespace TalriNex.Utilities
{
    internal partial class StringDecoder
    {
        internal static string Decode(string encoded)
        {
            byte[] bytes = Convert.FromBase64String(encoded);
            // Example: "QQA=" gives bytes 0x41 0x00, which read as "A".
            return System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }
    }
}
