/*
 * Represents one tag-length-value element and parses it from a string in one of two forms: a
 * binary string with one character per byte value, or hex text with two characters per byte. Both
 * parsers advance a ref index past the element and past the zero padding on either side of it, so
 * calling them again and again walks through a message. A tag is one to three bytes, chosen by the
 * 0x1F marker and a continuation bit. A length is one byte, or a prefix from 0x81 to 0x84 followed
 * by one to four bytes. A parsed element gives its tag and value as hex, binary or integer,
 * compares by tag and value, and ToString writes it back as hex.
 */
namespace SELVARA.Console {

    using System;
    using System.Diagnostics;

    /// <summary>
    /// Holds one element as raw byte arrays; every string and number form is computed from those
    /// arrays on each property read, so nothing is cached.
    /// </summary>
    public class Tlv  {

        #region Instance variables

        /// <summary>
        /// Raw tag bytes, one to three of them when parsed; IntTag, IsTag and equality all read
        /// this through its hex or integer form.
        /// </summary>
        protected byte[] m_tag;
        /// <summary>
        /// Length as decoded from the length field, kept apart from m_value; IntValue, LongValue,
        /// BitOn and ToString consult this rather than the array size.
        /// </summary>
        protected int m_length;
        /// <summary>
        /// Raw value bytes; empty when the message ended right after the tag.
        /// </summary>
        protected byte[] m_value;

        #endregion Instance variables

        #region Properties

        /// <summary>
        /// The default tag form is hex text, so equality, hashing, IsTag(string) and ToString all
        /// work on hex.
        /// </summary>
        public string Tag {
            get { return this.HexStringTag; }
        }

        public string BinaryTag {
            get { return TypeConvert.ByteArrayToBinaryString(m_tag, 0, -1);}
        }

        public string HexStringTag {
            get { return TypeConvert.ByteArrayToHexString(m_tag, 0, -1);}
        }

        /// <summary>
        /// Tag bytes read as an integer, e.g. 9F27 gives 0x9F27; IsTag(int) compares against this.
        /// </summary>
        public int IntTag {
            get { return TypeConvert.ByteArrayToInt(m_tag, 0, -1);}
        }

        public int Length {    
            get {return m_length;}
        }

        /// <summary>
        /// The default value form is hex text, as with Tag.
        /// </summary>
        public string Value {
            get { return this.HexStringValue; }
        }

        public string BinaryValue {
            get { return TypeConvert.ByteArrayToBinaryString(m_value, 0, -1); }
        }

        public string HexStringValue {
            get { return TypeConvert.ByteArrayToHexString(m_value, 0, -1); }
        }

        /// <summary>
        /// Guards on the declared length, since more than four bytes cannot fit an int; value bytes
        /// 01 24 give 0x124.
        /// </summary>
        public int IntValue {
            get {
                if (m_length > 4) {
                    throw new InvalidOperationException ("Cannot call IntValue on a Tlv with length > 4 (length = " + m_length + ")");
                }           
                return TypeConvert.ByteArrayToInt(m_value, 0, -1);
            }
        }

        /// <summary>
        /// Same guard for eight bytes, the width of a long.
        /// </summary>
        public long LongValue {
            get {
                if (m_length > 8) {
                    throw new InvalidOperationException ("Cannot call LongValue on a Tlv with length > 8 (length = " + m_length + ")");
                }           
                return TypeConvert.ByteArrayToLong(m_value, 0, -1);
            }
        }

        #endregion Properties

        #region Static methods

        /// <summary>
        /// Reads one element at index from a string whose characters each hold one byte value; on
        /// success index ends past the element and any zero bytes after it. On failure it returns
        /// null and sets parseError, except when the message stops right after the tag: then it
        /// returns a tag-only element with length 0 and still sets parseError, so callers must
        /// check parseError and not only the result.
        /// </summary>
        public static Tlv ParseTLVFromBinaryString(string binaryMessage, ref int index, out string parseError) {

            parseError = "";        
            parseError = null;
            
            // Nothing is left to read; index is returned unchanged.
            if (index >= binaryMessage.Length) {
                parseError = "index >= length of string.  No TLV data to read";
                return null;
            }
            
            // Leading zero characters are padding between elements and are skipped before the tag.
            int test = binaryMessage[index];
            
            while (test == 0 && index < binaryMessage.Length) {
                index++;
                // The read is guarded so the loop can reach the end without indexing past the
                // string.
                test = index < binaryMessage.Length ? binaryMessage[index] : 0;
            }

            if (index >= binaryMessage.Length) {
                parseError = "There were only null bytes - No TLV data to read.";
                return null;
            }           

            // A character above 255 cannot stand for a byte.
            if (test < 0 || test > 255) {
                parseError = "Binary string character '" + TypeConvert.BinaryStringToHexString(binaryMessage, index, 1) + "' is out of range";
                return null;
            }

            int tagLength;
            
            // Low five bits all set (0x1F) mark a multi-byte tag, and the next byte carries on to
            // a third only when its top bit is set. For 9F 27: 0x9F & 0x1F is 0x1F and 0x27 has
            // its top bit clear, so the tag is two bytes.
            if ((test & 31) == 31) {
                // A multi-byte marker with no byte after it is a truncated tag.
                if (binaryMessage.Length <= index + 1) {
                    parseError = "Reached end of message in mid-TLV tag.  Last byte was " + TypeConvert.BinaryStringToHexString(binaryMessage, index, 1);
                    return null;
                }               
                byte next = (byte) binaryMessage[index + 1];
                if ((next & 128) == 128) {
                    if (binaryMessage.Length <= index + 2) {
                        parseError = "Reached end of message in mid-TLV tag.  Last byte was " + TypeConvert.BinaryStringToHexString(binaryMessage, index, 2);
                        return null;
                    }
                    // Tags stop at three bytes; the third byte's top bit is not examined.
                    tagLength = 3;
                }
                else {
                    tagLength = 2;
                }
            }
            else {
                tagLength = 1;
            }

            // The tag is cut out as raw characters for the constructor, and index moves past it
            // before the length is read.
            string tag = binaryMessage.Substring(index, tagLength);
            index += tagLength;

            // Hex form of the tag, used only in error messages.
            string tag2 = TypeConvert.BinaryStringToHexString(tag, 0, -1);

            // Message ends right after the tag: a tag-only element is returned with parseError
            // set, and index stays after the tag.
            if (binaryMessage.Length <= index) {
                parseError = "Reached end of message before reading TLV length.  Tag was " + tag2;
                return new Tlv(tag, 0, "");
            }
            
            // A first length byte from 0x81 to 0x84 says how many following bytes (1 to 4) hold
            // the length; any other value, 0x80 and 0x85 upward included, is the length itself.
            // E.g. 81 01 gives length 1 and 82 00 02 gives 2.
            int length = TypeConvert.BinaryStringToInt(binaryMessage, index, 1);
            index++;
            
            if (length == 0x81) {
                length = TypeConvert.BinaryStringToInt(binaryMessage, index, 1);
                index++;
            }
            else if (length == 0x82) {
                length = TypeConvert.BinaryStringToInt(binaryMessage, index, 2);
                index += 2;
            }
            else if (length == 0x83) {
                length = TypeConvert.BinaryStringToInt(binaryMessage, index, 3);
                index += 3;
            }
            else if (length == 0x84) {
                length = TypeConvert.BinaryStringToInt(binaryMessage, index, 4);
                index += 4;
            }

            // The whole value must be present; if it is short, null is returned and index stays
            // after the length field.
            if (binaryMessage.Length < index + length) {
                parseError = "Reached end of message in mid-TLV value.  (Got " + (binaryMessage.Length - index) + " of " + length + " bytes.  Tag was " + tag2;
                return null;
            }

            // The value is taken as raw characters and index moves past it.
            Tlv tlv = new Tlv(tag, length, binaryMessage.Substring(index, length));
            index += length;

            // Trailing zero padding is consumed so that after the last element index equals the
            // string length, which Test asserts.
            while(index < binaryMessage.Length && binaryMessage[index] == 0) {
                index++;
            }

            return tlv;
        }

        /// <summary>
        /// Same parse with the error text thrown away; a null result or a tag-only element with
        /// length 0 is then the only sign of trouble.
        /// </summary>
        public static Tlv ParseTLVFromBinaryString(string binaryMessage, ref int index) {
            string dummy;         
            return ParseTLVFromBinaryString(binaryMessage, ref index, out dummy);
        }

        /// <summary>
        /// Hex-text counterpart of the binary parser: each byte takes two characters, so index
        /// steps, tag length and value length in characters are twice their byte counts, and the
        /// tag and value are turned into one-character-per-byte form before the constructor. Any
        /// ArgumentException raised while converting is caught, and its message is returned as
        /// parseError with a null result.
        /// </summary>
        public static Tlv ParseTLVFromHexString(string hexString, ref int index, out string parseError) {
            
            parseError = "";        
            parseError = null;
            
            if (index >= hexString.Length) {
                parseError = "index >= length of string.  No TLV data to read";
                return null;
            }

            try {

                // Leading 00 pairs are skipped two characters at a time.
                byte test = TypeConvert.HexStringToByte(hexString, index);
              
                while (test == 0 && (index + 1) < hexString.Length) {
                    index += 2;
                    test = TypeConvert.HexStringToByte(hexString, index);
                }

                if (index >= hexString.Length) {
                    parseError = "There were only null bytes - No TLV data to read.";
                    return null;
                }

                int tagLength;
                // Same tag rule as the binary parser, with tagLength counted in characters: 2, 4
                // or 6.
                if ((test & 31) == 31) {
                    // The second tag byte starts at index + 2; if the string ends there, the tag
                    // is truncated.
                    if (hexString.Length <= index + 2) {
                        parseError = "Reached end of message in mid-TLV tag.  Last byte was " + hexString.Substring(index, 1);
                        return null;
                    }               
                    byte next = TypeConvert.HexStringToByte(hexString, index + 2);
                    if ((next & 128) == 128) {
                        if (hexString.Length <= index + 4) {
                            parseError = "Reached end of message in mid-TLV tag.  Last byte was " + hexString.Substring(index + 2, 1);
                            return null;
                        }
                        tagLength = 6;
                    }
                    else {
                        tagLength = 4;
                    }
                }
                else {
                    tagLength = 2;
                }

                // The tag's hex text becomes binary-string form for the constructor; tag2 turns it
                // back into hex for messages.
                string tag = TypeConvert.HexStringToBinaryString(hexString, index, tagLength);
                index += tagLength;

                string tag2 = TypeConvert.BinaryStringToHexString(tag, 0, -1);

                if (hexString.Length <= index) {
                    parseError = "Reached end of message before reading TLV length.  Tag was " + tag2;
                    return new Tlv(tag, 0, "");
                }
                
                // The length byte is read from two hex characters, and for 0x81 to 0x84 the next
                // 2, 4, 6 or 8 characters hold the length. In 9F278101805F2A..., the bytes 81 01
                // give length 1.
                int length = TypeConvert.HexStringToInt(hexString, index, 2);
                index += 2;
                
                if (length == 0x81) {
                    length = TypeConvert.HexStringToInt(hexString, index, 2);
                    index += 2;
                }
                else if (length == 0x82) {
                    length = TypeConvert.HexStringToInt(hexString, index, 4);
                    index += 4;
                }
                else if (length == 0x83) {
                    length = TypeConvert.HexStringToInt(hexString, index, 6);
                    index += 6;
                }
                else if (length == 0x84) {
                    length = TypeConvert.HexStringToInt(hexString, index, 8);
                    index += 8;
                }

                // length counts bytes, so the value needs length*2 hex characters.
                if (hexString.Length < index + length*2) {
                    parseError = "Reached end of message in mid-TLV value.  (Got " + (hexString.Length - index) + " of " + length + " bytes.  Tag was " + tag2;
                    return null;
                }

                Tlv tlv = new Tlv(tag, length, TypeConvert.HexStringToBinaryString(hexString, index, length*2));
                index += length*2;

                // Trailing 00 pairs are consumed; a single leftover character stays in place.
                while((index + 1) < hexString.Length && hexString.Substring(index, 2) == "00") {
                    index += 2;
                }
                return tlv;

            } catch (ArgumentException exception) {
                parseError = exception.Message;
                return null;
            }
        }

        /// <summary>
        /// Same parse with the error text thrown away.
        /// </summary>
        public static Tlv ParseTLVFromHexString(string hexString, ref int index) {
            string dummy;         
            return ParseTLVFromHexString(hexString, ref index, out dummy);
        }

        /// <summary>
        /// Self-check that prints PASS or FAIL for each property. Each case parses two elements in
        /// a row, asserts the index has reached the end, then parses the first again from index 0
        /// to check == against the earlier result. hexM2 holds the same elements as hexM with
        /// long-form lengths, and ToString writes the shortest length form, so the same
        /// expectations, 9F270180 included, apply to both.
        /// </summary>
        public static void Test() {

            // Parses as tag 9F27, length 01, value 80, then tag 5F2A, length 02, value 0124; the
            // index ends at 18, the string length.
            string hexM = "9F2701805F2A020124";
            string binM = "";
            
            // The same two elements with lengths written as 81 01 and 82 00 02.
            string hexM2 = "9F278101805F2A8200020124";
            string binM2 = "";

            for (int i = 0; i <= 3; i++) {
                
                int index = 0;

                Tlv tlv1 = null, tlv2 = null, tlv3 = null;

                string error;
                
                if (i == 0) {
                    tlv1 = Tlv.ParseTLVFromHexString(hexM, ref index, out error);
                    tlv2 = Tlv.ParseTLVFromHexString(hexM, ref index, out error);
                    Debug.Assert(index == hexM.Length);
                    index = 0;
                    tlv3 = Tlv.ParseTLVFromHexString(hexM, ref index, out error);
                }
                else if (i == 1) {
                    tlv1 = Tlv.ParseTLVFromBinaryString(binM, ref index, out error);
                    tlv2 = Tlv.ParseTLVFromBinaryString(binM, ref index, out error);
                    Debug.Assert(index == binM.Length);
                    index = 0;
                    tlv3 = Tlv.ParseTLVFromBinaryString(binM, ref index, out error);
                }
                else if (i == 2) {
                    tlv1 = Tlv.ParseTLVFromHexString(hexM2, ref index, out error);
                    tlv2 = Tlv.ParseTLVFromHexString(hexM2, ref index, out error);
                    Debug.Assert(index == hexM2.Length);
                    index = 0;
                    tlv3 = Tlv.ParseTLVFromHexString(hexM2, ref index, out error);
                }
                else if (i == 3) {
                    tlv1 = Tlv.ParseTLVFromBinaryString(binM2, ref index, out error);
                    tlv2 = Tlv.ParseTLVFromBinaryString(binM2, ref index, out error);
                    Debug.Assert(index == binM2.Length);
                    index = 0;
                    tlv3 = Tlv.ParseTLVFromBinaryString(binM2, ref index, out error);
                }


                System.Console.WriteLine("Test #" + i);

                bool result;

                if (tlv1 != null) {
                    result = (tlv1.Tag == "9F27");
                    System.Console.WriteLine("tlv1.Tag == \"9F27\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BinaryTag == "\u009f\u0027");
                    System.Console.WriteLine("tlv1.BinaryTag == \"\\u009f\\u0027\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.HexStringTag == "9F27");
                    System.Console.WriteLine("tlv1.HexStringTag == \"9F27\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.IntTag == 0x9F27);
                    System.Console.WriteLine("tlv1.IntTag == 0x9F27: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.Length == 1);
                    System.Console.WriteLine("tlv1.Length == 1: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.Value == "80");
                    System.Console.WriteLine("tlv1.Value == \"80\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BinaryValue == "\u0080");
                    System.Console.WriteLine("tlv1.BinaryValue == \"\\u0080\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.HexStringValue == "80");
                    System.Console.WriteLine("tlv1.HexStringValue == \"80\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.IntValue == 0x80);
                    System.Console.WriteLine("tlv1.IntValue == 0x80: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.ToString() == "9F270180");
                    System.Console.WriteLine("tlv1.ToString() == \"9F270180\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));

                    result = (tlv1.IsTag("9F27") == true);
                    System.Console.WriteLine("tlv1.IsTag(\"9F27\") == true: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.IsTag("9F2701") == false);
                    System.Console.WriteLine("tlv1.IsTag(\"9F2701\") == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.IsTag(0x9F27));
                    System.Console.WriteLine("tlv1.IsTag(0x9F27): ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = !(tlv1.IsTag(0x9F));
                    System.Console.WriteLine("IsTag(0x9F) == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));

                    // Value 0x80 has only its leftmost bit set: absolute bit 0, which is byte 1
                    // bit 8, is on, and every other bit tested is off.
                    result = (tlv1.BitOn(0) == true);
                    System.Console.WriteLine("tlv1.BitOn(0) == true: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BitOn(1) != true);
                    System.Console.WriteLine("tlv1.BitOn(1) == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BitOn(7) != true);
                    System.Console.WriteLine("tlv1.BitOn(7) == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BitOn(1, 8) == true);
                    System.Console.WriteLine("tlv1.BitOn(1, 8) == true: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BitOn(1, 7) != true);
                    System.Console.WriteLine("tlv1.BitOn(1, 7) == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv1.BitOn(1, 1) != true);
                    System.Console.WriteLine("tlv1.BitOn(1, 1) == false: ".PadRight(74) + " " + (result ? "PASS" : "FAIL")); 
                }

                if (tlv2 != null) {
                    result = (tlv2.Tag == "5F2A");
                    System.Console.WriteLine("tlv2.Tag == \"5F2A\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.BinaryTag == "\u005f\u002a");
                    System.Console.WriteLine("tlv2.BinaryTag == \"\\u005f\\u002a\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.HexStringTag == "5F2A");
                    System.Console.WriteLine("tlv2.HexStringTag == \"5F2A\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.IntTag == 0x5F2A);
                    System.Console.WriteLine("tlv2.IntTag == 0x5F2A: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.Length == 2);
                    System.Console.WriteLine("tlv2.Length == 2: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.Value == "0124");
                    System.Console.WriteLine("tlv2.Value == \"0124\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.BinaryValue == "\u0001\u0024");
                    System.Console.WriteLine("tlv2.BinaryValue == \"\\u0001\\u0024\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.HexStringValue == "0124");
                    System.Console.WriteLine("tlv2.HexStringValue == \"0124\": ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                    result = (tlv2.IntValue == 0x124);
                    System.Console.WriteLine("tlv2.IntValue == 0x124: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));
                }

                // == compares tag and value text, so two separately parsed objects with the same
                // content count as equal.
                result = (tlv1 == tlv3);
                System.Console.WriteLine("tlv1 == tlv3: ".PadRight(74) + " " + (result ? "PASS" : "FAIL"));

                System.Console.WriteLine();
            }
        }

        /// <summary>
        /// Prints one padded result line in the same layout Test writes inline.
        /// </summary>
        public static void TestResult(string message, bool pass) {
            System.Console.WriteLine(message.PadRight(74) + " " + (pass ? "PASS" : "FAIL"));
        }        

        #endregion Static methods

        #region Constructors

        /// <summary>
        /// Both strings are in one-character-per-byte form; length is stored as given rather than
        /// derived from binaryValue.
        /// </summary>
        public Tlv (string binaryTag, int length, string binaryValue) {
            m_tag = TypeConvert.BinaryStringToByteArray(binaryTag, 0, -1);
            m_length = length;
            m_value = TypeConvert.BinaryStringToByteArray(binaryValue, 0, -1);
        }

        #endregion
        
        #region Overridden methods

        /// <summary>
        /// Equality uses the tag and value hex only, and m_length is not compared; GetHashCode
        /// combines the same two strings, so equal objects hash alike.
        /// </summary>
        public override bool Equals(object obj) {
            Tlv tlv = obj as Tlv;
            return (tlv != null && this.Tag == tlv.Tag && this.Value == tlv.Value);
        }

        /// <summary>
        /// Typed overload with the same rule, without the cast.
        /// </summary>
        public bool Equals(Tlv tlv) {
            return (tlv != null && this.Tag == tlv.Tag && this.Value == tlv.Value);
        }

        /// <summary>
        /// XOR of the hex-string hashes of tag and value, the same fields Equals compares.
        /// </summary>
        public override int GetHashCode () {
            return this.Tag.GetHashCode() ^ this.Value.GetHashCode();
        }

        /// <summary>
        /// Casting to object in the null checks below keeps this operator from calling itself.
        /// </summary>
        public static bool operator == (Tlv a, Tlv b) {
            //If both are null, or both are same instance, return true.
            if (ReferenceEquals(a, b)) {
                return true;
            }

            //If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null)) {
                return false;
            }

            return (a.Tag == b.Tag && a.Value == b.Value);
        }    

        public static bool operator != (Tlv a, Tlv b) {
            return !(a == b);
        }

        /// <summary>
        /// Writes the element as hex text: tag, then the length in its shortest form, then the
        /// value. Lengths under 128 take one byte; 128 to 255 take 81 plus one byte; up to 65535
        /// take 82 plus two; up to 16777215 take 83 plus three; larger ones take 84 plus four.
        /// Length 300 gives 82012C, and tag 9F27 with value 80 gives 9F270180.
        /// </summary>
        public override string ToString() {

            string encLen;

            if (this.Length > 16777215) {
                encLen = "84" + this.Length.ToString("X8");
            }
            else if (this.Length > 65535) {
                encLen = "83" + this.Length.ToString("X6");
            }
            else if (this.Length > 255) {
                encLen = "82" + this.Length.ToString("X4");
            }
            else if (this.Length >= 128) {
                encLen = "81" + this.Length.ToString("X2");
            }
            else {
                encLen = this.Length.ToString("X2");
            }

            return this.Tag + encLen + this.Value; 
        }



        #endregion Overridden methods

        #region Object methods

        /// <summary>
        /// The argument is uppercased and must match the whole hex tag, so 9f27 matches while
        /// 9F2701 and 9F do not.
        /// </summary>
        public bool IsTag(string hexString) {
            return this.Tag == hexString.ToUpper() ;
        }

        /// <summary>
        /// Compares integer tag forms: 0x9F27 matches tag 9F27, and 0x9F does not.
        /// </summary>
        public bool IsTag(int intTag) {
            return this.IntTag == intTag;
        }

       
        /// <summary>
        /// Absolute bit 0 is the most significant bit of the first value byte, so the byte is n/8
        /// and the shift is 7 - n%8; n = 9 gives byte 1 and shift 6. Bits past the declared length
        /// read as off instead of indexing beyond the value.
        /// </summary>
        private bool BitOn (int absoluteBitNumber) {
            //absoluteBitNumber for a 3-byte wide bit mask is: 0 - 23 (2^3 * 3)
  
            int byteNumber = (int) (absoluteBitNumber / 8);
            int bitNumber = 7 - (int) (absoluteBitNumber % 8);
  
            if (byteNumber >= m_length) {
                return false;           
            }

            byte b = m_value[byteNumber];
            return (((b >> bitNumber) & 1) == 1);
        }  
        
        /// <summary>
        /// Converts byte and bit numbering to absolute: byte 1 bit 8 gives 0, byte 1 bit 1 gives 7,
        /// and byte 2 bit 8 gives 8.
        /// </summary>
        private bool BitOn (int byteNumber, int bitNumber) {
            //Bit 8 is the leftmost, most significant bit
            //byteNumber is 1-based

            return BitOn((byteNumber - 1) * 8 + (8 - bitNumber));
        }  
        
        #endregion
    }
}
