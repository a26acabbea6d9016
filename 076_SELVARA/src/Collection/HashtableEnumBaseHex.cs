using System;
using System.Text;
using System.Linq;
using System.Runtime;

using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using SELVARA.Console;

namespace SELVARA.Collection {
    // a user clss based on a very old one...
    public class HashtableEnumBaseHex<T1> : HashtableEnumBase<T1>, enum_decoder_interface {  // somewhere that have HEX vs binary.. must doo my better override here
        /// <summary>
        /// Per-field flag set by an "_h" size suffix; decoded values are stored as two hex digits
        /// per byte and encoded back to raw bytes on output.
        /// </summary>
        bool[] isHexField;
        /// <summary>
        /// Per-field size suffix kept when it starts with a letter (for example "ll2", "F1", "Vx");
        /// null means a plain fixed-length field.
        /// </summary>
        string[] field_indicators; // increase performance


        /// <summary>
        /// Comma-joined list of every field name, searched with IndexOf to check whether a FLDCODE_
        /// name exists before scanning the name array.
        /// </summary>
        protected string enumAvail = "";


        public HashtableEnumBaseHex()
            : base() {

        }
        public HashtableEnumBaseHex(int c_maxInternalFields, bool isFixed)
            : base(c_maxInternalFields, isFixed) {
        }

        /// <summary>
        /// The two arrays are sized like the base tables so the same field index works in all of
        /// them.
        /// </summary>
        public override void Allocate(int c_maxInternalFields, bool c_isFixedLen) {
            base.Allocate(c_maxInternalFields, c_isFixedLen);

            isHexField = new bool[c_maxInternalFields];
            field_indicators = new string[c_maxInternalFields];
        }

        /// <summary>
        /// Reads the size from the text after the last underscore. "NAME_12" gives length 12,
        /// "NAME_h4" gives a hex field of length 4, "NAME_ll2" keeps "ll2" as the indicator and
        /// gives length 2.
        /// </summary>
        public override void set_field_length(int ix, string field_name) {
            enumAvail += field_name + ",";
            enumAvail_name[ix] = field_name;
            int hx = field_name.LastIndexOf('_'); // '_X' or '_xNN
            int x = 0;
            fidBased[ix] = "";
            // hx > 0 skips names that have no underscore, or only a leading one; those get length
            // 0 and no indicator.
            if (hx > 0) { // size of field ..
                string hx_size = field_name.Substring(hx + 1);
                if (hx_size.StartsWith("h")) {
                    isHexField[ix] = true;
                    hx_size = hx_size.Substring(1);
                }
                if (hx_size[0] >= '0' && hx_size[0] <= '9')
                    x = SELVARA.Console.BaseRout.atoi(hx_size, 0);
                else {
                    // A letter followed by a digit ("b8", "i2") takes the number after that
                    // letter. A second letter 'x' or a leading 'V' with no digits gets length 1.
                    // Anything else parses from the third character on, so "ll2" gives 2.
                    if (hx_size.Length > 1 && hx_size[1] >= '0' && hx_size[1] <= '9')
                        x = SELVARA.Console.BaseRout.atoi(hx_size.Substring(1), 0);
                    else if (hx_size.Length > 1 && hx_size[1] == 'x') // VX_6 tpye hex to ascii length of 3..
                        x = 1; // add other fidbase with no digits define here ... 0 is variable..
                    else if (hx_size[0] == 'V') { // VisaBase..
                        x = 1;
                    }
                    else
                        x = SELVARA.Console.BaseRout.atoi(hx_size.Substring(2), 0);
                    // Only suffixes that start with a letter are kept here, so a null indicator
                    // means a plain numeric size.
                    field_indicators[ix] = hx_size;
                }
            }
            fieldLengths[ix] = x;

        }

        public override void DecodeOneField(int j, string Fipay100String, ref int ix) {
            int fld_start_pos = 0;
            int fld_end_pos = 0;
            int recv_index = 0;
            DecodeOneField(j, Fipay100String, ref ix, ref fld_start_pos, ref fld_end_pos, ref recv_index);
        }

        /// <summary>
        /// Decodes field j starting at ix and moves ix past it. recv_index stays -1 unless a value
        /// was taken. fld_start_pos and fld_end_pos mark where the raw value sat in the message.
        /// </summary>
        public override void DecodeOneField(int j, string Fipay100String, ref int ix, ref int fld_start_pos, ref int fld_end_pos, ref int recv_index) {
            string curStr = "";
            int fPos = j;  // j-1 is 0 base as it in c#
            int mxLen = 0;
            recv_index = -1;
            // Fields that start with F or N are found by their marker, so they rescan from
            // position 0 even when earlier fields have used up the whole message.
            if (ix < Fipay100String.Length == false) {
                if (field_indicators[j] != null) {
                    if ("FN".Contains(field_indicators[j].Substring(0, 1))) ix = 0;
                }
                if (ix < Fipay100String.Length == false) return;
            }
            if (enumAvail_name[j].StartsWith("FLDCODE")) return; // not going to be decoded
            // TLV-style field: the byte at ix is the total length including itself and the code
            // byte, and the next byte is the code. With length 7 and code 0x1A, 5 data bytes are
            // stored into the FLDCODE_1A field.
            if (enumAvail_name[j].StartsWith("FLDLEN")) {
                mxLen = Fipay100String[ix];
                // A zero length byte stops the walk and leaves ix where it is.
                if (mxLen > 0) { // binay value ends with zero
                    mxLen -= 2; // skip the com that has 2 length
                    if (mxLen + ix + 2 > Fipay100String.Length) return; // out of string  data
                    string dest = SELVARA.Console.BaseRout.IntToHex((int)Fipay100String[ix + 1]);
                    string nextKeyVal = "FLDCODE_" + dest;
                    // The code byte may match a plain, hex ("h") or binary ("b") FLDCODE entry;
                    // the first one found wins.
                    if (enumAvail.IndexOf(nextKeyVal) < 0) {
                        nextKeyVal = "FLDCODE_h" + dest;
                        if (enumAvail.IndexOf(nextKeyVal) < 0)
                            nextKeyVal = "FLDCODE_b" + dest;
                    }
                    // j is reused to hold the matched FLDCODE slot, so the value is stored under
                    // that entry and not under the FLDLEN entry.
                    j = -1;
                    for (int i = 0; i < enumAvail_name.Length; i++)
                        if (nextKeyVal == enumAvail_name[i]) {
                            j = i;
                            break;
                        }
                    if (j == -1) return;
                    curStr = Fipay100String.Substring(ix + 2, mxLen);  // fixed length field...
                    recv_index = j;
                    fld_start_pos = ix + 2;
                    fld_end_pos = fld_start_pos + mxLen;
                    if (isHexField[j]) {
                        string curStr2 = "";
                        for (int i = 0; i < curStr.Length; i++)
                            curStr2 += SELVARA.Console.BaseRout.IntToHex((int)curStr[i]);
                        curStr = curStr2;
                    }
                    hsh[j] = curStr;
                    ix = ix + (mxLen + 2);
                }

            }
            else {
                mxLen = fieldLengths[j];  // mx length to be pass to the next subroutines..
                // Fields with length 0 and no indicator take no bytes and are skipped. Marker
                // fields with length 0 still go on to marker decoding.
                if (mxLen > 0 || field_indicators[j] != null) {
                    if (mxLen + ix > Fipay100String.Length)
                        return;
                    curStr = Fipay100String.Substring(ix, mxLen);
                    recv_index = j;
                    fld_start_pos = ix;
                    if (field_indicators[j] != null) {
                        // need to overload the current function, but easy to implement here..
                        string cmdWithOutll = field_indicators[j].Replace("ll", "").Replace("LL", "");
                        string fldCmd = field_indicators[j];
                        // "ll" prefix: the length is a 1-byte or, when the size is 2, a
                        // little-endian 2-byte count. Bytes 0x05,0x01 give 261. mxLen then grows
                        // by the data length so ix moves past both prefix and data.
                        if (fldCmd.StartsWith("ll")) {
                            int lenVal = (byte)curStr[0];
                            int realSkip = 1;

                            if (mxLen == 2) { // something like i2...
                                lenVal = (byte)curStr[0] + ((byte)curStr[1]) * 256;
                                realSkip = 2;
                            }
                            // When the declared length runs past the end, recv_index is reset to
                            // -1 and nothing is stored.
                            if (ix + realSkip + lenVal > Fipay100String.Length) { // out of string data
                                recv_index = -1;
                                return;
                            }
                            curStr = Fipay100String.Substring(ix + realSkip, lenVal);
                            mxLen += lenVal;
                        }
                        // "LL" prefix is the big-endian form: bytes 0x01,0x05 give 261.
                        if (fldCmd.StartsWith("LL")) {
                            int lenVal = (byte)curStr[0];
                            int realSkip = 1;
                            if (mxLen == 2) { // something like i2...
                                lenVal = (byte)curStr[1] + ((byte)curStr[0]) * 256;
                                realSkip = 2;
                            }
                            if (ix + realSkip + lenVal > Fipay100String.Length) { // out of string data
                                recv_index = -1;
                                return;
                            }

                            curStr = Fipay100String.Substring(ix + realSkip, lenVal);
                            mxLen += lenVal;
                        }
                        // support some thing like asisidbased actType like ll b8
                        if (cmdWithOutll.StartsWith("B")) {
                            // same as HexToAscii ... different ...
                            string curStr2 = "";
                            for (int i = 0; i < curStr.Length; i++)
                                curStr2 += SELVARA.Console.BaseRout.IntToHex((int)curStr[i]);
                            curStr = curStr2;
                        }
                        if (cmdWithOutll.StartsWith("i")) {
                            int iVal = (byte)curStr[0];
                            // When the size is 2, the first byte is the high byte and the second
                            // the low byte, the same order the encoder writes.
                            if (mxLen == 2)
                                iVal = (byte)curStr[1] + ((byte)curStr[0]) * 256; // Motorlaoar?? FPayReq_Process.go_AmtDec scr = BaseRout.IntToHex(scr[1]) + BaseRout.IntToHex(scr[0]);
                            curStr = iVal.ToString();
                        }

                        // The subclass hook may move ix, fld_start_pos and mxLen, for example for
                        // marker fields found elsewhere in the message.
                        curStr = DecodeOneFieldType(fldCmd, cmdWithOutll, curStr, Fipay100String, recv_index, ref fld_start_pos, ref ix, ref fPos, ref mxLen);
                    }

                    // always hex?
                    if (isHexField[j]) {
                        string curStr2 = "";
                        for (int i = 0; i < curStr.Length; i++) {
                            byte ch = (byte)curStr[i];
                            curStr2 += ch.ToString("X2");
                        }
                        curStr = curStr2;
                    }
                    // Stored under the original field index fPos, which the hook may change.
                    hsh[fPos] = curStr;
                    // After a marker search ix is the marker's data start, and it moves on by the
                    // length found plus any terminator counted in mxLen.
                    ix = ix + mxLen;
                    fld_end_pos = ix;
                }
            }
        }
        // Create override function to override decoding binary input..
        // It is passed by reference to ix pointer..
        /// <summary>
        ///  this one only called when fld command actType is set
        /// </summary>
        public virtual string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen) {
            // _cmdWithOutll like "g", "LLLL" so on
            return newValue;
        }

        public virtual string FixForOutPutType(int fPos, string field_indicators, string cmdWithOutll, string curValue, ref int mxLen) {
            return curValue; // do noting as normal data is.. no corresponding

        }

        /// <summary>
        /// The decode walk is sequential: each field starts where the previous one ended.
        /// </summary>
        public override void FipayDecode(int start_pos, string Fipay100String) {
            Clear();
            int ix = start_pos;
            // The last slot is never decoded.
            for (int j = 0; j < this.fieldLengths.Length - 1; j++) // assume last one is reserved
                this.DecodeOneField(j, Fipay100String, ref ix);
        }

        string FixForOutPut(int j)
        {
            string Fipay100String = "";
            int mxLen = fieldLengths[j];
            // FLDCODE entries are written only through the FLDLEN entry in front of them.
            if (enumAvail_name[j].StartsWith("FLDCODE")) return null;
            // The FLDLEN entry writes the next (FLDCODE) field: a length byte that counts itself
            // and the code byte, then the code byte taken from the last two hex digits of the
            // name, then the data. The next loop iteration returns null for that FLDCODE entry, so
            // it is not written twice.
            if (enumAvail_name[j].StartsWith("FLDLEN")) {
                j++;
                // Returning null drops the whole TLV from the output when there is no value.
                if (hsh[j] == null) return null;  // do not insert
                string hxStr;
                hxStr = GetString(j);
                mxLen = hxStr.Length;

                if (isHexField[j]) { // binary version of HEX
                    // A hex value is two text characters per output byte, so "4142" gives length
                    // byte 4.
                    mxLen = mxLen / 2;
                    mxLen += 2; // add lengh to it ..
                }
                else
                    mxLen += 2; // addlength of 2 .
                Fipay100String += ((char)((byte)mxLen)).ToString();
                string key2 = enumAvail_name[j];
                Fipay100String += ((char)(BaseRout.HexToInt(key2.Substring(key2.Length - 2)))).ToString();

                mxLen -= 2; // to skip to the actural real code
            }
            string curStr = GetString(j);
            // Hex fields turn each pair of digits back into one byte and return at once, so
            // indicator handling below is skipped for them.
            if (isHexField[j]) {
                // hex "20" to ascii ' '
                for (int i = 0; i < curStr.Length; i += 2) {
                    byte bCh = (byte)BaseRout.HexToInt(curStr.Substring(i, 2));
                    Fipay100String += ((char)bCh).ToString();
                }
                return Fipay100String;
            }

            if (field_indicators[j] != null) {
                string cmdWithOutll = field_indicators[j].Replace("ll", "").Replace("LL", "");

                if (cmdWithOutll.StartsWith("b")) {
                    // no further action ... binary as it is 
                    curStr = Fipay100String + BaseRout.PadChopLeft(curStr, mxLen);
                }
                if (cmdWithOutll.StartsWith("B")) {
                    // from HexToAscii  // convert from ascii string to real ascii
                    // param is like HexData HexToAscii(lenHexData,DataBytes); so on...
                    for (int i = 0; i < curStr.Length; i += 2) {
                        byte bCh = (byte)BaseRout.HexToInt(curStr.Substring(i, 2));
                        Fipay100String += ((char)bCh).ToString();
                    }
                    curStr = Fipay100String;
                }
                if (cmdWithOutll.StartsWith("i")) {   // cat convert int to char

                    int iVal = BaseRout.atoi(curStr, 0);
                    if (mxLen == 2)
                        curStr = ((char)(iVal / 256)).ToString() + ((char)(iVal % 256)).ToString();
                    if (mxLen == 1)
                        curStr = ((char)(iVal % 256)).ToString();
                    // convert iVal into length string of 2 into curr..
                }
                // The type hook runs before the length prefix is added, so any marker or
                // terminator it adds is counted in that length.
                curStr = FixForOutPutType(j, field_indicators[j], cmdWithOutll, curStr, ref mxLen);
                // "ll" writes the little-endian length in front; this is the same byte order the
                // decoder reads.
                if (field_indicators[j].StartsWith("ll")) {// insert lL fromat to the data..
                    int len = curStr.Length;
                    if (mxLen == 2)
                        curStr = ((char)((len) % 256)).ToString() + ((char)((len) / 256)).ToString() + curStr;
                    if (mxLen == 1)
                        curStr = ((char)((len) % 256)).ToString() + curStr;
                    return curStr;
                }
                if (field_indicators[j].StartsWith("LL")) {// insert lL fromat to the data..
                    int len = curStr.Length;
                    if (mxLen == 2)
                        curStr = ((char)((len) / 256)).ToString() + ((char)((len) % 256)).ToString() + curStr;
                    if (mxLen == 1)
                        curStr = ((char)((len) % 256)).ToString() + curStr;
                    return curStr;
                }

                return curStr;
            }
            // Plain fixed fields are padded or cut to their declared length.
            Fipay100String += BaseRout.PadChopLeft(curStr, mxLen);
            return Fipay100String;
        }

        /// <summary>
        /// Fields from start_at up to, but not including, end_at are joined in index order. A null
        /// result leaves that field out.
        /// </summary>
        public override string FipayCreate(int start_at, int end_at) {
            StringBuilder sb = new StringBuilder();
            string curStr = "";
            for (int j = start_at; j < end_at; j++) {
                curStr = FixForOutPut(j);
                if (curStr != null) // fixed len field.. could have zero len F000_2 ..or so.. length
                    sb.Append(curStr);
            }
            curStr = sb.ToString();
            return curStr;
        }


    }
}
