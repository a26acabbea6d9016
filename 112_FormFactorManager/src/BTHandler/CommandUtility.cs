/*
 * Builds the hex-encoded command frames sent to a card reader device and parses the hex responses
 * it returns. Most builders assemble command text, turn each character into two hex digits with
 * StringToHex, and wrap it as "02" + payload + LRC, where the payload ends in character 3 and LRC
 * XORs the payload's bytes. BuildE355ComRequest instead wraps a hex payload in an FF5A64 header
 * and a channel field, then appends a CRC-16 from ComputeCRC. On the parsing side, GetTLVvalue
 * walks tag-length-value data through ReadTagData into ClientSessionManager.Instance.EMVtagInfo,
 * which CheckforEMVPin reads later, so tag parsing must run first; ParsePlainblogData extracts
 * card track text.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.IO.Ports;
using FormFactorManager.BTHandler;

namespace FormFactorManager.BTHandler
{
    public static class CommandUtility
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Writes each character's UTF-16 code as uppercase hex padded to two digits, so "C30"
        /// becomes "433330". A character above 0xFF gives three or four digits, so input is
        /// expected to hold only codes up to 0xFF to keep the two-digits-per-byte layout every
        /// builder relies on.
        /// </summary>
        public static string StringToHex(string strCmd)
        {
            return string.Join("", strCmd.Select(c => ((int)c).ToString("X2")));
        }

        /// <summary>
        /// Prefixes cmd, which is already hex, with the FF5A64 header and the channel text run
        /// through UtilsMethods.StringToHex. It then appends a four-digit CRC computed over
        /// everything before it, header included.
        /// </summary>
        public static string BuildE355ComRequest(string cmd, string channel)
        {
            string strCmdHeader = @"FF5A64";
            string strCmd = string.Empty;
            // Channels "2" and "5" also carry the payload byte count, cmd.Length / 2 as four hex
            // digits: a 24-digit cmd gives "000C", and that text is itself passed through
            // UtilsMethods.StringToHex before insertion. Other channels get no length field.
            if (channel == @"2" || channel == @"5")
            {
                strCmd = strCmdHeader + ServiceManager.UtilityManager.UtilsMethods.StringToHex(channel) + ServiceManager.UtilityManager.UtilsMethods.StringToHex((cmd.Length / 2).ToString(@"X4")) + cmd;
            }
            else
            {
                strCmd = strCmdHeader + ServiceManager.UtilityManager.UtilsMethods.StringToHex(channel) + cmd;
            }

            // The CRC covers the whole hex string built so far. If that string has odd length,
            // GetBytesFromHexString returns no bytes and the appended CRC is "FFFF".
            strCmd = strCmd + CalculateCRC(strCmd);

            return strCmd;
        }

        /// <summary>
        /// Turns the hex text back into raw bytes, runs ComputeCRC over them and formats the 16-bit
        /// result as four uppercase hex digits.
        /// </summary>
        private static string CalculateCRC(string strcmd)
        {
            byte[] bytes = GetBytesFromHexString(strcmd);
            ushort crc = ComputeCRC(bytes);
            return ToHex(crc);
        }

        /// <summary>
        /// Mirrors the bit order of one byte by moving bit i to bit 7 - i, so 0x01 becomes 0x80 and
        /// 0x0A becomes 0x50. ComputeCRC uses it to feed each input byte least significant bit
        /// first.
        /// </summary>
        public static byte Reflect8(byte val)
        {
            byte resByte = 0;
            for (int i = 0; i < 8; i++)
            {
                if ((val & (1 << i)) != 0)
                {
                    resByte |= (byte)(1 << (7 - i));
                }
            }
            return resByte;
        }

        /// <summary>
        /// It reflects the first 16 byte value
        /// </summary>
        /// <param name="val">It takes byte value with in range 0-65535</param>
        /// <returns>It returns bytes value of CRC16 reflected</returns>
        public static ushort Reflect16(ushort val)
        {
            ushort resByte = 0;
            // Same mirroring as Reflect8 over 16 bits, so 0x0001 becomes 0x8000. ComputeCRC
            // applies it once to the finished register.
            for (int i = 0; i < 16; i++)
            {
                if ((val & (1 << i)) != 0)
                {
                    resByte |= (ushort)(1 << (15 - i));
                }
            }
            return resByte;
        }

        /// <summary>
        /// CUSTOM CRC-16 METHOD
        /// </summary>
        /// <param name="bytes">Bytes to compute the CRC over</param>
        /// <returns>It returns the reflected CRC16 value</returns>
        public static ushort ComputeCRC(byte[] bytes)
        {
            // The register starts at 0xFFFF. Empty input leaves it unchanged, and because 0xFFFF
            // mirrors to itself, the result is then 0xFFFF.
            ushort crc = 0xFFFF;

            foreach (Byte b in bytes)
            {
                // Each byte is bit-mirrored and XORed into the high byte of the register, then
                // shifted out top bit first over eight steps. The step XORs 0x1021 whenever a set
                // top bit falls off. Mirroring the input and the output gives the effect of a
                // least-significant-bit-first CRC built on this left-shifting loop.
                byte i = Reflect8(b);
                crc = (ushort)(crc ^ (i << 8));
                for (int j = 0; j < 8; ++j)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    }
                    else
                        crc <<= 1;
                }
            }
            // The final mirror puts the output in the same bit order as the mirrored input bytes.
            crc = Reflect16(crc);
            return (ushort)(crc ^ (0));
        }

        /// <summary>
        /// CONVERT THE STRING INTO BYTE ARRAY
        /// </summary>
        /// <param name="strInput">string to be converted in bytes</param>
        /// <returns>Byte array value of input string</returns>
        private static Byte[] GetBytesFromHexString(string strInput)
        {
            // Null, empty or odd-length input returns an empty array without error. An even-length
            // string with non-hex characters makes SoapHexBinary.Parse throw, and the catch passes
            // that exception straight on to the caller.
            var bytes = new Byte[0];
            if (!string.IsNullOrEmpty(strInput) && strInput.Length % 2 == 0)
            {
                SoapHexBinary shb = null;
                try
                {
                    shb = SoapHexBinary.Parse(strInput);
                    if (shb != null)
                    {
                        bytes = shb.Value;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return bytes;
        }

        /// <summary>
        /// A ushort never exceeds 0xFFFF, so the result is always exactly four uppercase hex
        /// digits.
        /// </summary>
        public static string ToHex(ushort val)
        {
            return string.Format(@"{0:X4}", val);
        }

        /// <summary>
        /// Takes an int, so unlike ToHex the four digits are only a minimum: 70000 gives "11170"
        /// and -1 gives "FFFFFFFF".
        /// </summary>
        public static string ToHexpad4(int val)
        {
            return string.Format(@"{0:X4}", val);
        }

        /// <summary>
        /// Two digits is only a minimum: 95 gives "5F", but 300 gives "12C", a three-digit result
        /// that would not fit a single-byte length field.
        /// </summary>
        public static string ToHexpad2(int val)
        {
            return string.Format(@"{0:X2}", val);
        }

        /// <summary>
        /// Decodes the hex payload back to characters and XORs their codes into one byte, returned
        /// as two hex digits: for "4142" that is 0x41 ^ 0x42 = 0x03, giving "03". Builders call it
        /// on the payload without the leading "02" but including the trailing terminator. The value
        /// is also written to the console.
        /// </summary>
        private static string LRC(string Data)
        {
            int nLRC = 0;

            String LRC;
            /*Convert Hex data string to ASCII equivalent befor frorming the LRC*/
            string strData = GetStringFromHex(Data);
            for (int i = 0; i < strData.Length; i++)
            {
                char b = strData[i];  
                /*Perform the XOR*/
                nLRC = nLRC ^ Convert.ToByte(b);
            }


            /*Return the LRC in Hex form, pad with a 0 if it is 1 digit only*/
            LRC = nLRC.ToString(@"X2");
            Console.WriteLine("Calculated LRC = " + LRC);
            return LRC;
        }

        /// <summary>
        /// Removes spaces, then turns each pair of hex digits into one character with that code. An
        /// odd digit count makes the last Substring throw, and a non-hex pair makes int.Parse
        /// throw.
        /// </summary>
        private static string GetStringFromHex(string s)
        {

            string t = @"";
            string v = s.Replace(@" ", @"");
            for (int i = 0; i < v.Length; i += 2)
            {
                t += Convert.ToChar(int.Parse(v.Substring(i, 2),
                           System.Globalization.NumberStyles.HexNumber)).ToString();
            }
            return t;
        }

        /// <summary>
        /// Builds a frame from the hex of "C30", a fixed four-digit byte count and a run of fields.
        /// Each field is C1, a one-byte length and that many data bytes, and the run ends in 03;
        /// the result is wrapped as 02 + body + LRC.
        /// </summary>
        public static string BuildC30Cmd(double amount)
        {
            StringBuilder sbC30 = new StringBuilder();
            sbC30.Append(StringToHex(@"C30"));
            // 0027 is 39, the byte count of the fields that follow, not counting the closing 03: 3
            // + 3 + 5 + 5 + 3 + 3 + 2 + 6 + 6 + 3. Changing any field means recounting this value
            // by hand.
            sbC30.Append(@"0027");
            sbC30.Append(@"C101");
            // 240 formats as "F0", the single data byte of the first C101 field.
            sbC30.Append(240.ToString(@"X"));
            sbC30.Append(@"C10101");//1 for GOODS

            sbC30.Append(@"C103");// Date C103
            // Date and time come from two separate DateTime.Now reads in local time. Each gives
            // six digits that fill the three data bytes of a C103 field.
            sbC30.Append(DateTime.Now.ToString(@"yyMMdd"));// yymmdd
            sbC30.Append(@"C103");
            sbC30.Append(DateTime.Now.ToString(@"HHmmss"));// HHMMSS
            sbC30.Append(@"C10100");
            sbC30.Append(@"C10131");
            sbC30.Append(@"C100");
            sbC30.Append(@"C104");
            //Amount
            double bAmt = double.Parse(amount.ToString()) * 100;
            // Math.Round uses its default round-half-to-even mode on the scaled value; 12.34
            // scaled by 100 rounds to 1234.
            bAmt = Math.Round(bAmt, 0);
            // Eight hex digits fill the four-byte C104 amount field, so 1234 becomes "000004D2". A
            // scaled amount beyond int range makes int.Parse throw, and a negative one is written
            // as its 32-bit two's complement.
            sbC30.Append(int.Parse(bAmt.ToString()).ToString(@"X8"));
            sbC30.Append(@"C104");
            sbC30.Append(@"00000000");
            sbC30.Append(@"C10100");
            sbC30.Append(@"03");

            // The LRC covers the body including its final 03, but not the leading 02.
            string strData = @"02" + sbC30.ToString() + LRC(sbC30.ToString());

            return strData;
        }

        /// <summary>
        /// Uses the same framing as BuildC30: the hex of "C32", a hand-written byte count, C1
        /// fields, an E1 tag list block and a closing 03.
        /// </summary>
        public static string Buildc32(double amount)
        {
            StringBuilder sbC32 = new StringBuilder();
            sbC32.Append(StringToHex(@"C32"));
            // 0045 is 69 bytes. That is two six-byte C104 fields (12), seven three-byte C10100
            // fields (21) and the E1 block of 2 header bytes plus 34 data bytes (36). Adding or
            // removing a field means recomputing this count, and for the E1 list also the 22 that
            // counts its bytes.
            sbC32.Append(@"0045");
            sbC32.Append(@"C1");
            sbC32.Append(@"04");
            //Amount
            double bAmt = double.Parse(amount.ToString()) * 100;
            bAmt = Math.Round(bAmt, 0);
            sbC32.Append(int.Parse(bAmt.ToString()).ToString(@"X8"));
            sbC32.Append(@"C1");
            sbC32.Append(@"04");
            sbC32.Append(@"00000000");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"C1");
            sbC32.Append(@"01");
            sbC32.Append(@"00");
            sbC32.Append(@"E1");
            // 0x22 is 34, the byte length of the tag list that follows, which is 68 hex digits.
            sbC32.Append(@"22");
            sbC32.Append(@"829F1A5F2A9F379F219A9F359F339F1E9F345F289F419F0D9F0E9F0F9F025F204F8E");
            sbC32.Append(@"03");

            string strData = @"02" + sbC32.ToString() + LRC(sbC32.ToString());

            return strData;
        }

        /// <summary>
        /// Unlike C30, C32 and C34, this builder computes both lengths from the appended tags
        /// instead of writing them by hand.
        /// </summary>
        public static string BuildC36()
        {
            StringBuilder sbC36 = new StringBuilder();
            sbC36.Append(@"4F");
            sbC36.Append(@"50");
            sbC36.Append(@"57");
            sbC36.Append(@"5A");
            sbC36.Append(@"5F20");
            sbC36.Append(@"5F24");
            sbC36.Append(@"5F25");
            sbC36.Append(@"5F28");
            sbC36.Append(@"5F2A");
            sbC36.Append(@"5F2D");
            sbC36.Append(@"5F30");
            sbC36.Append(@"5F34");
            sbC36.Append(@"5F56");
            sbC36.Append(@"82");
            sbC36.Append(@"84");
            sbC36.Append(@"8E");
            sbC36.Append(@"95");
            sbC36.Append(@"9A");
            sbC36.Append(@"9B");
            sbC36.Append(@"9C");
            sbC36.Append(@"9F02");
            sbC36.Append(@"9F03");
            sbC36.Append(@"9F06");
            sbC36.Append(@"9F07");
            sbC36.Append(@"9F08");
            sbC36.Append(@"9F09");
            sbC36.Append(@"9F0D");
            sbC36.Append(@"9F0E");
            sbC36.Append(@"9F0F");
            sbC36.Append(@"9F10");
            sbC36.Append(@"9F12");
            sbC36.Append(@"9F15");
            sbC36.Append(@"9F1A");
            sbC36.Append(@"9F1C");
            sbC36.Append(@"9F1E");
            sbC36.Append(@"9F21");
            sbC36.Append(@"9F26");
            sbC36.Append(@"9F27");
            sbC36.Append(@"9F33");
            sbC36.Append(@"9F34");
            sbC36.Append(@"9F35");
            sbC36.Append(@"9F36");
            sbC36.Append(@"9F37");
            sbC36.Append(@"9F39");
            sbC36.Append(@"9F40");
            sbC36.Append(@"9F41");
            sbC36.Append(@"9F49");
            sbC36.Append(@"9F4A");
            sbC36.Append(@"9F4C");
            sbC36.Append(@"9F53");
            sbC36.Append(@"DF78");
            sbC36.Append(@"DF79");
            sbC36.Append(@"9F66");

            // The current list is 190 hex digits, so the tag block is 95 bytes and lengthI is
            // "5F". Past 255 bytes ToHexpad2 returns three digits.
            string lengthI = ToHexpad2(sbC36.Length / 2);
            string E1 = @"E1" + lengthI + sbC36.ToString();
            // The outer length counts the E1 byte, the one-byte inner length and the tags, which
            // is 97 bytes here. It gives "0061", placed in front of E1.
            E1 = ToHexpad4(E1.Length / 2) + E1;

            // The 03 terminator sits outside the counted length but inside the LRC computed next.
            string finalCmd = StringToHex(@"C36") + E1 + @"03";

            string strData = @"02" + finalCmd + LRC(finalCmd);

            return strData;
        }

        /// <summary>
        /// 000E is 14 bytes: two C101 fields of 3 bytes each, plus an E1 block of 2 header bytes
        /// and the 6 data bytes counted by its 06.
        /// </summary>
        public static string BuildC34()
        {
            StringBuilder sbC34 = new StringBuilder();
            sbC34.Append(StringToHex(@"C34"));
            sbC34.Append(@"000E");
            sbC34.Append(@"C101");
            sbC34.Append(@"01");
            sbC34.Append(@"C101");
            sbC34.Append(@"00");
            sbC34.Append(@"E1");
            sbC34.Append(@"06");
            sbC34.Append(@"91008A025A33");
            sbC34.Append(@"03");
            return @"02" + sbC34.ToString() + LRC(sbC34.ToString());

        }

        /// <summary>
        /// Returns a finished frame literal instead of building one. Editing it means recomputing
        /// its last two digits by hand with LRC's rule.
        /// </summary>
        public static string BuildI02()
        {
            return @"024930320348";

        }

        /// <summary>
        /// A fixed frame literal, handled the same way as BuildI02.
        /// </summary>
        public static string BuildS01()
        {
            return @"025330310351";
        }

        /// <summary>
        /// The text, with character 3 appended as terminator, is hex-encoded and framed as 02 + hex
        /// + LRC. Most of the remaining builders follow this pattern.
        /// </summary>
        public static string BuildX01()
        {
            StringBuilder sbX01 = new StringBuilder();
            sbX01.Append("X01");
            sbX01.Append("1");
            sbX01.Append((char)3);
            string utf = StringToHex(sbX01.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// The message text is followed by four character-28 separators, which leaves four empty
        /// fields after it.
        /// </summary>
        public static string BuildSPleaseWait()
        {
            StringBuilder sbS14 = new StringBuilder();
            sbS14.Append("S14");
            sbS14.Append("Please Wait...");
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append((char)3);
            string utf = StringToHex(sbS14.ToString());
            return @"02" + utf + LRC(utf);

        }

        /// <summary>
        /// Sends three text lines separated by character 28, then an empty field, then "00600".
        /// DownloadInProgress, InitializationInProgress and RegistrationInProgress repeat this
        /// layout with other text.
        /// </summary>
        public static string BuildS14()
        {
            StringBuilder sbS14 = new StringBuilder();
            sbS14.Append("S14");
            sbS14.Append("Transaction");
            sbS14.Append((char)28);
            sbS14.Append("In");
            sbS14.Append((char)28);
            sbS14.Append("Progress...");
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append("00600");
            sbS14.Append((char)3);
            string utf = StringToHex(sbS14.ToString());
            return @"02" + utf + LRC(utf);

        }

        public static string DownloadInProgress()
        {
            StringBuilder sbS14 = new StringBuilder();
            sbS14.Append("S14");
            sbS14.Append("Download");
            sbS14.Append((char)28);
            sbS14.Append("In");
            sbS14.Append((char)28);
            sbS14.Append("Progress...");
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append("00600");
            sbS14.Append((char)3);
            string utf = StringToHex(sbS14.ToString());
            return @"02" + utf + LRC(utf);
        }

        public static string InitializationInProgress()
        {
            StringBuilder sbS14 = new StringBuilder();
            sbS14.Append("S14");
            sbS14.Append("Initialization");
            sbS14.Append((char)28);
            sbS14.Append("In");
            sbS14.Append((char)28);
            sbS14.Append("Progress...");
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append("00600");
            sbS14.Append((char)3);
            string utf = StringToHex(sbS14.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Every field is a literal, including a fixed sixteen-digit field after the "." and the
        /// prompt texts, so nothing here takes input. Fields are separated by character 28.
        /// </summary>
        public static string BuildPinRequest()
        {
            StringBuilder sbZ62 = new StringBuilder();
            sbZ62.Append("Z62");
            sbZ62.Append(".");
            sbZ62.Append("4761734187730135");
            sbZ62.Append((char)28);
            sbZ62.Append("04");
            sbZ62.Append("08");
            sbZ62.Append("Y");
            sbZ62.Append("ENTER PIN");
            sbZ62.Append((char)28);
            sbZ62.Append((char)28);
            sbZ62.Append("Processing...");
            sbZ62.Append((char)3);

            string utf = StringToHex(sbZ62.ToString());

            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Null or odd-length input throws a bare Exception. Otherwise each two-digit pair becomes
        /// one char with that code, and a non-hex pair makes Convert.ToByte throw. GetStringFromHex
        /// does the same work without the null check and also ignores spaces.
        /// </summary>
        public static string HexStringToString(string hexString)
        {
            if (hexString == null || (hexString.Length & 1) == 1)
            {
                throw new Exception();
            }
            StringBuilder sbBytes = new StringBuilder();
            for (int i = 0; i < hexString.Length; i += 2)
            {
                string hex = hexString.Substring(i, 2);
                sbBytes.Append((char)Convert.ToByte(hex, 16));
            }
            return sbBytes.ToString();
        }

        /// <summary>
        /// Drops the first 16 and the last 10 hex digits of the response, decodes the rest to text
        /// and returns the second character-28 field, so decoded "A", separator, "B", separator,
        /// "C" yields "B". Input too short to trim, with odd length or with no separator lands in
        /// the catch and returns an empty string.
        /// </summary>
        public static string GetBlobData(string E06response)
        {
            try
            {
                string data = E06response.Substring(16);
                data = data.Substring(0, data.Length - 10);
                string response = HexStringToString(data);

                return (response.Split((char)28)[1]).ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text after the first occurrence of starttoGet and before the last occurrence
        /// of endtoGet: for "[a][b]" with "[" and "]" it returns "a][b". A missing start marker
        /// makes IndexOf return -1, so the cut starts at starttoGet.Length - 1. An end marker
        /// before the start gives a negative length, and Substring throws.
        /// </summary>
        public static string GetStringInBetween
(string completeString, string starttoGet, string endtoGet)
        {
            int startingIndex = completeString.IndexOf(starttoGet) + starttoGet.Length;
            int endingIndex = completeString.LastIndexOf(endtoGet);
            return completeString.Substring(startingIndex, endingIndex - startingIndex);
        }

        /// <summary>
        /// position is the tag's width in hex digits, and what follows the tag is one length byte
        /// and the value. For "5F24" + "03" + "251231" with position 4, the length is 3 bytes (6
        /// digits), the value is "251231", and the method returns 4 + 2 + 6 = 12, the offset of the
        /// next tag.
        /// </summary>
        private static int ReadTagData(int position, string response, string tag)
        {
            response = response.Substring(position);
            int length = Convert.ToInt16(response.Substring(0, 2), 16);
            response = response.Substring(2);
            // A length byte above 128 has 128 subtracted, so 0x83 reads as 3; a length byte of
            // exactly 128 stays 128.
            if (length > 128)
            {
                length -= 128;
            }
            length *= 2;
            String data = response.Substring(0, length);

            // For tag 5F24 the first two byte pairs are swapped and stored in
            // TokenSessionInfo["EMVCardExipry"], so "251231" stores "1225".
            if(tag.ToUpper().Equals("5F24"))
            {
                ClientSessionManager.Instance.TokenSessionInfo["EMVCardExipry"] = data.Substring(2,2) + data.Substring(0,2);
            }

            // A repeated tag overwrites the earlier value, so the last occurrence wins.
            if (!ClientSessionManager.Instance.EMVtagInfo.ContainsKey(tag))
            {
                ClientSessionManager.Instance.EMVtagInfo.Add(tag, data);
            }
            else
            {
                ClientSessionManager.Instance.EMVtagInfo[tag] = data;
            }
            response = response.Substring(length);

            return position + length + 2;
        }

        public static string BuildS95()
        {
            StringBuilder sbS95 = new StringBuilder();
            sbS95.Append("S95");
            sbS95.Append((char)28);
            sbS95.Append("10");
            sbS95.Append((char)3);

            string strData = StringToHex(sbS95.ToString());
            strData = @"02" + strData + LRC(strData);
            return @"025339351C31300341";
        }

        /// <summary>
        /// Reads the tag 95 value stored by GetTLVvalue, so that parse must run on the device data
        /// first. A missing key throws KeyNotFoundException, which the catch only writes to the
        /// console.
        /// </summary>
        public static void CheckforEMVPin(string response)
        {
            try
            {
                // The three entries are cleared first, so a failed or bypassed check leaves them
                // empty instead of holding values from an earlier call.
                ClientSessionManager.Instance.TokenSessionInfo["IsPinByPass"] = string.Empty;
                ClientSessionManager.Instance.TokenSessionInfo[@"PinBlock"] = string.Empty;
                ClientSessionManager.Instance.TokenSessionInfo[@"KsnBlock"] = string.Empty;
                // Character index 5 is the low digit of the value's third byte. When it is "8",
                // IsPinByPass becomes "Y" and the PIN entries stay empty.
                if (ClientSessionManager.Instance.EMVtagInfo[@"95"].Substring(5, 1) == @"8")
                {
                    ClientSessionManager.Instance.TokenSessionInfo[@"IsPinByPass"] = @"Y";
                }
                else
                {
                    // Takes the text after the first 9FA005, the same tag GetTLVvalue recognizes,
                    // and reads its length byte with the same above-128 rule as ReadTagData.
                    response = response.ToUpper().Split(new string[] { "9FA005" }, StringSplitOptions.None)[1];
                    int length = Convert.ToInt16(response.Substring(0, 2), 16);
                    response = response.Substring(2);
                    if (length > 128)
                    {
                        length -= 128;
                    }
                    length *= 2;
                    string data = response.Substring(0, length);
                    // The value decodes to text with character-28 fields: field 1 goes to PinBlock
                    // and field 0 to KsnBlock. A value with no separator throws on index 1 before
                    // either entry is set, so both stay empty and the error is only logged.
                    string pinBlockData = HexStringToString(data);

                    ClientSessionManager.Instance.TokenSessionInfo[@"PinBlock"] = pinBlockData.Split((char)28)[1];
                    ClientSessionManager.Instance.TokenSessionInfo[@"KsnBlock"] = pinBlockData.Split((char)28)[0];
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(@"error in checkforEMVPin: " + ex.Message);
            }
        }

        /// <summary>
        /// Four fixed fields follow the command name, each preceded by character 28.
        /// </summary>
        public static string BuildManualRequest()
        {
            StringBuilder sbS160 = new StringBuilder();
            sbS160.Append("S160");
            sbS160.Append((char)28);
            sbS160.Append("0001");
            sbS160.Append((char)28);
            sbS160.Append("0");
            sbS160.Append((char)28);
            sbS160.Append("0");
            sbS160.Append((char)28);
            sbS160.Append("240");
            sbS160.Append((char)3);

            string utf = StringToHex(sbS160.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// strMessageId is placed directly after "S120" and followed by "000", so it is expected to
        /// be three characters. minLength and maxLength are written in decimal without padding.
        /// </summary>
        public static string BuildSGeneralEntryPrompts(string strMessageId, int minLength, int maxLength, string strTimeout)
        {
            StringBuilder sbS120 = new StringBuilder();
            sbS120.Append("S120");
            sbS120.Append(strMessageId);
            sbS120.Append("000");
            sbS120.Append((char)28);
            sbS120.Append(minLength.ToString());
            sbS120.Append((char)28);
            sbS120.Append(maxLength.ToString());
            sbS120.Append((char)28);
            sbS120.Append((char)28);
            // Only message id "096" sets this field to 1; every other id sends 0.
            if (strMessageId == "096")
                sbS120.Append("1");
                else
                    sbS120.Append("0");

            sbS120.Append((char)28);
            sbS120.Append("0");
            sbS120.Append((char)28);
            sbS120.Append("0");
            sbS120.Append((char)28);
            sbS120.Append("0");
            sbS120.Append((char)28);
            sbS120.Append("0");
            sbS120.Append((char)28);
            sbS120.Append(strTimeout);
            sbS120.Append((char)3);
            string utf = StringToHex(sbS120.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// The four messages are written as given, separated by character 28. A null message
        /// appends nothing and leaves that field empty.
        /// </summary>
        public static string BuildS11(string Message1, string Message2, string Message3, string Message4)
        {
            StringBuilder sbS11 = new StringBuilder();
            sbS11.Append("S11");
            sbS11.Append(Message1);
            sbS11.Append((char)28);
            sbS11.Append(Message2);
            sbS11.Append((char)28);
            sbS11.Append(Message3);
            sbS11.Append((char)28);
            sbS11.Append(Message4);
            sbS11.Append((char)3);

            string utf = StringToHex(sbS11.ToString());
            return @"02" + utf + LRC(utf);
        }

        public static string BuildCD01Cmd()
        {
            StringBuilder sbCD01 = new StringBuilder();
            sbCD01.Append("D01");
            sbCD01.Append("1");
            sbCD01.Append((char)3);

            string utf = StringToHex(sbCD01.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// A fixed run of single-digit values with no separators between them, then the terminator.
        /// </summary>
        public static string BuildD25Cmd()
        {
            StringBuilder sbD25 = new StringBuilder();
            sbD25.Append("D25");
            sbD25.Append("1");
            sbD25.Append("1");
            sbD25.Append("1");
            sbD25.Append("0");
            sbD25.Append("9");
            sbD25.Append("2");
            sbD25.Append("2");
            sbD25.Append("2");
            sbD25.Append("2");
            sbD25.Append("2");
            sbD25.Append("0");
            sbD25.Append("9");
            sbD25.Append("9");
            sbD25.Append("9");
            sbD25.Append("9");
            sbD25.Append("9");
            sbD25.Append((char)3);
            string utf = StringToHex(sbD25.ToString());
            return @"02" + utf + LRC(utf);
        }

        public static string BuildD30(string HeaderMessage,string MessageLine1)
        {
            log.Debug("HeaderMessage :" + HeaderMessage + "MessageLine1 : " + MessageLine1);
            StringBuilder sbD30 = new StringBuilder();
            sbD30.Append("D30");
            sbD30.Append((char)28);
            sbD30.Append("1");
            sbD30.Append((char)28);
            // A null or empty HeaderMessage falls back to a built-in first line. Each text field
            // gets a leading "0".
            if (!string.IsNullOrEmpty(HeaderMessage))
                sbD30.Append("0" + HeaderMessage);
            else
                sbD30.Append("0Please Swipe /");

            sbD30.Append((char)28);
            sbD30.Append("0");
            sbD30.Append((char)28);

            if (!string.IsNullOrEmpty(HeaderMessage))
                sbD30.Append("0" + MessageLine1);
            else
                sbD30.Append("0Insert Card");
            sbD30.Append((char)28);
            sbD30.Append("0");
            sbD30.Append((char)3);
            string utf = StringToHex(sbD30.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// A fixed frame literal, handled the same way as BuildI02.
        /// </summary>
        public static string BuildE10()
        {
            return @"024531305653441C30032A";
        }

        /// <summary>
        /// Same four-field layout as BuildS11, with the last two fields holding the choice texts.
        /// </summary>
        public static string BuildS13(string Message1, string Message2, string choice1, string choice2)
        {
            StringBuilder sbS13 = new StringBuilder();
            sbS13.Append("S13");
            sbS13.Append(Message1);
            sbS13.Append((char)28);
            sbS13.Append(Message2);
            sbS13.Append((char)28);
            sbS13.Append(choice1);
            sbS13.Append((char)28);
            sbS13.Append(choice2);
            sbS13.Append((char)3);

            string utf = StringToHex(sbS13.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Hex-encodes through UtilsMethods.StringToHex rather than this class's StringToHex, then
        /// frames the result like the other builders.
        /// </summary>
        public static string BuildI05()
        {
            StringBuilder sbI05 = new StringBuilder();
            sbI05.Append("I05");
            sbI05.Append("0");
            sbI05.Append((char)3);
            string utf = ServiceManager.UtilityManager.UtilsMethods.StringToHex(sbI05.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Unlike the framed builders, the barcode commands return bare hex with no leading 02 and
        /// no LRC; any header or check value is left to the caller. Open, close, start scan and
        /// stop scan are 16 bytes each, and their first 15 bytes are identical.
        /// </summary>
        public static string BuildOpenBarcodeDevice()
        {
            StringBuilder sbI05 = new StringBuilder();
            sbI05.Append("30303043");
            sbI05.Append("0000000C");
            sbI05.Append("00000001");
            sbI05.Append("0004011A");

            return sbI05.ToString();
        }
        public static string BuildCloseBarcodeDevice()
        {
            StringBuilder sbI05 = new StringBuilder();
            sbI05.Append("30303043");
            sbI05.Append("0000000C");
            sbI05.Append("00000001");
            sbI05.Append("0004011B");

            return sbI05.ToString();
        }
        public static string BuildStartBarcodeScan()
        {
            StringBuilder sbI05 = new StringBuilder();
            sbI05.Append("30303043");
            sbI05.Append("0000000C");
            sbI05.Append("00000001");
            sbI05.Append("00040101");

            return sbI05.ToString();
        }

        /// <summary>
        /// A complete literal that already starts with the FF5A64 header BuildE355ComRequest
        /// prepends, unlike the other barcode builders.
        /// </summary>
        public static string BuildAutobeepOnCmd()
        {
            return "FF5A6433303030460000000F000000010007011C03EC012118";
        }

        public static string BuildStopBarcodeScan()
        {
            StringBuilder sbI05 = new StringBuilder();
            sbI05.Append("30303043");
            sbI05.Append("0000000C");
            sbI05.Append("00000001");
            sbI05.Append("00040102");

            return sbI05.ToString();
        }
        public static string BuildG25()
        {
            StringBuilder sbG25 = new StringBuilder();
            sbG25.Append("G25");
            sbG25.Append((char)3);
            string utf = StringToHex(sbG25.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Looks for the 9011 and 9012 markers in the hex text. After a marker come four hex digits
        /// giving a byte count, then that many bytes of track text. For "9012" + "0003" + "3B313F",
        /// it reads 3 bytes, decodes them to ";1?", and GetTrack2InHostFormat reduces that to "1".
        /// </summary>
        public static string ParsePlainblogData(string decodedString)
        {
            string trackData = string.Empty;
            string cardData1 = string.Empty;
            string cardData2 = string.Empty;
            // The track markers take priority: when 9011 or 9012 appears, 9002 is never looked at.
            if (decodedString.Contains(@"9011") || decodedString.Contains(@"9012"))
            {
                if (decodedString.Contains(@"9011"))
                {
                    // Splitting on the marker and taking element 1 reads the text after the
                    // marker's first occurrence. The length is a byte count, so it is doubled to
                    // get the number of hex digits.
                    int track1Length =
                        int.Parse(decodedString.Split(new string[] { "9011" }, StringSplitOptions.None)[1]
                        .ToString().Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
                    cardData1 =
                        decodedString.Split(new string[] { "9011" }, StringSplitOptions.None)[1]
                        .ToString()
                        .Substring(4, track1Length * 2);
                    //track 1 data
                    cardData1 = GetStringFromHex(cardData1.ToUpper());
                    cardData1 = GetTrack1InHostFormat(cardData1);
                    trackData = cardData1;
                }

                if (decodedString.Contains(@"9012"))
                {
                    int track2Length =
                        int.Parse(decodedString.Split(new string[] { "9012" }, StringSplitOptions.None)[1]
                        .ToString().Substring(0, 4), System.Globalization.NumberStyles.HexNumber);

                    cardData2 =
                        decodedString.Split(new string[] { "9012" }, StringSplitOptions.None)[1]
                        .ToString()
                        .Substring(4, track2Length * 2);
                    cardData2 = GetStringFromHex(cardData2.ToUpper());
                    cardData2 = GetTrack2InHostFormat(cardData2);
                    // When both tracks are present they are joined as track 1, "~", track 2. An
                    // empty track 1 yields track 2 alone.
                    if (!string.IsNullOrEmpty(cardData1))
                    {
                        trackData = trackData + "~" + cardData2;
                    }
                    else
                    {
                        trackData = cardData2;
                    }
                }
            }
            else if (decodedString.Contains(@"9002"))//to handle BarcodeFE
            {
                // Reached only when neither track marker is present. This text is decoded but not
                // passed through either HostFormat method.
                int track2Length =
                        int.Parse(decodedString.Split(new string[] { "9002" }, StringSplitOptions.None)[1]
                        .ToString().Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
                trackData =
                    decodedString.Split(new string[] { "9002" }, StringSplitOptions.None)[1]
                    .ToString()
                    .Substring(4, track2Length * 2);
                trackData = GetStringFromHex(trackData.ToUpper());

            }


            // With none of the three markers present, the result is an empty string.
            return trackData;
        }

        /// <summary>
        /// Removes the ";" start and "?" end characters around track 2 text. With both present, it
        /// makes sure ";" leads, passes the text to GlobalVar.Between and deletes any leftovers.
        /// With only "?", it keeps what precedes the first "?"; with only ";", it deletes every
        /// ";". Text with neither comes back unchanged, and "1234=56?" becomes "1234=56".
        /// </summary>
        public static string GetTrack2InHostFormat(string plainTrack2)
        {
            string str = plainTrack2;
            if (str.Contains(";") && str.Contains("?"))
            {
                if (str[0] != ';')
                {
                    str = ";" + str;
                }
                str = ServiceManager.UtilityManager.GlobalVar.Between(str, ";", "?");
                if (str.Contains("?"))
                {
                    str = str.Replace("?", string.Empty);
                }
                if (str.Contains(";"))
                {
                    str = str.Replace(";", string.Empty);
                }

            }
            else if (str.Contains("?") && !str.Contains(";"))
            {
                int p = str.IndexOf('?');
                str = str.Substring(0, p);
                if (str.Contains("?"))
                {
                    str = str.Replace("?", string.Empty);
                }
            }
            else if (str.Contains(";") && !str.Contains("?"))
            {
                str = str.Replace(";", string.Empty);
            }
            return str;
        }

        /// <summary>
        /// Follows the same rules as GetTrack2InHostFormat, with "%" as the start character in
        /// place of ";".
        /// </summary>
        public static string GetTrack1InHostFormat(string plainTrack1)
        {
            string str = plainTrack1;
            if (str.Contains(@"%") && str.Contains(@"?"))
            {
                if (str[0] != '%')
                {
                    str = @"%" + str;
                }
                str = ServiceManager.UtilityManager.GlobalVar.Between(str, @"%", @"?");
                if (str.Contains(@"?"))
                {
                    str = str.Replace(@"?", string.Empty);
                }
                if (str.Contains(@"%"))
                {
                    str = str.Replace(@"%", string.Empty);
                }

            }
            else if (str.Contains(@"%") && !str.Contains(@"?"))
            {
                str = str.Replace(@"%", string.Empty);

            }
            else if (str.Contains(@"?") && !str.Contains(@"%"))
            {
                int p = str.IndexOf('?');
                str = str.Substring(0, p);
                if (str.Contains(@"?"))
                {
                    str = str.Replace(@"?", string.Empty);
                }
            }

            return str;
        }
        public static string BuildG60()
        {
            StringBuilder sbG60 = new StringBuilder();
            sbG60.Append("G600400");
            sbG60.Append((char)3);
            string utf = StringToHex(sbG60.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Appends the current local time as yyyyMMddHHmmss, 14 digits, and logs the plain text
        /// with ClBTHandler.THREAD_ID before hex-encoding it.
        /// </summary>
        public static string BuildG43()
        {
            StringBuilder sbG43 = new StringBuilder();
            sbG43.Append("G43" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            sbG43.Append((char)3);
            log.Info(FormFactorManager.BTHandler.ClBTHandler.THREAD_ID + @"G43 :" + sbG43.ToString());
            string utf = StringToHex(sbG43.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// true sends the two-line thank-you text and false the two-line card reader error text.
        /// Both use the same framing.
        /// </summary>
        public static string BuildS09(Boolean isThankYouCmd)
        {

            if (isThankYouCmd)
            {
                StringBuilder sbS09 = new StringBuilder();
                sbS09.Append("S09");
                sbS09.Append("Thank");
                sbS09.Append((char)28);
                sbS09.Append("You");
                sbS09.Append((char)3);

                string strData = StringToHex(sbS09.ToString());
                return @"02" + strData + LRC(strData);
            }
            else
            {
                StringBuilder sbS09 = new StringBuilder();
                sbS09.Append("S09");
                sbS09.Append("Card Reader");
                sbS09.Append((char)28);
                sbS09.Append("Error");
                sbS09.Append((char)3);

                string strData = StringToHex(sbS09.ToString());

                return @"02" + strData + LRC(strData);
            }

        }

        internal static string BuildG55()
        {
            StringBuilder sbG55 = new StringBuilder();
            sbG55.Append("G55");
            sbG55.Append("@HB@");
            sbG55.Append((char)3);
            string utf = StringToHex(sbG55.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Same S14 layout as BuildS14, with the registration status text.
        /// </summary>
        public static string RegistrationInProgress()
        {
            StringBuilder sbS14 = new StringBuilder();
            sbS14.Append("S14");
            sbS14.Append("Checking");
            sbS14.Append((char)28);
            sbS14.Append("Registration");
            sbS14.Append((char)28);
            sbS14.Append("Status...");
            sbS14.Append((char)28);
            sbS14.Append((char)28);
            sbS14.Append("00600");
            sbS14.Append((char)3);
            string utf = StringToHex(sbS14.ToString());
            return @"02" + utf + LRC(utf);
        }

        /// <summary>
        /// Parses tag-length-value hex into ClientSessionManager.Instance.EMVtagInfo through
        /// ReadTagData and returns an empty string on every path, so callers read the results from
        /// that dictionary. Tags stored by an earlier call stay in the dictionary unless
        /// overwritten.
        /// </summary>
        public static string GetTLVvalue(string response, string strCmd)
        {
            try
            {
                string data1 = response;
                // For C31, C33 and C36, the data starts after the first occurrence of the matching
                // marker literal. The next four hex digits give a byte count, which is doubled and
                // used to cut out that span. Any other strCmd parses the whole response, and a
                // missing marker throws on index 1 and is caught.
                if (strCmd == "C31")
                {
                    string[] splitarray = response.Split(new string[] { "4333313030" }, StringSplitOptions.None);
                    string dataarray = splitarray[1];
                    int totallength = int.Parse(dataarray.Substring(0, 4).Trim(), System.Globalization.NumberStyles.HexNumber) * 2;
                    data1 = dataarray.Substring(4, totallength);
                }
                else if (strCmd == "C33")
                {
                    string[] splitarray = response.Split(new string[] { "4333333030" }, StringSplitOptions.None);
                    string dataarray = splitarray[1];
                    int totallength = int.Parse(dataarray.Substring(0, 4).Trim(), System.Globalization.NumberStyles.HexNumber) * 2;
                    data1 = dataarray.Substring(4, totallength);
                }
                else if (strCmd == "C36")
                {
                    string[] splitarray = response.Split(new string[] { "4333363030" }, StringSplitOptions.None);
                    string dataarray = splitarray[1];
                    int totallength = int.Parse(dataarray.Substring(0, 4).Trim(), System.Globalization.NumberStyles.HexNumber) * 2;
                    data1 = dataarray.Substring(4, totallength);
                }

                int nLen = 0;
                string strTag = string.Empty;

                // Commas around every entry make the lookup match whole tags only. No two-digit
                // entry is the start of a four-digit entry, so a prefix of a longer tag is never
                // taken for a tag.
                string strTagList = ",C2,E2,9C,95,9F09,8E,5F2D,9F40,9F4A,9F0F,9F37,9F49,9F21,5F28,9F33,5F24,9F41,5F20,50,DF78,5F56,9F06,5F2A,9F02,9F26,9F10,9F34,9F1E,5F25,9F1A,5A,DF79,9F4C,9F03,9F15,9F27,9F39,9F0D,9F35,82,4F,57,5F34,9F07,9F08,5F30,84,9A,9F12,9F0E,9F36,9B,9F1C,9F66,";
                while (true)
                {
                    string tag6 = @",9FA005,";
                    {
                        // The loop ends only once all data is consumed. A leftover under three
                        // bytes that matches no tag makes Substring throw, which the catch turns
                        // into an empty return; tags stored before that are kept.
                        if (data1 == @"")
                        {
                            break;
                        }

                        // Tag widths of 2, 4 and 6 hex digits are tried in that order. For
                        // "9A03250101" followed by a 9F02 tag, the first pass matches 9A and
                        // ReadTagData returns 10. The data is then cut to start at 9F02, which
                        // matches at width 4 on the next pass.
                        for (int j = 2; j <= 6; j += 2)
                        {
                            if (strTagList.Contains((@"," + data1.Substring(0, j).ToUpper() + @",")))
                            {
                                strTag = data1.Substring(0, j).ToUpper();
                                nLen = j;
                                int offset = ReadTagData(nLen, data1, strTag);
                                data1 = data1.Substring(offset);
                                break;
                            }
                            else if (j == 6 && data1.Length >= 6)
                            {
                                // When no list tag fits at width 6, only 9FA005 is still
                                // recognized. Any other leading byte is dropped as two hex digits,
                                // and the while loop tries again.
                                if (tag6.Contains((@"," + data1.Substring(0, j).ToUpper() + @",")))
                                {
                                    strTag = data1.Substring(0, j).ToUpper();
                                    nLen = j;
                                    int offset = ReadTagData(nLen, data1, strTag);
                                    data1 = data1.Substring(offset);
                                    break;
                                }
                                else
                                {
                                    data1 = data1.Substring(2);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            // The count of stored tags is only written to the console; the return value carries
            // nothing.
            Console.WriteLine(ClientSessionManager.Instance.EMVtagInfo.Count);
            return string.Empty;
        }
    }
}
