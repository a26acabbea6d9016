/*
 * Maps each char to one byte and each byte back to one char by plain casting, so every count
 * method returns its input unchanged and byte and char counts are always equal. A char above 255
 * keeps only its low byte.
 */
using System;
using System.Text;

namespace SELVARA.Console
{
	/// <summary>
	/// ASCII Encoder
	/// </summary>
	public class ASCEncoding : System.Text.Encoding
	{

		public override 		int		GetByteCount(char[] chars, int index, int count)
		{
			return count;
		}

		public override 		int		GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			for (int x = charIndex;  x < charIndex + charCount;  x++)
				bytes[byteIndex + (x-charIndex)] = (byte) chars[x];
			return charCount;
		}

		public override 		int		GetCharCount(byte[] bytes, int index, int count)
		{
			return count;
		}

		public override 		int		GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			for (int x = byteIndex;  x < byteIndex + byteCount;  x++)
				chars[charIndex + (x-byteIndex)] = (char) bytes[x];
			return byteCount;
		}

		public override 		int		GetMaxByteCount(int charCount)
		{
			return charCount;
		}

		public override 		int		GetMaxCharCount(int byteCount)
		{
			return byteCount;
		}
	}
}
