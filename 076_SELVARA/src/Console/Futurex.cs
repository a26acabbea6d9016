/*
 * Builds and reads semicolon-delimited token messages in which each field is a two-letter FTX_ENUM
 * name followed directly by its value and a ';'. The Create...Request methods fill HashtableFTX
 * with the fields for one operation, and FTXCreate serializes that dictionary. FTXDecode parses a
 * reply string back into the same dictionary. The result getters then check the operation name
 * held in AO and a marker substring in AG before decoding the payload field. Builders never clear
 * earlier fields, so Clear or a new instance is needed between unrelated messages;
 * CreateDummyReponse produces canned replies in the same field layout the getters read.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SELVARA.Console
{
    public class Futurex
    {
       
        /// <summary>
        /// Holds every field of the current message, keyed by token. It is public, so callers can
        /// read or change fields directly, bypassing SetString and the BaseRout.DefaultValue step
        /// in GetString.
        /// </summary>
        public Dictionary<FTX_ENUM, string> HashtableFTX = new Dictionary<FTX_ENUM, string>();
        
        
        #region public enum
        /// <summary>
        /// Member names must equal the AO value exactly, because GetTranType maps by comparing each
        /// enum name with the stored string; Unknown is the fallback when nothing matches.
        /// </summary>
        public enum TranTypes 
        {
            Unknown = 0, 
            ECHO = 1,
            ERRO = 2,
            GPED = 3,
            TDAS = 4,
            TDAA = 5,
            GPSR = 6,
            TDAB = 7,
            ONGA = 8
        }

        /// <summary>
        /// Every member name is two letters, which FTXDecode relies on to split a segment into
        /// token and value. The declaration order here is the order in which FTXCreate writes
        /// fields.
        /// </summary>
        public enum FTX_ENUM
        {
            AO, AG, BC, BN, BO, BF, BT, BJ, AK, AI, GH, FS, CH, ZA, XC, XA, XB, 
            RC, BK, GK, AT, OP, AU, AW, AM, AN, BB, CE, SD, GF, NB, ND, PN, KS, 
            EE, PE, CB, MK, RD, RI, TO, TL, RA, RZ, IN, ID
        }

        /// <summary>
        /// The numeric values line up with the codes "1", "2" and "3" that GetTranslateResult reads
        /// from the AK or ID field.
        /// </summary>
        public enum DataTypes 
        {
            Unknown = 0, 
            Track1 = 1, 
            Track2 = 2, 
            Other = 3
        }
        #endregion
        
        public Futurex()
        {
        }

        /// <summary>
        /// Sets only AO, so on a reused instance any fields left from an earlier request are sent
        /// along with it.
        /// </summary>
        public void CreateEchoRequest()
        {
            SetString(FTX_ENUM.AO, "ECHO");
        }

        /// <summary>
        /// Makes a reply for the request's AO without any device. AO and AG are copied so that
        /// GetTranType and the AG marker checks in the result getters succeed, and per-type fields
        /// get fixed values. An AO outside the listed cases, such as GPED, yields a reply with only
        /// AO and AG.
        /// </summary>
        public static Futurex CreateDummyReponse(Futurex request)
        {
            Futurex response = new Futurex();
            response.SetString(FTX_ENUM.AO, request.GetString(FTX_ENUM.AO));
            // Each case sets the fields the matching getter reads: BO for GPSR and TDAA, BO plus
            // PN and AK for TDAB, and AK plus IN and ID for ONGA.
            switch (request.GetString(FTX_ENUM.AO))
            {
                case "ECHO":
                    //Unit Echo Response
                    response.SetString(FTX_ENUM.BC, "6.1.2.3k");
                    break;
                case "GPSR":
                    //GPE Decrypt / Encrypt Response
                    response.SetString(FTX_ENUM.BO, 
                        "30313238373335373B343031323030303033333333303032363D31363034313031313030303031323334353637383F");
                    response.SetString(FTX_ENUM.GF, "Y");
                    break;
                case "TDAA":
                    //TripleDESTranslateDataToString Response
                    response.SetString(FTX_ENUM.BO, 
                        "00608A339F0B32047685F18D9A9499925439955C154352ABEA7F4F234621ABD34C394C17F5BA76954B20588CD25F6231E1E710A635F4C5E950AFA3AE470ECA3CC7E53CAB02A0FE3D24DF7246925B3E686E3554F59F28404D3AB4FE21C3FF62F25FEEF3EF44686E560F2E3CD78E669D8401A994B31BEF30BEFA95C0DD22D0C8021B17D6F07D66C3AD3DCD6CDCB3098C3CD7E34CA60B7A4B9DD027600349516BA3A31DB523D250C2CD3F97038F96814DC4D50E11F1EC16243130938E60F38C75A6FCC8D69BEFB967B3B2609031410279AE772AEA461A73B6996331D7CE85F11E45D048F4975203B3B8DFEEAC526FC35BCFBFA572919D4B6955671D63734637A8B1");
                    response.SetString(FTX_ENUM.GF, "Y");
                    break;
                case "TDAB":
                    //TripleDESTranslateDataToString with Bin Response
                    response.SetString(FTX_ENUM.BO,
                        "85FE6CA24601BF455AB6A79DC9FC3DB3B9D22C390DB3BE478742D2AB9623E99C5B1710483B35525516C3DCF8E24D57B239791E85DA7AB1A279039EF7817630880D0C02199C7F191E4B8CCC4B959F84EF5C713F17949ED9619FE8D22E99891229A1379C40ECC2DCEB9F98C1218B881B195A9920E5069BB2983E424C5F986D39D99138E099CD1662A28662F7116FEB24BD2E70C868F30339B9B32021F85B55F71AF98FCAAEB145E2D1527B61AD5BC9B776500A449FC3E1C2B81F539768C090E50E86AFC942E88EB07826C2D4B0EA71AFC5DCF8C8C3231045B0BBC0A9865B0A894F6DB6694E44F7B5AB881107B0D7AC613E0E48C86D18BA03DE5F76D1F17BE1BA18");
                    response.SetString(FTX_ENUM.PN, "541333");
                    response.SetString(FTX_ENUM.AK, "2");
                    response.SetString(FTX_ENUM.GF, "Y");
                    break;
                case "ONGA":
                    //OnGuardTranslateCardData Response
                    response.SetString(FTX_ENUM.AK, "3F6DB4BA4BD05E2785BDB8A072C3CE220F10DB4B89AD5E1C6AE01868E130D0117782473F87896F5D8F92B77FA57E9B4867SOLMEREN539D7D446F253C7634FC1D1164DB3FE5A458C0850E0045DCAFCC830DA3F44F7103D8509BE0656F0ACDF5D458392131138C8B70C7E3F92650126F23F8225FDBBBC5EB599752E7FB8DD203247BD987C5C989945675A9B7989F71571A0CD0D73441ED5CC754DCCA69BD8C21BEA00C84E59ADAF5FEB35074A2A8B2DAD7F6A7306BC634CD5C67D318BC021D68DF0E5C476C54A9DFF8354A791E8617BD70CBC793F9D8E4991ED36A2622824DE9EFCC99E3047F59E5D320D03B9A975B1FF06579DA5D3976ACE08B7E0D361E35E42EEE48B");
                    response.SetString(FTX_ENUM.ID, "2");
                    response.SetString(FTX_ENUM.IN, "541333");
                    response.SetString(FTX_ENUM.GF, "Y");
                    break;
            }
            // AG is set last, but field order in the output is decided by FTXCreate, not by the
            // order of these calls.
            response.SetString(FTX_ENUM.AG, request.GetString(FTX_ENUM.AG));

            return response;
        }

        /// <summary>
        /// Builds a GPSR request with ZA "4", where the encrypt request uses ZA "3". The Base64
        /// input is turned back into a string through BaseRout.GetString and then passed to
        /// BaseRout.HexEncode for BO.
        /// </summary>
        public void CreateDecryptRequest(string keySlot, string data)
        {
            SetString(FTX_ENUM.AO, "GPSR");
            SetString(FTX_ENUM.ZA, "4");
            SetString(FTX_ENUM.RC, keySlot);
            SetString(FTX_ENUM.FS, "6");
            SetString(FTX_ENUM.CE, "4");
            // Convert.FromBase64String throws FormatException on input that is not valid Base64,
            // and nothing here catches it.
            string sAnsi = BaseRout.GetString(Convert.FromBase64String(data)); //Use Ansi to convert data back
            SetString(FTX_ENUM.BO, BaseRout.HexEncode(sAnsi));
        }

        /// <summary>
        /// Unlike the decrypt request, data is taken as a plain string and is not Base64-decoded
        /// before BaseRout.HexEncode.
        /// </summary>
        public void CreateEncryptRequest(string keySlot, string data, string TID)
        {
            SetString(FTX_ENUM.AO, "GPSR");
            SetString(FTX_ENUM.ZA, "3");
            SetString(FTX_ENUM.RC, keySlot);
            SetString(FTX_ENUM.FS, "6");
            SetString(FTX_ENUM.CE, "4");

            // A non-empty TID becomes part of the payload itself: TID "T1" and data "abc" give
            // "T1abc" before encoding.
            if (!string.IsNullOrEmpty(TID))
            {
                data = TID + data;
            }
            SetString(FTX_ENUM.BO, BaseRout.HexEncode(data));
        }

        /// <summary>
        /// Chooses between two layouts. With onGuard it builds an ONGA request carrying the data in
        /// AK and the slots in AI (with a "BD" prefix) and RD. Otherwise it builds a TDAB (getBin)
        /// or TDAA request carrying Base64-decoded data in BO and the slots in RC and SD. KSN and
        /// isSwipe are used only on the ONGA path.
        /// </summary>
        public void CreateTranslateRequest(string decKeySlot, string encKeySlot, string data, string TID, bool prependTID, bool getBin, bool onGuard, bool isSwipe, string KSN)
        {
            if (onGuard)
            {
                SetString(FTX_ENUM.AO, "ONGA");
                SetString(FTX_ENUM.AI, "BD" + decKeySlot);
                SetString(FTX_ENUM.EE, "1");
                SetString(FTX_ENUM.PE, "1");
                SetString(FTX_ENUM.CB, "0");
                SetString(FTX_ENUM.MK, "1");
                SetString(FTX_ENUM.RD, encKeySlot);
                SetString(FTX_ENUM.RI, "2");
                SetString(FTX_ENUM.OP, "1");
                SetString(FTX_ENUM.KS, KSN);

                // On this path data is hex-encoded as given, with no Base64 step.
                string sAnsi = data;
                SetString(FTX_ENUM.AK, BaseRout.HexEncode(sAnsi));

                // The TID is sent in RA only when prependTID is true; with prependTID false, no
                // TID field is set on this path.
                if (!string.IsNullOrEmpty(TID))
                {
                    if (prependTID)
                    {
                        SetString(FTX_ENUM.RA, BaseRout.HexEncode(TID));
                    }
                }

                // For non-swipe input the position of the first '=' is sent in TL. For "abc=def"
                // IndexOf gives 3, so TL is "3" and TO is "0"; without an '=' neither field is
                // set.
                if (!isSwipe)
                {
                    int ECR = sAnsi.IndexOf('=');
                    if (ECR >= 0)
                    {
                        SetString(FTX_ENUM.TO, "0");
                        SetString(FTX_ENUM.TL, ECR.ToString());
                    }
                }

                if (getBin)
                {
                    SetString(FTX_ENUM.IN, "1");
                }
            }
            else
            {
                // Here getBin selects the operation itself, whereas on the ONGA path it adds IN
                // "1".
                if (getBin)
                {
                    SetString(FTX_ENUM.AO, "TDAB");
                }
                else
                {
                    SetString(FTX_ENUM.AO, "TDAA");
                }
                SetString(FTX_ENUM.SD, encKeySlot);
                SetString(FTX_ENUM.RC, decKeySlot);
                SetString(FTX_ENUM.AT, "4");
                SetString(FTX_ENUM.AU, "4");
                SetString(FTX_ENUM.OP, "1");
                SetString(FTX_ENUM.FS, "6");
                // NB is "0" when the TID is to be prepended and otherwise the TID length, so TID
                // "T1234" gives NB "5". ND carries the hex-encoded TID whenever one is given.
                if (!string.IsNullOrEmpty(TID))
                {
                    if (prependTID)
                    {
                        SetString(FTX_ENUM.NB, "0");
                    }
                    else
                    {
                        SetString(FTX_ENUM.NB, TID.Length.ToString());
                    }
                    SetString(FTX_ENUM.ND, BaseRout.HexEncode(TID));
                }
                string sAnsi = BaseRout.GetString(Convert.FromBase64String(data)); //Use Ansi to convert data back
                SetString(FTX_ENUM.BO, BaseRout.HexEncode(sAnsi));
            }
        }

        /// <summary>
        /// Removes every field, which is the only way to drop fields left by an earlier builder or
        /// decode on a reused instance.
        /// </summary>
        public void Clear()
        {
            HashtableFTX.Clear();
        }

        /// <summary>
        /// Returns "" for an absent token and otherwise passes the stored value through
        /// BaseRout.DefaultValue. The AM, BB, AN and AG getters below return the stored value
        /// without that step.
        /// </summary>
        public string GetString(FTX_ENUM token)
        {
            if (HashtableFTX.ContainsKey(token))
            {
                return BaseRout.DefaultValue(HashtableFTX[token]);
            }
            else
                return "";
        }

        /// <summary>
        /// Adds or overwrites, so setting a token twice keeps only the last value.
        /// </summary>
        public void SetString(FTX_ENUM token, string value)
        {
            if (HashtableFTX.ContainsKey(token))
            {
                HashtableFTX[token] = value;
            }
            else
            {
                HashtableFTX.Add(token, value);
            }
        }

        /// <summary>
        /// Merges reply fields into the existing dictionary without clearing it, so fields from an
        /// earlier message stay unless the reply repeats them. Null or empty input changes nothing.
        /// </summary>
        public void FTXDecode(String data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                // Empty segments are dropped, so "AOECHO;;AG7;" yields two fields. A value that
                // itself contains ';' is cut at that point.
                String[] sp = data.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (sp != null && sp.Length > 0)
                {
                    foreach (String line in sp)
                    {
                        // The first two characters are the token and the rest is the value:
                        // "AOECHO" gives AO = "ECHO", and "AO" alone gives AO with an empty value.
                        // Segments shorter than two characters are skipped.
                        if (line.Length >= FTX_ENUM.AO.ToString().Length)
                        {
                            String token = line.Substring(0, FTX_ENUM.AO.ToString().Length);
                            String value = line.Substring(FTX_ENUM.AO.ToString().Length);
                            foreach (FTX_ENUM e in Enum.GetValues(typeof(FTX_ENUM)))
                            {
                                // The token is upper-cased before matching, so "aoECHO" also sets
                                // AO. Tokens matching no member are ignored, and a repeated token
                                // keeps its last value.
                                if (e.ToString() == token.ToUpper())
                                {
                                    if (!HashtableFTX.ContainsKey(e))
                                    {
                                        HashtableFTX.Add(e, value);
                                    }
                                    else 
                                    {
                                        HashtableFTX[e] = value;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes fields in FTX_ENUM declaration order, not insertion order: AO "ECHO" and AG "5"
        /// give "AOECHO;AG5;" whichever was set first.
        /// </summary>
        public String FTXCreate()
        {
            StringBuilder str = new StringBuilder();
            foreach (FTX_ENUM e in Enum.GetValues(typeof(FTX_ENUM)))
            {
                String sValue = "";
                if (HashtableFTX.ContainsKey(e))
                {
                    // Because the token name is part of sValue, the empty check below only skips
                    // absent tokens. A present token with an empty value is still written, e.g.
                    // "GF;".
                    sValue = (e.ToString() + BaseRout.DefaultValue(HashtableFTX[e]));
                }
                if (!string.IsNullOrEmpty(sValue))
                {
                    str.Append(sValue);
                    str.Append(";");
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Compares the raw AO value case-sensitively with each TranTypes name, so "echo" or a
        /// missing AO gives Unknown.
        /// </summary>
        public TranTypes GetTranType()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AO))
            {
                String data = HashtableFTX[FTX_ENUM.AO];
                foreach (TranTypes e in Enum.GetValues(typeof(TranTypes)))
                {
                    if (e.ToString() == data)
                    {
                        return e;
                    }
                }
            }
            return TranTypes.Unknown;
        }

        /// <summary>
        /// Checks only AO; the AM, BB and AN getters below read their fields whether or not this
        /// returns true.
        /// </summary>
        public bool IsError()
        {
            return (GetTranType() == TranTypes.ERRO);
        }
        
        /// <summary>
        /// Returns AM as stored, or "" when absent.
        /// </summary>
        public string GetErrorCode()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AM))
            {
                return HashtableFTX[FTX_ENUM.AM];
            }
            else
                return "";
        }

        public string GetErrorDescription()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.BB))
            {
                return HashtableFTX[FTX_ENUM.BB];
            }
            else
                return "";
        }

        public string GetOffendingField()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AN))
            {
                return HashtableFTX[FTX_ENUM.AN];
            }
            else
                return "";
        }

        public string GetSTAN()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AG))
            {
                return HashtableFTX[FTX_ENUM.AG];
            }
            else
                return "";
        }

        /// <summary>
        /// Returns AG from the first "THD" onward: AG "TRA001THD42" gives index 6 and returns
        /// "THD42". No match, or a match at position 0, returns "".
        /// </summary>
        public string GetTHD()
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AG))
            {
                int iIdx = HashtableFTX[FTX_ENUM.AG].IndexOf("THD");
                if (iIdx > 0)
                {
                    return HashtableFTX[FTX_ENUM.AG].Substring(iIdx);
                }
            }
            return "";
        }

        /// <summary>
        /// Overwrites AG, which the result getters search for the "TRA", "ENC" and "DEC" markers
        /// and which CreateDummyReponse copies into its reply.
        /// </summary>
        public void SetSTAN(string stan)
        {
            if (HashtableFTX.ContainsKey(FTX_ENUM.AG))
            {
                HashtableFTX[FTX_ENUM.AG] = stan;
            }
            else
            {
                HashtableFTX.Add(FTX_ENUM.AG, stan);
            }
        }

        /// <summary>
        /// Returns the translated payload as Base64, or "" unless the reply is a TDAA, TDAB or ONGA
        /// with "TRA" in AG. dt and bin are written only when their source field is present, so
        /// otherwise callers keep their own values. A TDAA reply without AK, for example, leaves dt
        /// unchanged.
        /// </summary>
        public string GetTranslateResult(ref DataTypes dt, ref string bin)
        {
            string data = "";
            TranTypes tran = GetTranType();
            // BO is passed through BaseRout.HexDecode and then BaseRout.GetBytes to give Base64,
            // the calls used to build BO in CreateTranslateRequest run in reverse order.
            if ((tran == TranTypes.TDAA || tran == TranTypes.TDAB) && GetSTAN().Contains("TRA"))
            {
                if (HashtableFTX.ContainsKey(FTX_ENUM.BO))
                {
                    data = HashtableFTX[FTX_ENUM.BO];
                }
                if (!string.IsNullOrEmpty(data))
                {
                    data = BaseRout.HexDecode(data);
                    data = Convert.ToBase64String(BaseRout.GetBytes(data));
                }
                if (HashtableFTX.ContainsKey(FTX_ENUM.PN))
                {
                    bin = HashtableFTX[FTX_ENUM.PN];
                }
                if (HashtableFTX.ContainsKey(FTX_ENUM.AK))
                {
                    // Codes "1" to "3" map to Track1, Track2 and Other; any other value sets
                    // Unknown.
                    switch (HashtableFTX[FTX_ENUM.AK])
                    {
                        case "1":
                            dt = DataTypes.Track1;
                            break;
                        case "2":
                            dt = DataTypes.Track2;
                            break;
                        case "3":
                            dt = DataTypes.Other;
                            break;
                        default:
                            dt = DataTypes.Unknown;
                            break;
                    }
                }
            }
            else if (tran == TranTypes.ONGA && GetSTAN().Contains("TRA"))
            {
                // For ONGA the payload comes back in AK, the same token the request used for its
                // input. The bin is in IN and the data type code in ID.
                if (HashtableFTX.ContainsKey(FTX_ENUM.AK))
                {
                    data = HashtableFTX[FTX_ENUM.AK];
                }
                if (!string.IsNullOrEmpty(data))
                {
                    data = BaseRout.HexDecode(data);
                    data = Convert.ToBase64String(BaseRout.GetBytes(data));
                }
                if (HashtableFTX.ContainsKey(FTX_ENUM.IN))
                {
                    bin = HashtableFTX[FTX_ENUM.IN];
                }
                if (HashtableFTX.ContainsKey(FTX_ENUM.ID))
                {
                    switch (HashtableFTX[FTX_ENUM.ID])
                    {
                        case "1":
                            dt = DataTypes.Track1;
                            break;
                        case "2":
                            dt = DataTypes.Track2;
                            break;
                        case "3":
                            dt = DataTypes.Other;
                            break;
                        default:
                            dt = DataTypes.Unknown;
                            break;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Returns BO as Base64 only for a GPSR reply whose AG contains "ENC", matched
        /// case-sensitively; otherwise returns "".
        /// </summary>
        public string GetEncryptedResult()
        {
            string data = "";
            if (GetTranType() == TranTypes.GPSR && GetSTAN().Contains("ENC"))
            {
                if (HashtableFTX.ContainsKey(FTX_ENUM.BO))
                {
                    data = HashtableFTX[FTX_ENUM.BO];
                }
                if (!string.IsNullOrEmpty(data))
                {
                    data = BaseRout.HexDecode(data);
                    data = Convert.ToBase64String(BaseRout.GetBytes(data));
                }
            }
            return data;
        }

        /// <summary>
        /// Uses the same gate with "DEC", but returns the hex-decoded string directly without a
        /// Base64 step.
        /// </summary>
        public string GetDecryptedResult()
        {
            string data = "";
            if (GetTranType() == TranTypes.GPSR && GetSTAN().Contains("DEC"))
            {
                if (HashtableFTX.ContainsKey(FTX_ENUM.BO))
                {
                    data = HashtableFTX[FTX_ENUM.BO];
                }
                if (!string.IsNullOrEmpty(data))
                {
                    data = BaseRout.HexDecode(data);
                }
            }
            return data;
        }
    }
}
