/*
 * Converts the same bytes between binary strings, hex text, byte arrays and big-endian int or long
 * values. Every converter takes an index and a length, and a length of -1 means from index to the
 * end of the input. Hex methods count both in hex characters; the others count in characters or
 * bytes. Numbers are built by shifting the accumulator left 8 bits per byte, so the first byte
 * read is the most significant. Bad content or an over-long range raises ArgumentException with
 * the offending index or length.
 */
namespace SELVARA.Console
{
using System;
using System.Text;

public static partial class TypeConvert
{
	// This class provides a binary:hex converter class which can ba used to convert a 'binary string' to a hex string
	// and vice-versa.  A 'binary string' is a string where each character is in the range 0-255, i.e. a byte,
	// interpreted as a Unicode character.  A similar class, System.BitConverter, converts from binary data to a
	// hex string (although the resulting string includes dashes), and provides other conversion utilities.

	private static readonly Encoding BYTE_ENCODING = Encoding.GetEncoding("iso-8859-1");


	/// <summary>
	/// Each character becomes two uppercase digits from the table: the high nibble (ch &gt;&gt; 4)
	/// picks the first and the low nibble (ch &amp; 0xF) the second, so 0xFF gives FF and 0x34
	/// gives 34. The range check runs before indexing the table, because a character above 255
	/// would give a high nibble of 16 or more.
	/// </summary>
	public static string BinaryStringToHexString(string  binaryString, int index, int len)
	{
		if (len == -1)
			len = binaryString.Length - index;
		StringBuilder hexString = new StringBuilder();
		const string hexChars = "0123456789ABCDEF";
		for (int i=index; i<index+len; ++i)
		{
			int ch = binaryString[i];
			if (ch < 0 || 255 < ch)
				throw new ArgumentException("BinaryStringToHexString failed: Character outside of range 0-255 ('" + ch.ToString("X") + "') found at index " + i + " of string");
			hexString.Append(hexChars[ch >> 4]);
			hexString.Append(hexChars[ch & 0xF]);
		}
		return hexString.ToString();
	}

	/// <summary>
	/// Unlike the hex converter, this performs no 0-255 range check, so characters above 255 are
	/// left to the encoding's own handling.
	/// </summary>
	public static byte[] BinaryStringToByteArray(string binaryString, int index, int len)
	{
		if (len == -1)
			len = binaryString.Length - index;
		return BYTE_ENCODING.GetBytes(binaryString.Substring(index, len));
	}

	/// <summary>
	/// A length of 0 returns 0. The (byte) cast keeps only the low 8 bits of each character. With
	/// four characters and a first one at 0x80 or above, the shifts set the sign bit and the result
	/// is negative.
	/// </summary>
	public static int BinaryStringToInt(string binaryString, int index, int len)
	{
		int returnInt = 0;
		if (len == -1)
			len = binaryString.Length - index;
		if (len > 4)
			throw new ArgumentException("BinaryStringToInt failed: Length of string being converted must be <= 4 (was " + len + ")");
		for (int i=index; i<index+len; ++i)
			returnInt = (returnInt << 8) | (byte)binaryString[i];
		return returnInt;
	}

	/// <summary>
	/// Same packing over up to 8 characters. With fewer characters, the value is right-aligned, so
	/// \x12\x34 gives 0x1234.
	/// </summary>
	public static long BinaryStringToLong(string binaryString, int index, int len)
	{
		long returnLong = 0;
		if (len == -1)
			len = binaryString.Length - index;
		if (len > 8)
			throw new ArgumentException("BinaryStringToLong failed: Length of string being converted must be <= 8 (was " + len + ")");
		for (int i=index; i<index+len; ++i)
			returnLong = (returnLong << 8) | (byte)binaryString[i];
		return returnLong;
	}
	
	/// <summary>
	/// The parity check comes first, so a dangling half-byte is rejected before any output is
	/// built. Each pair at index+i is then parsed on its own, and hex letters may be in either
	/// case.
	/// </summary>
	public static string HexStringToBinaryString(string hexString, int index, int len)
	{
		if (len == -1)
			len = hexString.Length - index;
		if (len % 2 != 0)
			throw new ArgumentException("HexStringToBinaryString failed: Hex string must be even number of characters in length (was " + len + ")");
		StringBuilder binaryString = new StringBuilder();
		for (int i=0; i<len; i+=2)
		{
			byte ch;
			// Casting the parsed byte to char yields the character with that code, keeping every
			// output character in 0-255.
			if (byte.TryParse(hexString.Substring(i + index, 2), System.Globalization.NumberStyles.HexNumber, null, out ch))
				binaryString.Append((char)ch);
			else
				throw new ArgumentException("HexStringToBinaryString failed: Invalid hexadecimal data in string at index " + (i + index) + " ('" + hexString.Substring(i + index, 2) + "')");
		}
		return binaryString.ToString();
	}

	/// <summary>
	/// Same pair-by-pair parsing, writing pair i into slot i/2 of an array sized len/2.
	/// </summary>
	public static byte[] HexStringToByteArray(string hexString, int index, int len)
	{
		if (len == -1)
			len = hexString.Length - index;
		if (len % 2 != 0)
			throw new ArgumentException("HexStringToByteArray failed: Hex string must be even number of characters in length (was " + len + ")");
		byte[] byteArray = new byte[len/2];
		for (int i=0; i<len; i+=2)
		{
			byte ch;
			if (byte.TryParse(hexString.Substring(i + index, 2), System.Globalization.NumberStyles.HexNumber, null, out ch))
				byteArray[i/2] = ch;
			else
				throw new ArgumentException("HexStringToByteArray failed: Invalid hexadecimal data in string at index " + (i + index) + " ('" + hexString.Substring(i + index, 2) + "')");
		}
		return byteArray;
	}

	/// <summary>
	/// Reads exactly two characters at index; Substring throws ArgumentOutOfRangeException if fewer
	/// than two remain.
	/// </summary>
	public static byte HexStringToByte(string hexString, int index)
	{
		byte b;
		if (byte.TryParse(hexString.Substring(index, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
			return b;
		else
			throw new ArgumentException("HexStringToByte failed: Invalid hexadecimal data in string at index " + index + " ('" + hexString.Substring(index, 2) + "')");
	}

	/// <summary>
	/// The 8-digit limit is 4 bytes. For example, 789ABCDE accumulates 0x78, 0x789A, 0x789ABC and
	/// then 0x789ABCDE. An empty range returns 0.
	/// </summary>
	public static int HexStringToInt(string hexString, int index, int len)
	{
		int returnInt = 0;
		if (len == -1)
			len = hexString.Length - index;
		if (len % 2 != 0)
			throw new ArgumentException("HexStringToInt failed: Hex string must be even number of characters in length (was " + len + ")");
		if (len > 8)
			throw new ArgumentException("HexStringToInt failed: Length of string being converted must be <= 8 (i.e. 4 bytes) (was " + len + ")");
		for (int i=0; i<len; i+=2)
		{
			byte ch;
			if (byte.TryParse(hexString.Substring(i + index, 2), System.Globalization.NumberStyles.HexNumber, null, out ch))
				returnInt = (returnInt << 8) | ch;
			else
				throw new ArgumentException("HexStringToInt failed: Invalid hexadecimal data in string at index " + (i + index) + " ('" + hexString.Substring(i + index, 2) + "')");
		}
		return returnInt;
	}

	/// <summary>
	/// Allows up to 16 digits, which is 8 bytes, packed the same way as HexStringToInt.
	/// </summary>
	public static long HexStringToLong(string hexString, int index, int len)
	{
		long returnLong = 0;
		if (len == -1)
			len = hexString.Length - index;
		if (len % 2 != 0)
			throw new ArgumentException("HexStringToLong failed: Hex string must be even number of characters in length (was " + len + ")");
		if (len > 16)
			throw new ArgumentException("HexStringToLong failed: Length of string being converted must be <= 8 (i.e. 8 bytes) (was " + len + ")");
		for (int i=0; i<len; i+=2)
		{
			byte ch;
			if (byte.TryParse(hexString.Substring(i + index, 2), System.Globalization.NumberStyles.HexNumber, null, out ch))
				returnLong = (returnLong << 8) | ch;
			else
				throw new ArgumentException("HexStringToLong failed: Invalid hexadecimal data in string at index " + (i + index) + " ('" + hexString.Substring(i + index, 2) + "')");
		}
		return returnLong;
	}

	/// <summary>
	/// Decodes through Latin-1, so each byte becomes the character with the same code.
	/// </summary>
	public static string ByteArrayToBinaryString(byte[] byteArray, int index, int len)
	{
		if (len == -1)
			len = byteArray.Length - index;
		return BYTE_ENCODING.GetString(byteArray, index, len);
	}

	/// <summary>
	/// A byte shifted right by 4 is at most 15, so the table lookup needs no range check here.
	/// </summary>
	public static string ByteArrayToHexString(byte[] byteArray, int index, int len)
	{
		if (len == -1)
			len = byteArray.Length - index;
		StringBuilder hexString = new StringBuilder();
		const string hexChars = "0123456789ABCDEF";
		for (int i=index; i<index+len; ++i)
		{
			hexString.Append(hexChars[byteArray[i] >> 4]);
			hexString.Append(hexChars[byteArray[i] & 0xF]);
		}
		return hexString.ToString();
	}

	/// <summary>
	/// Bytes widen to int without sign extension, so 0xFE contributes FE rather than a negative
	/// value; 01 FF 02 FE gives 0x01FF02FE.
	/// </summary>
	public static int ByteArrayToInt(byte[] byteArray, int index, int len)
	{
		int returnInt = 0;
		if (len == -1)
			len = byteArray.Length - index;
		if (len > 4)
			throw new ArgumentException("ByteArrayToInt failed: Length of string being converted must be <= 4 (was " + len + ")");
		for (int i=index; i<index+len; ++i)
			returnInt = (returnInt << 8) | byteArray[i];
		return returnInt;
	}

	/// <summary>
	/// Same packing into a long, for up to 8 bytes, with the first byte most significant.
	/// </summary>
	public static long ByteArrayToLong(byte[] byteArray, int index, int len)
	{
		long returnLong = 0;
		if (len == -1)
			len = byteArray.Length - index;
		if (len > 8)
			throw new ArgumentException("ByteArrayToLong failed: Length of array being converted must be <= 8 (was " + len + ")");
		for (int i=index; i<index+len; ++i)
			returnLong = (returnLong << 8) | byteArray[i];
		return returnLong;
	}
}

}
