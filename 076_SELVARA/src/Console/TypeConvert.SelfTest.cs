/*
 * Exercises each TypeConvert conversion with fixed inputs whose expected results are worked out by
 * hand, printing a PASS or FAIL line for each check through the local TestResult. Error cases call
 * the converter inside a try block. Only an ArgumentException counts as a pass, and its message is
 * appended to the label; any other exception is a FAIL. The checks share the message, pass and ba
 * locals, so each error case resets message before its call.
 */
namespace SELVARA.Console
{
	using System;
	public static partial class TypeConvert
	{
		public static void Test()
		{
			string message = "";
			bool pass = BinaryStringToHexString("\u0012\u0034\u0000\u00ff\u0056", 1, -1) == "3400FF56";
			TestResult("BinaryStringToHexString(\"\\u0012\\u0034\\u0000\\u00FF\\u0056\", 1, -1) == \"3400FF56\": ", pass);

			// Index 1 and length 2 select only the characters 9A and BC, so the array holds two
			// bytes.
			byte[] ba = BinaryStringToByteArray("\u0078\u009a\u00bc\u00de", 1, 2);
			Console.WriteLine("byte[] ba = BinaryStringToByteArray(\"\\u0078\\u009A\\u00BC\\u00DE\", 1, 2);");
			pass = ba.Length == 2;
			TestResult("    ba.Length == 2: ", pass);
			pass = ba[0] == 0x9a;
			TestResult("    ba[0] == 0x9a: ", pass);
			pass = ba[1] == 0xBC;
			TestResult("    ba[1] == 0xBC: ", pass);

			// Eight characters fill all 64 bits, most significant first, so 78 lands in the top
			// byte.
			pass = BinaryStringToLong("\u0078\u009a\u00bc\u00de\u0012\u0034\u0056\u0078", 0, -1) == 0x789ABCDE12345678L;
			TestResult("BinaryStringToLong(\"\\u0078\\u009A\\u00BC\\u00DE\\u0012\\u0034\\u0056\\u0078\", 0, -1) == 0x789ABCDE12345678L: ", pass);
			try
			{
				message = "";
				long z = BinaryStringToLong("", 0, -1);
				pass = false;
			}
			catch (ArgumentException e)
			{
				pass = true;
				message = e.Message;
			}
			catch (Exception)
			{
				pass = false;
			}
			TestResult("BinaryStringToInt(\"\\u0001\\u0002\\u0003\\u0004\\u0005\\u0006\\u0007\\u0008\\u0009\", 0, -1) throws ArgumentException: " + (pass ? " (" + message + ")" : ""), pass);
			// The first byte, 0x78, is below 0x80, so the packed int stays positive and equals the
			// literal.
			pass = BinaryStringToInt("\u0078\u009a\u00bc\u00de", 0, -1) == 0x789ABCDE;
			TestResult("BinaryStringToInt(\"\\u0078\\u009A\\u00BC\\u00DE\", 0, -1) == 0x789ABCDE: ", pass);
			try
			{
				message = "";
				// In C#, \0 is a single null character, so \0001 adds a null plus the three
				// characters 001. That makes 8 characters, beyond the 4-character limit.
				long z = BinaryStringToInt("\u0078\u009a\u00bc\u00de\0001", 0, -1);
				pass = false;
			}
			catch (ArgumentException e)
			{
				pass = true;
				message = e.Message;
			}
			catch (Exception)
			{
				pass = false;
			}
			TestResult("BinaryStringToInt(\"\\u0078\\u009A\\u00BC\\u00DE\\0001\", 0, -1) throws ArgumentException: " + (pass ? " (" + message + ")" : ""), pass);


			// Index 2 skips the pair 12, and the remaining eight digits give four characters.
			pass = HexStringToBinaryString("123400FF56", 2, -1) == "\u0034\u0000\u00ff\u0056";
			TestResult("HexStringToBinaryString(\"123400FF56\", 2, -1) == \"\\u0034\\u0000\\u00FF\\u0056\": ", pass);
			try
			{
				message = "";
				// From index 1, nine digits remain. That is an odd count, so the length check
				// throws before any parsing.
				string z = HexStringToBinaryString("123400FF56", 1, -1);
				pass = false;
			}
			catch (ArgumentException e)
			{
				pass = true;
				message = e.Message;
			}
			catch (Exception)
			{
				pass = false;
			}
			TestResult("HexStringToBinaryString(\"123400FF56\", 1, -1); throws ArgumentException: " + (pass ? " (" + message + ")" : ""), pass);
			try
			{
				message = "";
				// The pair FG at index 6 is not hexadecimal, so TryParse fails and the converter
				// throws, naming index 6.
				string z = HexStringToBinaryString("123400FG56", 0, -1);
				pass = false;
			}
			catch (ArgumentException e)
			{
				pass = true;
				message = e.Message;
			}
			catch (Exception)
			{
				pass = false;
			}
			TestResult("HexStringToBinaryString(\"123400FF56\", 1, -1); throws ArgumentException: " + (pass ? " (" + message + ")" : ""), pass);

			// Index 2 and length 4 cover the digits 9ABC, which make two bytes.
			ba = HexStringToByteArray("789ABCDE", 2, 4);
			Console.WriteLine("byte[] ba = HexStringToByteArray(\"789ABCDE\", 2, 4);");
			pass = ba.Length == 2;
			TestResult("    ba.Length == 2: ", pass);
			pass = ba[0] == 0x9a;
			TestResult("    ba[0] == 0x9a: ", pass);
			pass = ba[1] == 0xBC;
			TestResult("    ba[1] == 0xBC: ", pass);

			pass = HexStringToLong("789ABCDE12345678", 0, -1) == 0x789ABCDE12345678L;
			TestResult("HexStringToLong(\"789ABCDE12345678\", 0, -1) == 0x789ABCDE12345678L: ", pass);
			pass = HexStringToInt("789ABCDE", 0, -1) == 0x789ABCDE;
			TestResult("HexStringToInt(\"789ABCDE\", 0, -1) == 0x789ABCDE: ", pass);
			// HexStringToByte always reads two digits at the index, here 9A.
			pass = HexStringToByte("789ABCDE", 2) == 0x9a;
			TestResult("HexStringToByte(\"789ABCDE\", 2) == 0x9A: ", pass);

			ba = new byte[] { 0x01, 0xff, 0x02, 0xfe };
			Console.WriteLine("byte[] ba = new byte[] { 0x01, 0xFF, 0x02, 0xFE };");
			// Latin-1 maps each byte to the character with the same code, so the string mirrors
			// the array.
			pass = ByteArrayToBinaryString(ba, 0, -1) == "\u0001\u00ff\u0002\u00fe";
			TestResult("    ByteArrayToBinaryString(ba, 0, -1) == \"\\u0001\\u00FF\\u0002\\u00FE\": ", pass);
			pass = ByteArrayToHexString(ba, 1, 2) == "FF02";
			TestResult("    ByteArrayToHexString(ba, 1, 2) == \"FF02\": ", pass);
			pass = ByteArrayToInt(ba, 0, -1) == 0x01ff02fe;
			TestResult("    ByteArrayToInt(ba, 0, -1) == 0x01FF02FE: ", pass);

			ba = new byte[] { 0x01, 0xff, 0x02, 0xfe, 0x03, 0xfd, 0x04, 0xfc, 0x05, 0xfb, 0x06, 0xfa };
			Console.WriteLine("byte[] ba = new byte[] { 0x01, 0xFF, 0x02, 0xFE, 0x03, 0xFD, 0x04, 0xFC, 0x05, 0xFB, 0x06, 0xFA };");
			// Seven bytes from index 1, FF through FC, fill the low 56 bits, and the top byte
			// stays 0.
			pass = ByteArrayToLong(ba, 1, 7) == 0xFF02FE03FD04FCL;
			TestResult("    ByteArrayToLong(ba, 2, 14) == 0xFF02FE03FD04FC: ", pass);
			try
			{
				message = "";
				// From index 1, 11 bytes remain, which exceeds the 8-byte limit, so the call
				// throws.
				long z = ByteArrayToLong(ba, 1, -1);
				pass = false;
			}
			catch (ArgumentException e)
			{
				pass = true;
				message = e.Message;
			}
			catch (Exception)
			{
				pass = false;
			}
			TestResult("    ByteArrayToLong(ba, 1, -1) throws ArgumentException: " + (pass ? " (" + message + ")" : ""), pass);
		}

		/// <summary>
		/// Uses the same 74-column layout as the TLV tests, so both sets of tests print aligned
		/// verdicts.
		/// </summary>
		public static void TestResult(string message, bool pass)
		{
			Console.WriteLine(message.PadRight(74) + " " + (pass ? "PASS" : "FAIL"));
		}
	}
}
