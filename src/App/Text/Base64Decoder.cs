/*
 * Decodes Base64 text into a string.
 */
using System;
using System.Text;

namespace App.Text
{
	internal partial class Base64Decoder
	{
		internal static string DecodeBase64(string e)
		{
			byte[] array = Convert.FromBase64String(e);
			// Bytes are read as UTF-16 little-endian, two per character.
			return Encoding.Unicode.GetString(array, 0, array.Length);
		}
	}
}
