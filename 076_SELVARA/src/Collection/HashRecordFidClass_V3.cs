/*
 * Adds marker and terminator field formats: DecodeOneFieldType extracts a field from the message
 * and FixForOutPutType builds its output text. The base DecodeOneField calls the first after
 * reading mxLen characters at ix, stores the result and advances ix by mxLen, so each branch
 * steers the next read through ix and mxLen. FixForOutPut calls the second after its b, B and i
 * conversions and before any ll or LL length prefix. F, H, G, Sx and Rx find a marker anywhere in
 * the message, while g, Tx, c and P read from ix to a terminator.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

using SELVARA.Console;

namespace SELVARA.Collection {
    // I wish I have been implemented Version 3 much earlier to save some time...
    public class HashRecordFidClass_V3<T1> : HashRecordFidClass_V2<T1> {
        /// <summary>
        /// Commands that match no branch return newValue unchanged, which keeps the caller's plain
        /// fixed-length read; a marker branch whose marker is absent returns null.
        /// </summary>
        public override string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen) {
            // N is an alias: "N5" becomes "F#5", which the F branch turns into an FS followed by
            // "#5", the same marker FixForOutPutType writes for N5.
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + cmdWithOutll.Substring(1); // as F#
            // The F, H and G branches each rewrite cmdWithOutll to start with their enumc
            // delimiter, so the later letter tests see that delimiter rather than the command
            // letter.
            if (cmdWithOutll.StartsWith("F")) {
                // The marker is searched for in the whole message, so the running position is
                // dropped; if the marker is absent, ix stays 0.
                ix = 0; // continue as ix = new ix;
                // fldCmd decides whether the tag after F is kept: "F12" searches for FS plus "12",
                // while a one-character command searches for the bare FS.
                if (fldCmd.Length >= 2)
                    cmdWithOutll = ((char)(enumc.FS)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)(enumc.FS)).ToString();
                newValue = null;
                int hx_pos = Fipay100String.IndexOf(cmdWithOutll);
                if (hx_pos >= 0) {
                    // The value runs from just after the marker to before the next FS or the
                    // message end; with ix and mxLen set to its start and length, the caller's ix
                    // += mxLen lands on that FS.
                    fld_start_pos = hx_pos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    hx_pos = newValue.IndexOf(((char)(enumc.FS)).ToString());
                    if (hx_pos >= 0)
                        newValue = newValue.Substring(0, hx_pos);
                    mxLen = newValue.Length;
                }
            }
            if (cmdWithOutll.StartsWith("H")) {
                ix = 0;
                if (fldCmd.Length >= 2)
                    cmdWithOutll = ((char)(enumc.RSC)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)(enumc.RSC)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                newValue = null;
                int hx_pos = Fipay100String.IndexOf(cmdWithOutll);
                if (hx_pos >= 0) {
                    fld_start_pos = hx_pos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    hx_pos = newValue.IndexOf(((char)(enumc.RSC)).ToString());
                    if (hx_pos >= 0)
                        newValue = newValue.Substring(0, hx_pos);
                    mxLen = newValue.Length;
                }
            }
            // Sx spells its tag in hex: after the FS, each three-character group such as "x41"
            // adds the character with that hex code, so "Sx41x42" gives FS plus codes 0x41 and
            // 0x42; a trailing partial group is ignored.
            if (cmdWithOutll.StartsWith("Sx") && cmdWithOutll.Length >= 4) {
                string altCmd = ((char)(enumc.FS)).ToString();
                string splData = cmdWithOutll.Substring(1);
                int cntt = splData.Length / 3;
                for (int i = 0; i < cntt; i++) {
                    string dat = splData.Substring(i * 3, 3);
                    dat = dat.Substring(1);
                    char nByte = (char)BaseRout.HexToInt(dat);
                    altCmd += nByte.ToString();
                }
                newValue = null;
                int hx_pos = Fipay100String.IndexOf(altCmd);
                if (hx_pos >= 0) {
                    fld_start_pos = hx_pos + altCmd.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    hx_pos = newValue.IndexOf(((char)(enumc.FS)).ToString());
                    if (hx_pos >= 0)
                        newValue = newValue.Substring(0, hx_pos);
                    mxLen = newValue.Length;
                }

            }
            if (cmdWithOutll.StartsWith("Rx") && cmdWithOutll.Length >= 4) {
                string altCmd = ((char)(enumc.RSC)).ToString();
                string splData = cmdWithOutll.Substring(1);
                int cntt = splData.Length / 3;
                for (int i = 0; i < cntt; i++) {
                    string dat = splData.Substring(i * 3, 3);
                    dat = dat.Substring(1);
                    char nByte = (char)BaseRout.HexToInt(dat);
                    altCmd += nByte.ToString();
                }

                newValue = null;
                int hx_pos = Fipay100String.IndexOf(altCmd);
                if (hx_pos >= 0) {
                    fld_start_pos = hx_pos + altCmd.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    hx_pos = newValue.IndexOf(((char)(enumc.RSC)).ToString());
                    if (hx_pos >= 0)
                        newValue = newValue.Substring(0, hx_pos);
                    mxLen = newValue.Length;
                }
            }
            // G keeps its tag only when fldCmd has at least three characters; shorter commands
            // search for the bare GS, and the value ends at the next GS.
            if (cmdWithOutll.StartsWith("G")) {
                ix = 0;
                if (fldCmd.Length >= 3)  // leng should be 3.. cause one more char to be right order (include ::if used
                    cmdWithOutll = ((char)(enumc.GS)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                else
                    cmdWithOutll = ((char)(enumc.GS)).ToString();
                newValue = null;
                int hx_pos = Fipay100String.IndexOf(cmdWithOutll);
                if (hx_pos >= 0) {
                    fld_start_pos = hx_pos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    hx_pos = newValue.IndexOf(((char)(enumc.GS)).ToString());
                    if (hx_pos >= 0)
                        newValue = newValue.Substring(0, hx_pos);
                    mxLen = newValue.Length;
                }
            }
            // g reads from the current ix; cutting at FS and then at GS keeps the text before
            // whichever delimiter comes first.
            if (cmdWithOutll.StartsWith("g")) { // should be end of the line..
                newValue = Fipay100String.Substring(ix);
                int gs_pos = newValue.IndexOf(((char)(enumc.FS)));
                if (gs_pos >= 0)
                    newValue = newValue.Substring(0, gs_pos);
                gs_pos = newValue.IndexOf(((char)(enumc.GS)));
                if (gs_pos >= 0)
                    newValue = newValue.Substring(0, gs_pos);
                // The extra 1 steps the caller over the terminator, so "AB" followed by FS gives
                // mxLen 3; the 1 is added even when no terminator was found.
                mxLen = newValue.Length + 1;
            }
            if (cmdWithOutll.StartsWith("Tx") && cmdWithOutll.Length >= 4) {
                // The two hex digits after "Tx" name the terminator, e.g. "Tx7C" stops at the
                // character with code 0x7C.
                char nxSpl = (char)BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                newValue = Fipay100String.Substring(ix);
                int gs_pos = newValue.IndexOf(nxSpl);
                if (gs_pos >= 0)
                    newValue = newValue.Substring(0, gs_pos);
                mxLen = newValue.Length + 1;
            }
            // c command
            if (cmdWithOutll.StartsWith("c")) {
                // Reads up to 20 characters from ix. When fewer than 20 characters remain, the
                // rest of the message is read.
                newValue = Fipay100String.Substring(ix, Math.Min(20, Fipay100String.Length - ix)); // true c command..so be it..
                // A comma also ends the value and is stepped over: "12,34" at ix gives "12" and
                // mxLen 3.
                int cm_pos = newValue.IndexOf(',');
                if (cm_pos >= 0)
                    newValue = newValue.Substring(0, cm_pos);
                mxLen = newValue.Length + 1;
            }
            // surprise: P command..new one.
            if (cmdWithOutll.StartsWith("P")) {// Params command ...
                newValue = Fipay100String.Substring(ix);
                int gs_pos = newValue.IndexOf('|');
                if (gs_pos >= 0)
                    newValue = newValue.Substring(0, gs_pos);
                mxLen = newValue.Length + 1;

            }
            return newValue; // no chnage if not range..
        }

        /// <summary>
        /// The text returned here is what FixForOutPut measures for any ll or LL length prefix, so
        /// markers and terminators added below count in that length.
        /// </summary>
        public override string FixForOutPutType(int fPos, string fldCmd, string cmdWithOutll, string curValue, ref int mxLen) {
            if (cmdWithOutll.StartsWith("N"))
                cmdWithOutll = "F#" + cmdWithOutll.Substring(1); // as F#
            // The tag after F is always kept, matching the marker DecodeOneFieldType searches for
            // when fldCmd has two or more characters; an empty value writes nothing, not even the
            // marker.
            if (cmdWithOutll.StartsWith("F")) {
                cmdWithOutll = ((char)(enumc.FS)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                if (curValue != "")
                    curValue = cmdWithOutll + curValue;
            }
            if (cmdWithOutll.StartsWith("H")) { // FS for cmd between RS and GS include RS GS
                cmdWithOutll = ((char)(enumc.RSC)).ToString() + cmdWithOutll.Substring(1, cmdWithOutll.Length - 1);
                if (curValue != "")
                    curValue = cmdWithOutll + curValue;
            }
            // g appends the GS that the g decode stops at, even after an empty value.
            if (cmdWithOutll.StartsWith("g"))
                curValue = curValue + ((char)(enumc.GS)).ToString();
            if (cmdWithOutll.StartsWith("Tx") && cmdWithOutll.Length >= 4) {
                char curSpl = (char)BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                // With an X or x after the hex digits, as in "Tx7Cx", an empty value stays empty
                // instead of becoming a lone terminator.
                if (curValue == "" && cmdWithOutll.Length > 4 && cmdWithOutll.Substring(4, 1).ToUpper() == "X") {
                }
                else
                    curValue = curValue + curSpl.ToString();
            }
            // Sx writes the same FS-plus-hex marker that the Sx decode searches for, and only
            // before a non-empty value.
            if (cmdWithOutll.StartsWith("Sx") && cmdWithOutll.Length >= 4) {
                string altCmd = ((char)(enumc.FS)).ToString();
                string splData = cmdWithOutll.Substring(1);
                int cntt = splData.Length / 3;
                for (int i = 0; i < cntt; i++) {
                    string dat = splData.Substring(i * 3, 3);
                    dat = dat.Substring(1);
                    char nByte = (char)BaseRout.HexToInt(dat);
                    altCmd += nByte.ToString();
                }
                if (curValue != "")
                    curValue = altCmd + curValue;
            }

            if (cmdWithOutll.StartsWith("Ex") && cmdWithOutll.Length >= 4) {
                string altCmd = ((char)(enumc.FS)).ToString();
                string splData = cmdWithOutll.Substring(1);
                int cntt = splData.Length / 3;
                for (int i = 0; i < cntt; i++) {
                    string dat = splData.Substring(i * 3, 3);
                    dat = dat.Substring(1);
                    char nByte = (char)BaseRout.HexToInt(dat);
                    altCmd += nByte.ToString();
                }
                // Ex builds the Sx marker but tests against null rather than "", so an empty value
                // is still written as the bare marker.
                if (curValue != null)
                    curValue = altCmd + curValue;
            }
            if (cmdWithOutll.StartsWith("Rx") && cmdWithOutll.Length >= 4) {
                string altCmd = ((char)(enumc.RSC)).ToString();
                string splData = cmdWithOutll.Substring(1);
                int cntt = splData.Length / 3;
                for (int i = 0; i < cntt; i++) {
                    string dat = splData.Substring(i * 3, 3);
                    dat = dat.Substring(1);
                    char nByte = (char)BaseRout.HexToInt(dat);
                    altCmd += nByte.ToString();
                }
                if (curValue != "")
                    curValue = altCmd + curValue;
            }
            if (cmdWithOutll.StartsWith("x"))
                curValue = BaseRout.PadChopLeft(curValue, mxLen); // overlaod atleast 
            // c appends the comma that the c decode stops at.
            if (cmdWithOutll.StartsWith("c"))
                curValue = curValue + ',';  // append , att the end
            // to support data overload somewhere...
            string fldKey = enumAvail_name[fPos];
            // A name like "FixedValue_SOLMEREN_3" always writes "SOLMEREN", right-padded to mxLen, whatever
            // value is stored.
            if (fldKey.StartsWith("FixedValue")) {
                // This runs last and keys on the full field name, not the command, so it replaces
                // any marker or terminator added above; "FixedValue_3" splits into only two parts
                // and keeps the stored value.
                string[] vlDats = fldKey.Split('_');
                if (vlDats.Length >= 3) // after FixedValue_
                    curValue = vlDats[1].PadRight(mxLen);

            }
            return curValue;
        }

    }
}
