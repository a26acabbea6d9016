/*
 * Holds a parsed sequence of TLV elements as a list and answers lookups on it by tag, given either
 * as a hex string or as an integer. The two static parsers walk an input from a start index and
 * pass that index by reference to the element parser, so each call moves it past one element. They
 * return the whole list, or null as soon as one element fails. Every lookup scans the list in
 * order and leaves tag matching to Tlv.IsTag, so single-result lookups return the first match, and
 * repeated tags are reached only through GetTlvs and TlvCount. Test prints PASS or FAIL lines for
 * a set of sample messages.
 */
namespace SELVARA.Console
{
using System;
using System.Collections.Generic;

/// <summary>
/// Deriving from List&lt;Tlv&gt; keeps elements in the order they were parsed, and exposes Add,
/// Count and integer indexing directly.
/// </summary>
public class TlvCollection : List<Tlv>
{
	/// <summary>
	/// The string indexer is an alias for GetTlv(string). It returns the first element with that
	/// tag, or null when none matches, whereas the inherited integer indexer throws when out of
	/// range.
	/// </summary>
	public Tlv this[string hexStringTag] { get { return GetTlv(hexStringTag); } }

	/// <summary>
	/// Compares Tag strings with the dictionary's default case-sensitive string comparison, not
	/// through IsTag as the lookups do. It returns true at the first repeat: with tags 9F27, 5F2A,
	/// 9F27 it stops at the third element. An empty collection yields false.
	/// </summary>
	public bool DuplicateTagsExist
	{
		get
		{
			Dictionary<string, bool> count = new Dictionary<string, bool>();
			foreach (Tlv tlv in this)
			{
				if (count.ContainsKey(tlv.Tag))
					return true;
				else
					count[tlv.Tag] = true;
			}
			return false;
		}
	}

	/// <summary>
	/// Parses consecutive elements from a string of byte-valued characters, starting at index.
	/// parseError is whatever the last parse call set, so on a null return it describes the element
	/// that failed.
	/// </summary>
	public static TlvCollection ParseTLVsFromBinaryString(string binaryMessage, int index, out string parseError)
	{
		TlvCollection tlvs = new TlvCollection();
		// The first element is parsed before the loop, so one parse attempt is made even when
		// index is already at or past the end of the input.
		Tlv tlv = Tlv.ParseTLVFromBinaryString(binaryMessage, ref index, out parseError);
		// The end check runs only after a successful parse. When the element just read ends
		// exactly at the end of the input, the loop exits with it still pending, and it is added
		// below.
		while (tlv != null && index < binaryMessage.Length)
		{
			tlvs.Add(tlv);
			tlv = Tlv.ParseTLVFromBinaryString(binaryMessage, ref index, out parseError);
		}
		// A failure at any position discards every element parsed so far, so callers get null
		// rather than a partial list.
		if (tlv == null)
			return null;

		tlvs.Add(tlv);
		return tlvs;
	}

	/// <summary>
	/// For callers that need only the collection: the error text is dropped, so a failure shows
	/// only as a null result.
	/// </summary>
	public static TlvCollection ParseTLVsFromBinaryString(string binaryMessage, int index)
	{
		string parseError;
		return ParseTLVsFromBinaryString(binaryMessage, index, out parseError);
	}

	/// <summary>
	/// Same walk as the binary parser but over hexadecimal text, so index and the end check count
	/// hex characters, two for each byte of the message.
	/// </summary>
	public static TlvCollection ParseTLVsFromHexString(string hexString, int index, out string parseError)
	{
		TlvCollection tlvs = new TlvCollection();
		Tlv tlv = Tlv.ParseTLVFromHexString(hexString, ref index, out parseError);
		while (tlv != null && index < hexString.Length)
		{
			tlvs.Add(tlv);
			tlv = Tlv.ParseTLVFromHexString(hexString, ref index, out parseError);
		}
		if (tlv == null)
			return null;

		tlvs.Add(tlv);
		return tlvs;
	}

	public static TlvCollection ParseTLVsFromHexString(string hexString, int index)
	{
		string parseError;
		return ParseTLVsFromHexString(hexString, index, out parseError);
	}

	/// <summary>
	/// Runs the sample messages through both parsers and prints a labelled result for each check.
	/// Failures appear only as printed FAIL lines, so results must be read from the console output.
	/// </summary>
	public static void Test()
	{
		string message;
		bool pass;
		TlvCollection tlvs = null;

		// The samples encode the same two elements, 9F27 with value 80 and 5F2A with value 0124,
		// in different forms. These are: after a three-character prefix, as raw byte characters,
		// with lengths written as 8101 and 820002 instead of 01 and 02, in mixed case, and padded
		// with 00 bytes before, between and after.
		string tlvBinaryMessage1 = "xxx9F2701805F2A020124";
		string tlvBinaryMessage2 = "\x9f\x27\x01\x80\x5f\x2a\x02\x01\x24";
		string tlvHexStringMessage1 = "9F278101805F2A8200020124";
		string tlvHexStringMessage2 = "9F2701805f2a020124";
		string tlvHexStringMessage3 = "0000009F270180005F2A02012400000000";
		string tlvHexStringMessage4 = "9F2701805f2a020124";

		// Each of the six passes picks one parser and one start index; cases 3 and 5 hand hex text
		// to the binary parser. tlvs is reassigned on every pass, and the checks are skipped when
		// the parse returned null.
		for (int i = 0; i < 6; ++i)
		{
			if (i == 0)
				tlvs = ParseTLVsFromHexString(tlvBinaryMessage1, 3, out message);
			else if (i == 1)
				tlvs = ParseTLVsFromBinaryString(tlvBinaryMessage2, 3, out message);
			else if (i == 2)
				tlvs = ParseTLVsFromHexString(tlvHexStringMessage1, 0, out message);
			else if (i == 3)
				tlvs = ParseTLVsFromBinaryString(tlvHexStringMessage2, 0, out message);
			else if (i == 4)
				tlvs = ParseTLVsFromHexString(tlvHexStringMessage3, 0, out message);
			else if (i == 5)
				tlvs = ParseTLVsFromBinaryString(tlvHexStringMessage4, 0, out message);
			Console.WriteLine("Test #" + i);
			if (tlvs != null)
			{
				// The expectations include that the string and integer lookups return the same
				// element, and that lower-case tags such as 5f2a and 5F2a find the element stored
				// as 5F2A.
				pass = tlvs["9F27"].Tag == "9F27";
				TestResult("tlvs[\"9F27\"].Tag == \"9F27\": ", pass);
				pass = tlvs["9F27"].BinaryTag == "\u009f\u0027";
				TestResult("tlvs[\"9F27\"].BinaryTag == \"\\u009f\\u0027\": ", pass);
				pass = tlvs.GetTlv("9F27").HexStringTag == "9F27";
				TestResult("tlvs.GetTlv(\"9F27\").HexStringTag == \"9F27\": ", pass);
				pass = tlvs.GetTlv(0x9F27).IntTag == 0x9F27;
				TestResult("tlvs.GetTlv(0x9F27).IntTag == 0x9F27: ", pass);
				pass = tlvs["9F27"].Length == 1;
				TestResult("tlvs[\"9F27\"].Length == 1: ", pass);
				pass = tlvs["9F27"] == tlvs.GetTlv("9F27");
				TestResult("tlvs[\"9F27\"] == tlvs.GetTlv(\"9F27\"): ", pass);
				pass = tlvs.GetTlv("9F27") == tlvs.GetTlv(0x9F27);
				TestResult("tlvs.GetTlv(\"9F27\") == tlvs.GetTlv(0x9F27): ", pass);
				pass = tlvs["9F27"].Value == "80";
				TestResult("tlvs[\"9F27\"].Value == \"80\": ", pass);
				pass = tlvs["9F27"].BinaryValue == "\u0080";
				TestResult("tlvs[\"9F27\"].BinaryValue == \"\\u0080\": ", pass);
				pass = tlvs["9F27"].HexStringValue == "80";
				TestResult("tlvs[\"9F27\"].HexStringValue == \"80\": ", pass);
				pass = tlvs["9F27"].IntValue == 0x80;
				TestResult("tlvs[\"9F27\"].IntValue == 0x80: ", pass);
				pass = tlvs["9F27"].ToString() == "9F270180";
				TestResult("tlvs[\"9F27\"].ToString() == \"9F270180\": ", pass);
				pass = tlvs["5F2A"].Tag == "5F2A";
				TestResult("tlvs[\"5F2A\"].Tag == \"5F2A\": ", pass);
				pass = tlvs.GetTlv("5f2a").Length == 2;
				TestResult("tlvs.GetTlv(\"5f2a\").Length == 2: ", pass);
				pass = tlvs.GetValue("5F2a") == "0124";
				TestResult("tlvs.GetValue(\"5F2a\") == \"0124\": ", pass);
			}
			Console.WriteLine();
		}
		// Compare tlvs check
		TlvCollection tlvs1 = ParseTLVsFromHexString(tlvBinaryMessage1, 3, out message);
		TlvCollection tlvs2 = ParseTLVsFromBinaryString(tlvBinaryMessage2, 3, out message);
		TlvCollection tlvs3 = ParseTLVsFromHexString(tlvHexStringMessage1, 0, out message);
		TlvCollection tlvs4 = ParseTLVsFromBinaryString(tlvHexStringMessage2, 0, out message);
		pass = tlvs1["9F27"] == tlvs2.GetTlv(0x9F27);
		TestResult("tlvs1[\"9F27\"] == tlvs2.GetTlv(0x9F27): ", pass);
		pass = tlvs3.GetTlv("9F27") == tlvs4.GetTlv(0x9F27);
		TestResult("tlvs3.GetTlv(\"9F27\") == tlvs4.GetTlv(0x9F27): ", pass);
		pass = tlvs3["9F27"] == tlvs2.GetTlv(0x9F27);
		TestResult("tlvs3[\"9F27\"] == tlvs2.GetTlv(0x9F27): ", pass);
		// Step 7 TLV value from mPed Authorisation response test
		string step7AuthResponseTlvHex = "";
		tlvs = ParseTLVsFromBinaryString(step7AuthResponseTlvHex, 7, out message);
		pass = tlvs.Count == 9;
		TestResult("tlvs.Count == 9: ", pass);
		pass = tlvs.TlvCount("C2") == 2;
		TestResult("tlvs.TlvCount(\"C2\") == 2: ", pass);
		pass = tlvs.GetTlvs("C2").Count == 2;
		TestResult("tlvs.Tlvs(\"C2\").Count == 2: ", pass);
		pass = tlvs.GetTlvs("C2")[0].Value == "00";
		TestResult("tlvs.Tlvs(\"C2\")[0].Value == \"00\": ", pass);
		pass = tlvs.GetTlvs("C2")[1].Value == "00";
		TestResult("tlvs.Tlvs(\"C2\")[1].Value == \"00\": ", pass);
		pass = tlvs.HasTag("e2");
		TestResult("tlvs.HasTag(\"e2\"): ", pass);
		// The value of e2 is passed back to the hex parser from index 0, so its contents are read
		// as a nested sequence of elements, expected to number 16.
		string e2Val = tlvs["e2"].Value;
		tlvs1 = ParseTLVsFromHexString(e2Val, 0, out message);
		pass = tlvs1.Count == 16;
		TestResult("tlvs1.Count == 16: ", pass);
		// The same kind of response in hex text form. Starting at index 14 skips 14 hex
		// characters, which is 7 bytes and matches the index 7 used with the binary form.
		step7AuthResponseTlvHex = "433333303000AEC20181C158C437EB75A5AC2C36EA4F53AAD3CB84640839708D612FA7B39E339C120B257B5FCFF36ABB05A715C1FFAA627C854BFFD8977AA89E8A6EEE8E8276C65C48756DBB5FF788C05756728BF44FC552CA0A52FFAB26CD0A1E5DF13C1D8A3AFB158E7F477630F4D730A0643096CF961027A15CBBA22B5B247F899DD426006BFDA4AAC5CA5F3556B3E9CDF7401A0046B49593790EA968B646A2795227D7E8FBC44927A6BC24C4992AFCB96829";
		tlvs2 = ParseTLVsFromHexString(step7AuthResponseTlvHex, 14, out message);
		pass = tlvs2.Count == 9;
		TestResult("tlvs2.Count == 9: ", pass);
		pass = tlvs2.TlvCount("C2") == 2;
		TestResult("tlvs2.TlvCount(\"C2\") == 2: ", pass);
		pass = tlvs2.GetTlvs("C2").Count == 2;
		TestResult("tlvs2.Tlvs(\"C2\").Count == 2: ", pass);
		pass = tlvs2.GetTlvs("C2")[0].Value == "00";
		TestResult("tlvs2.Tlvs(\"C2\")[0].Value == \"00\": ", pass);
		pass = tlvs2.GetTlvs("C2")[1].Value == "00";
		TestResult("tlvs2.Tlvs(\"C2\")[1].Value == \"00\": ", pass);
		pass = tlvs2.HasTag("e2");
		TestResult("tlvs2.HasTag(\"e2\"): ", pass);
		e2Val = tlvs2["e2"].Value;
		tlvs3 = ParseTLVsFromHexString(e2Val, 0, out message);
		pass = tlvs3.Count == 16;
		TestResult("tlvs3.Count == 16: ", pass);
	}

	/// <summary>
	/// Pads the label to 74 characters so the verdicts line up in a column. Longer labels are
	/// printed whole, which pushes their verdict further right.
	/// </summary>
	public static void TestResult(string message, bool pass)
	{
		Console.WriteLine(message.PadRight(74) + " " + (pass ? "PASS" : "FAIL"));
	}

	/// <summary>
	/// Stops at the first element for which IsTag reports a match; an empty collection returns
	/// false.
	/// </summary>
	public bool HasTag(string hexStringTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(hexStringTag))
				return true;
		}
		return false;
	}

	public bool HasTag(int intTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(intTag))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first match in list order, or null, so callers that dereference the result must
	/// first handle a missing tag.
	/// </summary>
	public Tlv GetTlv(string hexStringTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(hexStringTag))
				return tlv;
		}
		return null;
	}

	public Tlv GetTlv(int intTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(intTag))
				return tlv;
		}
		return null;
	}

	/// <summary>
	/// The list is created only on the first hit, so this returns null rather than an empty list
	/// when nothing matches. Callers that read Count must check for null first.
	/// </summary>
	public List<Tlv> GetTlvs(string hexStringTag)
	{
		List<Tlv> tlvs = null;
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(hexStringTag))
			{
				if (tlvs == null)
					tlvs = new List<Tlv>();
				tlvs.Add(tlv);
			}
		}
		return tlvs;
	}

	public List<Tlv> GetTlvs(int intTag)
	{
		List<Tlv> tlvs = null;
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(intTag))
			{
				if (tlvs == null)
					tlvs = new List<Tlv>();
				tlvs.Add(tlv);
			}
		}
		return tlvs;
	}

	/// <summary>
	/// Counts every matching element, so a repeated tag, such as the two C2 elements the test
	/// expects, counts twice; an absent tag gives 0.
	/// </summary>
	public int TlvCount(string hexStringTag)
	{
		int count = 0;
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(hexStringTag))
				count++;
		}
		return count;
	}

	public int TlvCount(int intTag)
	{
		int count = 0;
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(intTag))
				count++;
		}
		return count;
	}

	/// <summary>
	/// Value of the first matching element only, or null when the tag is absent; later duplicates
	/// are reachable only through GetTlvs.
	/// </summary>
	public string GetValue(string hexStringTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(hexStringTag))
				return tlv.Value;
		}
		return null;
	}

	public string GetValue(int intTag)
	{
		foreach (Tlv tlv in this)
		{
			if (tlv.IsTag(intTag))
				return tlv.Value;
		}
		return null;
	}
}

}
