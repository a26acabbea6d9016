/*
 * Encodes and decodes a flat message string against a field layout taken from the member names of
 * enum T. The text after the last underscore of each name sets that field's length and format.
 * set_field_length parses those suffixes into fieldLengths, isHexField and field_indicators, which
 * Allocate must already have created. FipayDecode walks the message with one shared cursor, and
 * DecodeOneField and the overridable DecodeOneFieldType cut each value out and store it in hsh.
 * FipayCreate goes the other way, turning stored or supplied values into wire text through
 * FixForOutPut and FixForOutPutType, and the V2a and V2b subclasses change only the type-specific
 * steps.
 */
using System;
using System.Text;

namespace SELVARA.Collection
{
    public class HashRecordFidClass_V2<T> : HashRecordFidBase_V2<T>
    {

        /// <summary>
        /// Set for a slot when its name suffix starts with 'h'. Such values are held as hex digit
        /// text and turned back into raw characters on output.
        /// </summary>
        private bool[] isHexField = null;
        /// <summary>
        /// The name suffix after the last underscore, with any leading 'h' removed. It is null when
        /// the name has no underscore after its first character, and that makes the field a plain
        /// fixed-length one in both decode and encode.
        /// </summary>
        private string[] field_indicators = null;

        /// <summary>
        /// Enum T must have a member named Max, whose value sets the slot count; Enum.Parse throws
        /// if it is missing.
        /// </summary>
        public HashRecordFidClass_V2() : base((int)Enum.Parse(typeof(T), "Max"), true)
        {
            // (T)(object)ix unboxes the int as T, so ToString gives the member name, or the number
            // when no member has that value.
            for (int ix = 0; ix < hsh.Length; ix++) 
                set_field_length(ix, ((T)(object)(ix)).ToString());
        }
        /// <summary>
        /// Resets enumAvail, the comma-separated name list that set_field_length appends to. It
        /// also sizes the two per-slot arrays here, so set_field_length can write into them.
        /// </summary>
        public override void Allocate(int c_maxInternalFields, bool c_isFixedLen)
        {
            this.enumAvail = "";
            base.Allocate(c_maxInternalFields, c_isFixedLen);
            isHexField = new bool[c_maxInternalFields];
            field_indicators = new string[c_maxInternalFields];
        }
        /// <summary>
        /// Parses one member name. AMOUNT_12 gives length 12, and KEY_h08 sets the hex flag with
        /// length 8. A suffix starting with x, F, G, P, p or H gives length 1. Any other suffix,
        /// such as ll2, takes its length from atoi on the text after its first two characters.
        /// </summary>
        public override void set_field_length(int ix, string field_name)
        {
            // DecodeOneField later searches enumAvail by substring to check which FLDCODE name
            // variant exists.
            enumAvail = enumAvail + field_name + ",";
            enumAvail_name[ix] = field_name;
            // xPos > 0 needs an underscore after the first character. Names without one keep
            // length 0 and a null indicator.
            int xPos = field_name.LastIndexOf('_');
            int len = 0;
            fidBased[ix] = "";
            if (xPos > 0)
            {
                string suffix = field_name.Substring(xPos + 1);
                if (suffix.StartsWith("h"))
                {
                    isHexField[ix] = true;
                    suffix = suffix.Substring(1);
                }
                if (suffix[0] >= '0' && suffix[0] <= '9')
                    len = Console.BaseRout.atoi(suffix, 0);
                else if (suffix[0] == 'x')
                    len = 1;
                else if (suffix[0] == 'F')
                    len = 1;
                else if (suffix[0] == 'G')
                    len = 1;
                else if (suffix[0] == 'P')
                    len = 1;
                else if (suffix[0] == 'p')
                    len = 1;
                else if (suffix[0] == 'H')
                    len = 1;
                else
                    len = suffix.Length >= 2 ? Console.BaseRout.atoi(suffix.Substring(2), 0) : 0;

                // Even a purely numeric suffix is stored, so every field with a suffix goes
                // through the indicator branches in DecodeOneField and FixForOutPut.
                field_indicators[ix] = suffix;
            }
            fieldLengths[ix] = len;
        }
        /// <summary>
        /// Decodes slot j at cursor ix for callers that do not need the value's position or the
        /// slot it went into.
        /// </summary>
        public override void DecodeOneField(int j, string Fipay100String, ref int ix)
        {
            int fld_start_pos = 0;
            int fld_end_pos = 0;
            int recv_index = 0;

            DecodeOneField(j, Fipay100String, ref ix, ref fld_start_pos, ref fld_end_pos, ref recv_index);
        }

        /// <summary>
        /// Decodes field j at cursor ix and moves ix past what it consumed. fld_start_pos and
        /// fld_end_pos report where the value lay, and recv_index gives the slot that received it,
        /// or -1 when nothing was stored. The early returns leave ix where it was, so the next
        /// field is read from the same place.
        /// </summary>
        public override void DecodeOneField(int j, string Fipay100String, ref int ix, ref int fld_start_pos, ref int fld_end_pos, ref int recv_index)
        {
            string newValue = "";
            int fPos = j;
            int mxLen = 0;
            recv_index = -1;

            if (!(ix < Fipay100String.Length))
                return;
            // FLDCODE slots are not read on their own; a FLDLEN slot fills them by looking up the
            // code.
            if (enumAvail_name[j].StartsWith("FLDCODE"))
                return;                

            // A FLDLEN slot reads a length-code-data group. One character gives the group length,
            // counting itself and the code, one code character follows, then the data. A length of
            // 5 leaves 3 data characters and moves the cursor 5 places.
            if (enumAvail_name[j].StartsWith("FLDLEN"))
            {
                mxLen = (int)Fipay100String[ix];
                // A zero length character stores nothing and leaves the cursor in place.
                if (mxLen > 0)
                {
                    mxLen = mxLen - 2;  // Adjust for Fld Code
                    if (mxLen + ix + 2 > Fipay100String.Length)
                        return;

                    // The code character is rendered by IntToHex and tried against FLDCODE_, then
                    // FLDCODE_h, then FLDCODE_b names. The last form is taken without a check, and
                    // the exact-name scan below decides whether any slot matches.
                    string hexFld = Console.BaseRout.IntToHex((int)Fipay100String[ix + 1]);
                    string fldCodeLookup = "FLDCODE_" + hexFld;
                    if (enumAvail.IndexOf(fldCodeLookup) < 0)
                    {
                        fldCodeLookup = "FLDCODE_h" + hexFld;
                        if (enumAvail.IndexOf(fldCodeLookup) < 0)
                        {
                            fldCodeLookup = "FLDCODE_b" + hexFld;
                        }
                    }
                    int indx = -1;
                    for (int ixLookup = 0; ixLookup < enumAvail_name.Length; ixLookup++)
                        if (fldCodeLookup == enumAvail_name[ixLookup])
                        {
                            indx = ixLookup;
                            break;
                        }

                    // An unknown code stores nothing and leaves the cursor in front of the group.
                    if (indx == -1)
                        return;

                    // The data goes to the matched FLDCODE slot, not to the FLDLEN slot j.
                    newValue = Fipay100String.Substring(ix + 2, mxLen);
                    recv_index = indx;
                    fld_start_pos = ix + 2;
                    fld_end_pos = fld_start_pos + mxLen;

                    // For hex-flagged code slots, each data character is replaced by its IntToHex
                    // text.
                    if (isHexField[indx])
                    {
                        string str_hex = "";
                        for (int ax = 0; ax < newValue.Length; ax++)
                            str_hex = str_hex + Console.BaseRout.IntToHex((int)newValue[ax]);
                        newValue = str_hex;
                    }
                    hsh[indx] = newValue;
                    ix = ix + (mxLen + 2);
                }
            }
            else
            {
                // Other slots start from their fixed length. A slot with an indicator is read even
                // when its length is 0, because the indicator handling can find the value's extent
                // itself.
                mxLen = fieldLengths[fPos];
                if (mxLen > 0 || field_indicators[j] != null)
                {
                    // The fixed part must fit in what is left of the message, or nothing is
                    // stored.
                    if (mxLen + ix > Fipay100String.Length)
                        return;

                    newValue = Fipay100String.Substring(ix, mxLen);
                    recv_index = j;
                    fld_start_pos = ix;

                    if (field_indicators[j] != null)
                    {
                        // ll and LL are removed from the command so the format letters after them
                        // can be tested with StartsWith. fldCmd keeps them for the prefix checks.
                        string cmdWithOutll = field_indicators[j].Replace("ll", "");
                        cmdWithOutll = cmdWithOutll.Replace("LL", "");
                        string fldCmd = field_indicators[j];
                        // ll means the fixed part is a little-endian length prefix: one character,
                        // or two with the low byte first when the field length is 2. With ll2, the
                        // characters 3 and 0 take the next 3 characters and move the cursor 2 + 3
                        // = 5 places.
                        if (fldCmd.StartsWith("ll"))
                        {
                            int hdrLen = (byte)newValue[0];
                            int hdrLenLength = 1;
                            if (mxLen == 2)
                            {
                                hdrLen = (byte)newValue[0] + ((byte)newValue[1] * 256);
                                hdrLenLength = 2;
                            }
                            // A declared length that runs past the end of the message stores
                            // nothing, reports slot -1 and leaves the cursor in place.
                            if (hdrLen > Fipay100String.Length - (ix + hdrLenLength))
                            {
                                recv_index = -1;
                                return;
                            }
                            newValue = Fipay100String.Substring(ix + hdrLenLength, hdrLen);
                            mxLen = mxLen + hdrLen;
                        }
                        // LL is the big-endian form: with length 2 the first character is the high
                        // byte, so the characters 0 and 3 give 3.
                        if (fldCmd.StartsWith("LL"))
                        {
                            int hdrLen = (byte)newValue[0];
                            int hdrLenLength = 1;
                            if (mxLen == 2)
                            {
                                hdrLen = (byte)newValue[1] + ((byte)newValue[0] * 256);
                                hdrLenLength = 2;
                            }
                            if (hdrLen > Fipay100String.Length - (ix + hdrLenLength))
                            {
                                recv_index = -1;
                                return;
                            }
                            newValue = Fipay100String.Substring(ix + hdrLenLength, hdrLen);
                            mxLen = mxLen + hdrLen;
                        }
                        // B replaces each raw character with its IntToHex text.
                        if (cmdWithOutll.StartsWith("B"))
                        {
                            string str_hex = "";
                            for (int ax = 0; ax < newValue.Length; ax++)
                                str_hex = str_hex + Console.BaseRout.IntToHex((int)newValue[ax]);
                            newValue = str_hex;
                        }
                        // i reads a binary number, either one byte or, when the length is 2, two
                        // bytes with the high byte first. The characters 1 and 2 give the text
                        // 258.
                        if (cmdWithOutll.StartsWith("i"))
                        {
                            int num = (byte)newValue[0];
                            if (mxLen == 2)
                                num = ((byte)newValue[1]) + ((byte)newValue[0] * 256);
                            newValue = num.ToString();
                        }

                        // Has to pass in Decoder type for to allow Title of "p" versus "x" for discretionary details
                        newValue = DecodeOneFieldType(fldCmd, cmdWithOutll, newValue, Fipay100String, recv_index, ref fld_start_pos, ref ix, ref fPos, ref mxLen);

                    }
                    // Hex-flagged slots are stored as two uppercase hex digits per character,
                    // applied after any indicator handling.
                    if (isHexField[j])
                    {
                        string str_hex = "";
                        for (int ax = 0; ax < newValue.Length; ax++)
                            str_hex = str_hex + ((byte)newValue[ax]).ToString("X2");
                        newValue = str_hex;
                    }
                    // DecodeOneFieldType can move ix to where a searched value starts and can
                    // change mxLen. Adding mxLen therefore leaves the cursor just after the value
                    // or its terminator.
                    hsh[fPos] = newValue;
                    ix = ix + (mxLen);
                    fld_end_pos = ix;
                }
            }
        }

        /// <summary>
        /// Handles the format letters that find a value's extent by markers rather than by a fixed
        /// length. A branch may reset ix to the value's start and set mxLen to the number of
        /// characters the caller should skip. The first letters differ, and F and G rewrite
        /// cmdWithOutll to start with a control character, so at most one branch takes effect.
        /// Commands no branch handles, such as a bare length, return the value unchanged.
        /// </summary>
        public override string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen)
        {
            //750FModifier
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + fldCmd.Substring(1);
            // N has already become F# plus fldCmd after its first character. F searches for a
            // marker made of the file separator 0x1c and part of the command. A one-character
            // command uses the separator alone, a three-character one adds the characters after F,
            // and any other length drops the first and last characters. FAB therefore looks for
            // 0x1c followed by AB, and the value runs from after the marker to the next separator
            // or the end of the message.
            if (cmdWithOutll.StartsWith("F"))
            {
                // If the marker is not found, the cursor is restored and mxLen is set to 0, so the
                // slot gets null and nothing is consumed.
                int startIx = ix;
                ix = 0;
                if (fldCmd.Length == 1)
                    cmdWithOutll = ((char)0x1c).ToString();
                else if (fldCmd.Length == 3)
                    cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                newValue = null;
                // The search starts at the beginning of the message, so an F field is found
                // wherever it lies relative to the current cursor.
                int startPos = Fipay100String.IndexOf(cmdWithOutll);
                if (startPos >= 0)
                {
                    fld_start_pos = startPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    startPos = newValue.IndexOf(((char)0x1c).ToString());
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length;
                }
                else
                {
                    ix = startIx;
                    mxLen = 0;
                }
            }
            // 750FModifier
            if (cmdWithOutll.StartsWith("G"))
            {
                ix = 0;
                if (fldCmd.Length == 1)
                    cmdWithOutll = ((char)0x1d).ToString();
                else if (fldCmd.Length >= 3)
                    cmdWithOutll = ((char)0x1d) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)0x1d) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                newValue = null;
                int startPos = Fipay100String.IndexOf(cmdWithOutll);
                if (startPos >= 0)
                {
                    fld_start_pos = startPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    startPos = newValue.IndexOf(((char)0x1d).ToString());
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length;
                }
            }
            // 750FModifier            
            if (cmdWithOutll.StartsWith("g"))
            {
                newValue = Fipay100String.Substring(ix);
                int startPos = newValue.IndexOf((char)0x1c);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                startPos = newValue.IndexOf((char)0x1d);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            // Tx ends the value at a character whose code comes from the two characters after Tx,
            // read by HexToInt. The step includes the terminator here too.
            if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    char endChar = (char)Console.BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    newValue = Fipay100String.Substring(ix);
                    int startPos = newValue.IndexOf(endChar);
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length + 1;
                }
            }
            // c reads up to the first comma within the next 20 characters. When fewer than 20
            // remain, it returns null with a step of 0. 12,34 gives 12 and a step of 3.
            if (cmdWithOutll.StartsWith("c"))
            {
                if (ix + 20 > Fipay100String.Length)
                {
                    mxLen = 0;
                    return (null);
                }
                newValue = Fipay100String.Substring(ix, 20);
                int startPos = newValue.IndexOf(',');
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            // P ends the value at the next '|' and steps over it.
            if (cmdWithOutll.StartsWith("P"))
            {
                newValue = Fipay100String.Substring(ix);
                int startPos = newValue.IndexOf((char)0x7c);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            return (newValue);
        }
        /// <summary>
        /// Encodes for the decoder by adding the markers and terminators that DecodeOneFieldType
        /// looks for. The checks are independent, and the FixedValue rule below runs after any of
        /// them, so it overrides their result.
        /// </summary>
        public override string FixForOutPutType(int fPos, string fldCmd, string cmdWithOutll, string curValue, ref int mxLen)
        {
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + cmdWithOutll.Substring(1);
            // F writes the separator and the command text after its first character in front of a
            // non-empty value: FAB with value 9 gives 0x1c, A, B, 9. An empty value writes no
            // marker, which the decoder reads back as null.
            if (cmdWithOutll.StartsWith("F"))
            {
                cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                if (curValue != "")
                    curValue = cmdWithOutll + curValue;
            }
            // g and Tx append the terminator their decode branches stop at.
            if (cmdWithOutll.StartsWith("g"))
                curValue = curValue + ((char)0x1d);
            if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    char endChar = (char)Console.BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    // With an empty value and an X or x as the fifth command character, no
                    // terminator is written.
                    if (curValue == "" && cmdWithOutll.Length > 4 && cmdWithOutll.Substring(4, 1).ToUpper() == ("X"))
                    {
                    }
                    else
                    {
                        curValue = curValue + endChar.ToString();
                    }
                }
            }
            // x pads or cuts the value to the field length.
            if (cmdWithOutll.StartsWith("x"))
                curValue = Console.BaseRout.PadChopLeft(curValue, mxLen);
            // c ends the value with the comma the decoder searches for.
            if (cmdWithOutll.StartsWith("c"))
                curValue = curValue + ",";
            string fldName = enumAvail_name[fPos];
            if (fldName.StartsWith("FixedValue"))
            {
                // A name like FixedValue_SOLMEREN_x always writes "SOLMEREN" padded to the field length,
                // whatever value is stored.
                string[] fixedValueArray = fldName.Split('_');
                // Names with fewer than three underscore-separated parts keep the supplied value.
                if (fixedValueArray.Length >= 3)
                    curValue = fixedValueArray[1].PadRight(mxLen);
            }
            return (curValue);
        }

        /// <summary>
        /// Clears all slots, then decodes slots 0 through fieldLengths.Length - 2 in enum order
        /// with one cursor that starts at start_pos. Each field begins where the previous one
        /// stopped, and the last index is not decoded.
        /// </summary>
        public override void FipayDecode(int start_pos, string Fipay100String)
        {
            Clear();
            int ix = start_pos;

            for (int j = 0; j < (fieldLengths.Length - 1); j++)
                DecodeOneField(j, Fipay100String, ref ix);
        }

        /// <summary>
        /// Builds the wire text for stored slot j, or returns null when nothing should be written
        /// for it. FLDCODE slots return null because a FLDLEN slot writes them. A FLDLEN slot
        /// writes the slot after it as length, code and data.
        /// </summary>
        private string FixForOutPut(int j)
        {
            string newValue = "";
            int mxLen = fieldLengths[j];
            if (enumAvail_name[j].StartsWith("FLDCODE"))
                return (null);                
            
            byte bv;
            // For FLDLEN the data slot is j + 1, and its name must end in the two hex digits of
            // its code. A null value there drops the whole group.
            if (enumAvail_name[j].StartsWith("FLDLEN"))
            {
                j++;
                if (hsh[j] == null)
                    return (null);

                string curValue = GetString(j);
                // The length character counts the data bytes plus 2 for itself and the code. Hex
                // text holds two digits per byte, so 0A0B0C gives 3 + 2 = 5. Convert.ToByte throws
                // OverflowException above 255.
                mxLen = curValue.Length;
                if (isHexField[j])
                    mxLen = (mxLen / 2) + 2;
                else
                    mxLen = mxLen + 2;

                bv = Convert.ToByte(mxLen);
                newValue = newValue + ((char)bv);

                // The code character comes from the last two characters of the data slot's name,
                // such as FLDCODE_h1A, read through HexToInt.
                bv = (byte)Console.BaseRout.HexToInt(this.enumAvail_name[j].Substring(this.enumAvail_name[j].Length - 2));
                newValue = newValue + ((char)bv);
                // mxLen now holds the data length, which is used below for padding.
                mxLen = mxLen - 2;
            }
            string str_hex = "";
            str_hex = GetString(j);
            // Hex slots are written as the raw character of each hex digit pair, after any length
            // and code prefix, and are not padded.
            if (isHexField[j])
            {
                for (int ix = 0; ix < str_hex.Length; ix += 2)
                {
                    bv = (byte)Console.BaseRout.HexToInt(str_hex.Substring(ix, 2));
                    newValue = newValue + ((char)bv);
                }
                return (newValue);
            }
            else if (field_indicators[j] != null)
            {
                string cmdWithOutll = field_indicators[j].Replace("ll", "");
                cmdWithOutll = cmdWithOutll.Replace("LL", "");
                // b pads or cuts the text to the field length before the type handling.
                if (cmdWithOutll.StartsWith("b"))
                {
                    str_hex = Console.BaseRout.PadChopLeft(str_hex, mxLen);
                }
                // B turns hex pairs back into raw characters. newValue already holds any FLDLEN
                // prefix, so str_hex then carries both and is returned on its own below.
                if (cmdWithOutll.StartsWith("B"))
                {
                    for (int ix = 0; ix < str_hex.Length; ix += 2)
                    {
                        bv = (byte)Console.BaseRout.HexToInt(str_hex.Substring(ix, 2));
                        newValue = newValue + ((char)bv);
                    }
                    str_hex = newValue;
                }
                // i writes the number as one byte, or as two bytes high first: 258 with length 2
                // gives the characters 1 and 2. Other lengths leave the text as it is.
                if (cmdWithOutll.StartsWith("i"))
                {
                    int num = Console.BaseRout.atoi(str_hex, 0);
                    if (mxLen == 2)
                        str_hex = ((char)(num / 256)) + "" + ((char)(num % 256));
                    if (mxLen == 1)
                        str_hex = "" + ((char)(num % 256));
                }

                str_hex = FixForOutPutType(j, field_indicators[j], cmdWithOutll, str_hex, ref mxLen);
                // ll puts the finished value's length in front, low byte first for a two-character
                // prefix: ABC gives the characters 3, 0 and then ABC.
                if (field_indicators[j].StartsWith("ll"))
                {
                    int hdrLen = str_hex.Length;
                    if(mxLen == 2)
                        str_hex = ((char)(hdrLen % 256)) + "" + ((char)(hdrLen / 256)) + str_hex;
                    if (mxLen == 1)
                        str_hex = ((char)(hdrLen % 256)) + "" + str_hex;
                    return(str_hex);
                }
                else if (field_indicators[j].StartsWith("LL"))
                {
                    // LL writes the same length with the high byte first.
                    int hdrLen = str_hex.Length;
                    if (mxLen == 2)
                        str_hex = ((char)(hdrLen / 256)) + "" + ((char)(hdrLen % 256)) + str_hex;
                    if (mxLen == 1)
                        str_hex = ((char)(hdrLen % 256)) + "" + str_hex;
                    return (str_hex);
                }
                else
                {
                    // P adds the '|' terminator that the decoder stops at.
                    if (cmdWithOutll.StartsWith("P"))
                    {
                        str_hex = str_hex + '|';
                    }
                    return (cmdWithOutll.StartsWith("B") ? str_hex : newValue + str_hex);
                }
            }

            // Plain fixed fields are padded or cut to their length. For a FLDLEN group, mxLen
            // equals the data length, so the data is left as it is.
            newValue = newValue + Console.BaseRout.PadChopLeft(str_hex, mxLen);
            return (newValue);
        }



        /// <summary>
        /// Encodes a supplied value for slot j in the same way, but skips the FLDLEN and FLDCODE
        /// handling and does not read the slot's stored value.
        /// </summary>
        private string FixForOutPut(int j,
                                     string curValue)
        {
            string newValue = "";
            int mxLen = fieldLengths[j];

            if (isHexField[j])
            {
                for (int ix = 0; ix < curValue.Length; ix += 2)
                {
                    byte bv = (byte)Console.BaseRout.HexToInt(curValue.Substring(ix, 2));
                    newValue = newValue + ((char)bv);
                }
                return (newValue);
            }
            else if (field_indicators[j] != null)
            {
                string cmdWithOutll = field_indicators[j].Replace("ll", "");
                cmdWithOutll = cmdWithOutll.Replace("LL", "");

                if (cmdWithOutll.StartsWith("b"))
                {
                    curValue = Console.BaseRout.PadChopLeft(curValue, mxLen);
                }
                if (cmdWithOutll.StartsWith("B"))
                {
                    for (int ix = 0; ix < curValue.Length; ix += 2)
                    {
                        byte bv = (byte)Console.BaseRout.HexToInt(curValue.Substring(ix, 2));
                        newValue = newValue + ((char)bv);
                    }
                    curValue = newValue;
                }
                if (cmdWithOutll.StartsWith("i"))
                {
                    int num = Console.BaseRout.atoi(curValue, 0);
                    if (mxLen == 2)
                        curValue = ((char)(num / 256)) + "" + ((char)(num % 256));
                    if (mxLen == 1)
                        curValue = "" + ((char)(num % 256));
                }

                curValue = FixForOutPutType(j, field_indicators[j], cmdWithOutll, curValue, ref mxLen);
                if (field_indicators[j].StartsWith("ll"))
                {
                    int hdrLen = curValue.Length;
                    if (mxLen == 2)
                        curValue = ((char)(hdrLen % 256)) + "" + ((char)(hdrLen / 256)) + curValue;
                    if (mxLen == 1)
                        curValue = ((char)(hdrLen % 256)) + "" + curValue;
                    return (curValue);
                }
                else if (field_indicators[j].StartsWith("LL"))
                {
                    int hdrLen = curValue.Length;
                    if (mxLen == 2)
                        curValue = ((char)(hdrLen / 256)) + "" + ((char)(hdrLen % 256)) + curValue;
                    if (mxLen == 1)
                        curValue = ((char)(hdrLen % 256)) + "" + curValue;
                    return (curValue);
                }
                else
                {
                    if (cmdWithOutll.StartsWith("P"))
                    {
                        curValue = curValue + '|';
                    }
                    return (curValue);
                }
            }
            newValue = newValue + Console.BaseRout.PadChopLeft(curValue, mxLen);
            return (newValue);
        }

        /// <summary>
        /// Joins the encoded slots from start_at up to but not including end_at in enum order.
        /// Slots that return null, such as FLDCODE slots and empty FLDLEN groups, are left out.
        /// </summary>
        public override string FipayCreate(int start_at,
                                   int end_at)
        {
            StringBuilder allFields = new StringBuilder();
            string curValue = "";
            for (int ix = start_at; ix < end_at; ix++)
            {
                curValue = FixForOutPut(ix);
                if (curValue != null)
                    allFields.Append(curValue);
            }
            curValue = allFields.ToString();
            return (curValue);
        }


        /// <summary>
        /// Encodes only the listed fields, in the given order, from their stored values.
        /// Convert.ToInt16 turns each enum member into its slot number, and a field listed twice is
        /// written twice.
        /// </summary>
        public override string FipayCreate(T[] arrOfFields)
        {
            StringBuilder allFields = new StringBuilder();
            string curValue = "";
            for (int ix = 0; ix < arrOfFields.Length; ix++)
            {
                curValue = FixForOutPut((Convert.ToInt16(arrOfFields[ix])),
                        GetString(arrOfFields[ix]));
                allFields.Append(curValue);
            }
            curValue = allFields.ToString();
            return (curValue);
        }
    }


    // V2 is used on environments that do not include the special character manipulation
    // in General Utilities.
    public class HashRecordFidClass_V2a<T> : HashRecordFidClass_V2<T>
    {
        /// <summary>
        /// Adds the p command: the marker is '|' plus the command text after p, or '|' alone for a
        /// one-character command. The marker is searched from the start of the message, and the
        /// value runs to the next '|'. Every other command goes to the V2 handling.
        /// </summary>
        public override string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen)
        {
            // For IPs, fldCmd will be modified to have leading '|'.
            if (cmdWithOutll.StartsWith("p"))
            {
                ix = 0;
                if (fldCmd.Length > 1)
                    cmdWithOutll = ((char)0x7c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)0x7c).ToString();
                newValue = null;
                int startPos = Fipay100String.IndexOf(cmdWithOutll);
                if (startPos >= 0)
                {
                    fld_start_pos = startPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    startPos = newValue.IndexOf(((char)0x7c).ToString());
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length;
                }
                return (newValue);
            }
            else return base.DecodeOneFieldType(fldCmd, cmdWithOutll, newValue, Fipay100String, recv_index, ref fld_start_pos, ref ix, ref fPos, ref mxLen);
        }
        /// <summary>
        /// Only the first matching command is applied here. The FixedValue rule and the bare-length
        /// padding run only when no command matched.
        /// </summary>
        public override string FixForOutPutType(int fPos, string fldCmd, string cmdWithOutll, string curValue, ref int mxLen)
        {
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + cmdWithOutll.Substring(1);
            if (cmdWithOutll.StartsWith("F"))
            {
                cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                if (curValue != "")
                    curValue = cmdWithOutll + curValue;
            }
            else if (cmdWithOutll.StartsWith("g"))
                curValue = curValue + ((char)0x1d);
            else if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    char endChar = (char)Console.BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    if (curValue == "" && cmdWithOutll.Length > 4 && cmdWithOutll.Substring(4, 1).ToUpper() == ("X"))
                    {
                    }
                    else
                    {
                        curValue = curValue + endChar.ToString();
                    }
                }
            }
            else if (cmdWithOutll.StartsWith("x"))
                curValue = Console.BaseRout.PadChopLeft(curValue, mxLen);
            else if (cmdWithOutll.StartsWith("c"))
                curValue = curValue + ",";
            else if (cmdWithOutll.StartsWith("p"))
            {
                // p writes '|' and the text after p in front of a non-empty value, which is the
                // marker the V2a decoder searches for.
                cmdWithOutll = ((char)0x7c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                if (curValue != "")
                    curValue = cmdWithOutll + curValue;                
            }
            else
            {
                // A suffix that is just the field length, such as _12 with length 12, is padded or
                // cut to that length here.
                string fldName = enumAvail_name[fPos];
                if (fldName.StartsWith("FixedValue"))
                {
                    string[] fixedValueArray = fldName.Split('_');
                    if (fixedValueArray.Length >= 3)
                        curValue = fixedValueArray[1].PadRight(mxLen);
                }
                else if (cmdWithOutll == mxLen.ToString())
                    curValue = Console.BaseRout.PadChopLeft(curValue, mxLen);
            }
            return (curValue);
        }
    }

    // V2b is for PririTo
    public class HashRecordFidClass_V2b<T> : HashRecordFidClass_V2<T>
    {
        /// <summary>
        /// Same as V2 except for F, which searches forward from fld_start_pos. DecodeOneField sets
        /// fld_start_pos to the current cursor, so an F marker earlier in the message is not
        /// matched.
        /// </summary>
        public override string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen)
        {
            // Fmodifier
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + fldCmd.Substring(1);
            if (cmdWithOutll.StartsWith("F"))
            {
                ix = 0;
                if (fldCmd.Length == 1)
                    cmdWithOutll = ((char)0x1c).ToString();
                else if (fldCmd.Length == 3)
                    cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)0x1c) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                newValue = null;
                // The search starts at fld_start_pos instead of at the start of the message.
                int startPos = Fipay100String.IndexOf(cmdWithOutll, fld_start_pos);
                if (startPos >= 0)
                {
                    fld_start_pos = startPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    startPos = newValue.IndexOf(((char)0x1c).ToString());
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length;
                }
            }
            // 750FModifier
            if (cmdWithOutll.StartsWith("G"))
            {
                ix = 0;
                if (fldCmd.Length == 1)
                    cmdWithOutll = ((char)0x1d).ToString();
                else if (fldCmd.Length >= 3)
                    cmdWithOutll = ((char)0x1d) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)0x1d) + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                newValue = null;
                int startPos = Fipay100String.IndexOf(cmdWithOutll);
                if (startPos >= 0)
                {
                    fld_start_pos = startPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    startPos = newValue.IndexOf(((char)0x1d).ToString());
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length;
                }
            }
            // 750FModifier            
            if (cmdWithOutll.StartsWith("g"))
            {
                newValue = Fipay100String.Substring(ix);
                int startPos = newValue.IndexOf((char)0x1c);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                startPos = newValue.IndexOf((char)0x1d);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    char endChar = (char)Console.BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    newValue = Fipay100String.Substring(ix);
                    int startPos = newValue.IndexOf(endChar);
                    if (startPos >= 0)
                        newValue = newValue.Substring(0, startPos);
                    mxLen = newValue.Length + 1;
                }
            }
            if (cmdWithOutll.StartsWith("c"))
            {
                newValue = Fipay100String.Substring(ix, 20);
                int startPos = newValue.IndexOf(',');
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            if (cmdWithOutll.StartsWith("P"))
            {
                newValue = Fipay100String.Substring(ix);
                int startPos = newValue.IndexOf((char)0x7c);
                if (startPos >= 0)
                    newValue = newValue.Substring(0, startPos);
                mxLen = newValue.Length + 1;
            }
            return (newValue);
        }
    }

}
