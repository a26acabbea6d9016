/*
 * Gives typed, named access to the fields of a HashtableFIPay payment record, reading and writing
 * the inherited field store through GetString, GetInt and the enum indexer. Two fields, IxOptions
 * and IxMailOrderAVSData, hold space-separated tokens. The Clean, Add and Get helpers split those
 * fields into cached arrays, match tokens by keyword prefix with or without a leading '*', and
 * write the rebuilt string back, which makes the next read re-split it. Most option properties
 * store either a bare '*Keyword' flag or '*Keyword' followed by a fixed number of value tokens,
 * with money kept as whole cents. Records can be copied to and from a plain HashtableFIPay, saved
 * to and loaded from a file, and rendered as a masked field-by-field listing with an optional
 * TSEND or TDATA line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using SELVARA.Collection;

namespace SELVARA.Console
{
    public class FipayPin_RecFormat : HashtableFIPay
    {
        //---Number of fields shown in a detail breakdown.
        private const int DetailFieldCount = 138;
        //---Number of fields copied between hashtables.
        private const int CopyFieldCount = 500;

        //This gnarly array is so I can do the function: FipayListbox.Items[ix]
        public string this[string key]
        {
            // Builds the label-to-index map from EnumLabels on first use, so a string key resolves
            // to the same field position the enum indexer uses.
            get
            {
                //---Create int to enum hash if it is empty.
                if (fldnameToInt.Count == 0)
                {
                    // If EnumLabels holds a label twice, the later index wins; if EnumLabels is
                    // empty, the map stays empty and this loop runs again on every access.
                    for (int x = 0; x < EnumLabels.Length; x++) fldnameToInt[EnumLabels[x]] = x;
                }
                // An unknown key reads as an empty string instead of throwing.
                if (fldnameToInt.Contains(key))
                    return GetString(fldnameToInt.GetInt(key));
                else
                    return "";
            }
            set
            {
                //---Create int to enum hash if it is empty.
                if (fldnameToInt.Count == 0)
                {
                    for (int x = 0; x < EnumLabels.Length; x++) fldnameToInt[EnumLabels[x]] = x;
                }
                // Writing to an unknown key does nothing; no new field is created.
                if (fldnameToInt.Contains(key))
                    this[fldnameToInt.GetInt(key)] = value;
            }
        }

        /// <summary>
        /// Masks only the IxAccount field, unlike AccountNumber, which falls back to the swipe data
        /// when IxAccount is empty.
        /// </summary>
        public string MaskedAccount
        {
            get { return BaseRout.MaskPANorSWIPE(GetString(FIPAY_ENUM.IxAccount));}
        }

        public double Amount_Decimal    //--value/100 converter...
        {
            get { return GetAmountInt(FIPAY_ENUM.IxAmount); }
            // Stores whole cents as text by formatting with two decimals and dropping the point,
            // e.g. 12.5 becomes "12.50" and then "1250".
            set { this[FIPAY_ENUM.IxAmount] = value.ToString("#0.00").Replace(".", ""); }
        }

        public string CVV2
        {
            get
            {
                // The value lives in IxMailOrderAVSData as one token "*CVV2_<value>". Dropping the
                // six-character "*CVV2_" prefix turns "*CVV2_123" into "123"; a token of six
                // characters or fewer gives an empty string.
                string tmpReturn = IxMailOrderAVSData_Get(FIPAY_IXOPTIONS.CVV2);
                if (tmpReturn.Length > 6) return tmpReturn.Substring(6);
                return "";
            }
            set
            {
                // The old token is removed first, so an empty value clears CVV2. A non-empty value
                // is appended as "*CVV2_" plus the value.
                IxMailOrderAVSData_Set(FIPAY_IXOPTIONS.CVV2);
                if (value != "")
                    AddIxMailOrderAVSData(FIPAY_IXOPTIONS.CVV2.ToString(), "CVV2_" + value);

            }
        }

        public string AVS_Data_TO
        {
            get
            {
                // The lookup returns the first token starting with "to" or "*to" in any case, so
                // another token with that start would be picked up instead.
                string tmpReturn = IxMailOrderAVSData_Get(FIPAY_IXOPTIONS.TO);
                // Strips the four-character "*TO_" prefix written by the setter, so "*TO_ab" gives
                // "ab".
                if (tmpReturn.Length > 4) return tmpReturn.Substring(4);
                return "";
            }
            set
            {
                IxMailOrderAVSData_Set(FIPAY_IXOPTIONS.TO);
                if (value != "")
                    AddIxMailOrderAVSData(FIPAY_IXOPTIONS.TO.ToString(), "TO_" + value);

            }
        }

        public string AVS_Data_MO
        {
            get
            {
                string tmpReturn = IxMailOrderAVSData_Get(FIPAY_IXOPTIONS.MO);
                // Strips the four-character "*MO_" prefix, the same way AVS_Data_TO does.
                if (tmpReturn.Length > 4) return tmpReturn.Substring(4);
                return "";
            }
            set
            {
                IxMailOrderAVSData_Set(FIPAY_IXOPTIONS.MO);
                if (value != "")
                    AddIxMailOrderAVSData(FIPAY_IXOPTIONS.MO.ToString(), "MO_" + value);

            }
        }

        public string AVS_Data_AVS
        {
            get
            {
                string tmpReturn = IxMailOrderAVSData_Get(FIPAY_IXOPTIONS.AVS);
                // "*AVS_" is five characters, hence the different cut-off from TO and MO.
                if (tmpReturn.Length > 5) return tmpReturn.Substring(5);
                return "";
            }
            set
            {
                IxMailOrderAVSData_Set(FIPAY_IXOPTIONS.AVS);
                if (value != "")
                    AddIxMailOrderAVSData(FIPAY_IXOPTIONS.AVS.ToString(), "AVS_" + value);

            }
        }

        public string POSReceipt
        {
            get
            {
                // Reads only the single token that follows the keyword, so a value containing a
                // space comes back as its first word only.
                return IxOptions_Get(FIPAY_IXOPTIONS.PosReceipt, 1);
            }
            set
            {
                // Removes the keyword and its one value token, then appends "*PosReceipt <value>".
                // The keyword carries the '*' and the value is a separate token, which is the
                // layout the numAfter of 1 in the getter relies on.
                CleanIxOptions(FIPAY_IXOPTIONS.PosReceipt.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.PosReceipt.ToString(), FIPAY_IXOPTIONS.PosReceipt.ToString() + " " + value);
            }
        }

        public string OriginalInvoice
        {
            get
            {
                return IxOptions_Get(FIPAY_IXOPTIONS.OrgInvoice, 1);
            }
            set
            {
                // Same keyword-plus-one-token layout as POSReceipt.
                CleanIxOptions(FIPAY_IXOPTIONS.OrgInvoice.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.OrgInvoice.ToString(), FIPAY_IXOPTIONS.OrgInvoice.ToString() + " " + value);
            }
        }

        public string OriginalDate
        {
            get
            {
                return IxOptions_Get(FIPAY_IXOPTIONS.OriginalDate, 1);
            }
            set
            {
                CleanIxOptions(FIPAY_IXOPTIONS.OriginalDate.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.OriginalDate.ToString(), FIPAY_IXOPTIONS.OriginalDate.ToString() + " " + value);
            }
        }
        public string OriginalTime
        {
            get
            {
                return IxOptions_Get(FIPAY_IXOPTIONS.Originaltime, 1);
            }
            set
            {
                CleanIxOptions(FIPAY_IXOPTIONS.Originaltime.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.Originaltime.ToString(), FIPAY_IXOPTIONS.Originaltime.ToString() + " " + value);
            }
        }

        public string RetryCounter
        {
            get
            {
                return IxOptions_Get(FIPAY_IXOPTIONS.RetryCounter, 1);
            }
            set
            {
                CleanIxOptions(FIPAY_IXOPTIONS.RetryCounter.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.RetryCounter.ToString(), FIPAY_IXOPTIONS.RetryCounter.ToString() + " " + value);
            }
        }

        public string TrackSequence
        {
            get
            {
                return IxOptions_Get(FIPAY_IXOPTIONS.TrackSequence, 1);
            }
            set
            {
                CleanIxOptions(FIPAY_IXOPTIONS.TrackSequence.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.TrackSequence.ToString(), FIPAY_IXOPTIONS.TrackSequence.ToString() + " " + value);
            }
        }

        public bool UnAttendedTerminal
        {
            get
            {
                if (IxOptions_Check(FIPAY_IXOPTIONS.Kiosk))
                    return true;
                return false;
            }
            set
            {
                // Removes the "*Kiosk" flag first and re-adds it only for true, so repeated sets
                // never leave duplicates.
                IxOptions_Set(FIPAY_IXOPTIONS.Kiosk, false);
                if (value) IxOptions_Set(FIPAY_IXOPTIONS.Kiosk, true);
            }
        }

        public string Restaurant
        {
            get
            {
                // Returns up to four tokens after the keyword, joined by single spaces.
                // Restaurant_Food, _Bev, _Tip1 and _Tip2 read positions 0 to 3 of that text.
                return IxOptions_Get(FIPAY_IXOPTIONS.Restaurant, 4);
            }
            set
            {
                // Clears the keyword and the four tokens after it. An empty value leaves the
                // keyword out entirely; otherwise the getters read the value as space-separated
                // amounts in cents.
                CleanIxOptions(FIPAY_IXOPTIONS.Restaurant.ToString(), 4);
                if (value != "")
                    AddIxOptions(FIPAY_IXOPTIONS.Restaurant.ToString(), FIPAY_IXOPTIONS.Restaurant.ToString() + " " + value);
            }
        }

        public double Restaurant_Food
        {
            get
            {
                // Each part is in cents: "1250 300 200 0" gives 12.50 here. The value passes
                // through atou, division by 100, the "0.00" format (which rounds to cents) and
                // atou again.
                string[] ads = IxOptions_Get(FIPAY_IXOPTIONS.Restaurant, 4).Split(' ');
                if (ads.Length > 0) return BaseRout.atou((BaseRout.atou(ads[0]) / 100.0).ToString("0.00"));
                return 0;
            }
        }
        public double Restaurant_Bev
        {
            get
            {
                string[] ads = IxOptions_Get(FIPAY_IXOPTIONS.Restaurant, 4).Split(' ');
                // The second token is the beverage amount; with fewer than two tokens the result
                // is 0.
                if (ads.Length > 1) return BaseRout.atou((BaseRout.atou(ads[1]) / 100.0).ToString("0.00"));
                return 0;
            }
        }
        public double Restaurant_Tip1
        {
            get
            {
                string[] ads = IxOptions_Get(FIPAY_IXOPTIONS.Restaurant, 4).Split(' ');
                // The third token holds the first tip; it reads as 0 when there are fewer than
                // three tokens.
                if (ads.Length > 2) return BaseRout.atou((BaseRout.atou(ads[2]) / 100.0).ToString("0.00"));
                return 0;
            }
        }
        public double Restaurant_Tip2
        {
            get
            {
                string[] ads = IxOptions_Get(FIPAY_IXOPTIONS.Restaurant, 4).Split(' ');
                // The fourth token holds the second tip; it reads as 0 when there are fewer than
                // four tokens.
                if (ads.Length > 3) return BaseRout.atou((BaseRout.atou(ads[3]) / 100.0).ToString("0.00"));
                return 0;
            }
        }

        public double TipAmount
        {
            get
            {
                // A single token of whole cents: "550" reads as 5.5.
                string tmpReturn = IxOptions_Get(FIPAY_IXOPTIONS.TipAmount, 1);
                return (BaseRout.atou(tmpReturn) / 100.0);
            }
            set
            {
                // Writes cents the same way as Amount_Decimal, so 5.5 is stored as "*TipAmount
                // 550".
                CleanIxOptions(FIPAY_IXOPTIONS.TipAmount.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.TipAmount.ToString(), FIPAY_IXOPTIONS.TipAmount.ToString() + " " + value.ToString("#0.00").Replace(".", ""));
            }
        }


        public double CashBackAmount
        {
            get
            {
                string tmpReturn = IxOptions_Get(FIPAY_IXOPTIONS.Cashback, 1);
                // Same cents layout as TipAmount, under the Cashback keyword.
                return (BaseRout.atou(tmpReturn) / 100.0);
            }
            set
            {
                CleanIxOptions(FIPAY_IXOPTIONS.Cashback.ToString(), 1);
                AddIxOptions(FIPAY_IXOPTIONS.Cashback.ToString(), FIPAY_IXOPTIONS.Cashback.ToString() + " " + value.ToString("#0.00").Replace(".", ""));
            }
        }

        public string GetServiceCode
        {
            get
            {
                string tmpSwipe = GetString(FIPAY_ENUM.IxSwipe);
                //---Don't have service code if ptls manual pan is used.
                if (tmpSwipe.IndexOf("=") >= 0)
                {
                    // In track 2 data, the text after the '=' separator starts with a four-digit
                    // expiry followed by the three-digit service code. Characters 4 to 6 of the
                    // second part are taken, so "2512201..." gives "201"; a second part shorter
                    // than seven characters gives an empty string.
                    string[] x = tmpSwipe.Split('=');
                    if (x[1].Length >= 7)
                    {
                        return x[1].Substring(4, 3);
                    }

                }
                return "";
            }
        }
        public bool IsDebit_ServiceCode
        {
            get
            {
                string bCODE = GetServiceCode;
                if (bCODE == "")
                    return false;

                // Wraps the configured Debit_Service_Code_Valid list in commas and tests whether
                // that text contains the service code. A record with no service code is never
                // treated as debit.
                return ("," + RTSIniManagement.FindSelvaraParms("Debit_Service_Code_Valid") + ",").Contains(bCODE);
            }
        }

        public FIPAY_Language AccountNumber_Language
        {
            get
            {
                // Refreshes the cached swipe breakdown so eLang matches the current IxSwipe. An
                // empty language falls back to the configured default.
                check_swipe_changed();
                if (eLang == "")
                    return System_Language;
                // The parse ignores case and throws ArgumentException when the text names no
                // FIPAY_Language member. aLang only supplies the enum type.
                return (FIPAY_Language)Enum.Parse(aLang.GetType(), eLang, true);
            }
        }

        public FIPAY_Language System_Language
        {
            get
            {
                string langName = RTSIniManagement.FindSelvaraParms("FipayPin_Default_Language");
                // An empty parameter means English; any other value must name a FIPAY_Language
                // member, or Enum.Parse throws.
                if (langName == "") return FIPAY_Language.English;

                return (FIPAY_Language)Enum.Parse(aLang.GetType(), langName, true);
            }
        }

        /// <summary>
        /// These hold the results of the last BaseRout.BreakSwipeData call and are valid for the
        /// IxSwipe text held in swipe_breakdown_str.
        /// </summary>
        string track1 = "", track2 = "", acct = "", expdate = "", eLang = "";
        FIPAY_Language aLang = FIPAY_Language.English;

        /// <summary>
        /// Starts as "::" so the first check_swipe_changed call sees a difference from an empty or
        /// normal swipe and refreshes the cache.
        /// </summary>
        string swipe_breakdown_str = "::";

        private void check_swipe_changed()
        {
            // Re-parses only when IxSwipe differs from the text last parsed. An empty swipe resets
            // all five cached parts to empty strings instead of calling the parser.
            if (swipe_breakdown_str != this.GetString(FIPAY_ENUM.IxSwipe))
            {

                swipe_breakdown_str = this.GetString(FIPAY_ENUM.IxSwipe);

                if (swipe_breakdown_str != "")
                {
                    BaseRout.BreakSwipeData(swipe_breakdown_str, ref track1, ref track2, ref acct, ref expdate, ref eLang);
                }
                else
                {
                    track1 = "";
                    track2 = "";
                    acct = "";
                    expdate = "";
                    eLang = "";
                }
            }
        }

        public string AccountNumber
        {
            get
            {
                //Use Account value from TMA unit as first choice.
                if (GetString(FIPAY_ENUM.IxAccount) != "")
                    return GetString(FIPAY_ENUM.IxAccount);


                // With no account and no swipe the result is empty; otherwise the account comes
                // from the cached swipe breakdown.
                if (GetString(FIPAY_ENUM.IxSwipe) == "") return "";
                check_swipe_changed();
                return acct;
            }
        }

        FleetClass mFleet = null;
        public FleetClass Fleet
        {
            get
            {
                // Created on first access and then reused, so every caller shares one FleetClass
                // bound to this record.
                if (mFleet == null) mFleet = new FleetClass(this);
                return mFleet;
            }
        }

        public enum Swipe_Source_enum { None = 0, Swipe_Msr, Manual, Contactless, Chip_and_Pin_Emv, Max }
        public Swipe_Source_enum Swipe_Source
        {
            get
            {
                // Precedence: the explicit Contactless, CEM_Insert and CEM_Swiped flags win, in
                // that order. The source is inferred from the data only when none of these flags
                // is set.
                if (IxOptions_Check(FIPAY_IXOPTIONS.Contactless))
                    return Swipe_Source_enum.Contactless;

                if (IxOptions_Check(FIPAY_IXOPTIONS.CEM_Insert))
                    return Swipe_Source_enum.Chip_and_Pin_Emv;
                if (IxOptions_Check(FIPAY_IXOPTIONS.CEM_Swiped))
                    return Swipe_Source_enum.Swipe_Msr;

                // With swipe or track2 data present, an Emv flag without Fallback_Emv means chip,
                // and anything else counts as a magnetic swipe. An account number alone means
                // manual entry.
                if ((this.GetString(FIPAY_ENUM.IxSwipe) != "") || (this.GetString(FIPAY_ENUM.track2) != ""))
                {
                    if (IxOptions_Check(FIPAY_IXOPTIONS.Emv) && (! IxOptions_Check(FIPAY_IXOPTIONS.Fallback_Emv)))
                        return Swipe_Source_enum.Chip_and_Pin_Emv;
                    else
                        return Swipe_Source_enum.Swipe_Msr;
                }
                if (this.GetString(FIPAY_ENUM.IxAccount) != "")
                    return Swipe_Source_enum.Manual;


                return Swipe_Source_enum.None;
            }
            set
            {
                // Leaves at most one of the three source flags set. Manual, None and Max clear all
                // three, so the getter then infers the source from the data. The Emv and
                // Fallback_Emv flags are not touched here.
                switch (value)
                {
                    case Swipe_Source_enum.Chip_and_Pin_Emv:
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Insert, true);
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Swiped, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.Contactless, false);
                        break;
                    case Swipe_Source_enum.Contactless:
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Insert, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Swiped, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.Contactless, true);
                        break;
                    case Swipe_Source_enum.Swipe_Msr:
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Insert, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Swiped, true);
                        IxOptions_Set(FIPAY_IXOPTIONS.Contactless, false);
                        break;

                    default:
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Insert, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.CEM_Swiped, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.Contactless, false);
                        break;
                } 
            }
        }

        public enum EMV_Source_enum { NonEMV = 0, EMV, EMV_Fallback, Max}
        public EMV_Source_enum EMV_Source
        {
            get
            {
                // Fallback_Emv is tested first, so a record carrying both flags reads as fallback.
                if (IxOptions_Check(FIPAY_IXOPTIONS.Fallback_Emv))
                    return EMV_Source_enum.EMV_Fallback;
                if (IxOptions_Check(FIPAY_IXOPTIONS.Emv))
                    return EMV_Source_enum.EMV;

                return EMV_Source_enum.NonEMV;
            }
            set 
            {
                // Each case sets one flag and clears the other, so this setter never leaves both
                // set.
                switch (value)
                {
                    case EMV_Source_enum.EMV_Fallback:
                        IxOptions_Set(FIPAY_IXOPTIONS.Fallback_Emv, true);
                        IxOptions_Set(FIPAY_IXOPTIONS.Emv, false);
                        break;
                    case EMV_Source_enum.EMV:
                        IxOptions_Set(FIPAY_IXOPTIONS.Emv, true);
                        IxOptions_Set(FIPAY_IXOPTIONS.Fallback_Emv, false);
                        break;
                    case EMV_Source_enum.NonEMV:
                    default:
                        IxOptions_Set(FIPAY_IXOPTIONS.Emv, false);
                        IxOptions_Set(FIPAY_IXOPTIONS.Fallback_Emv, false);
                        break;
                }
            }
        }

        public bool IsVoid
        {
            // A substring test that ignores case: a domain or transaction type whose text contains
            // "void" anywhere counts.
            get { return this.GetString(FIPAY_ENUM.IxDebitCredit).ToLower().Contains("void") || this.GetString(FIPAY_ENUM.IxTranType).ToLower().Contains("void"); }
        }

        private void update_ixoptions()
        {
            // Re-splits IxOptions only when its text has changed since the last split. Splitting
            // on single spaces keeps empty tokens for leading or doubled spaces, e.g. " *Kiosk"
            // gives "" and "*Kiosk".
            if (split_ixoptions_str != this.GetString(FIPAY_ENUM.IxOptions))
            {
                split_ixoptions_str = this.GetString(FIPAY_ENUM.IxOptions);
                split_ixoptions = split_ixoptions_str.Split(' ');
            }
        }

        /// <summary>
        /// Cached split of IxOptions and the text it came from; "::" forces the first refresh. Code
        /// that reads split_ixoptions directly must first call update_ixoptions or a helper that
        /// calls it.
        /// </summary>
        string[] split_ixoptions = null;
        string split_ixoptions_str = "::";

        private string check_ixoptions(string fieldname)
        {
            return get_ixoptions(fieldname);
        }

        private string get_ixoptions(string fieldname)
        {
            update_ixoptions();

            fieldname = fieldname.ToLower();
            foreach (string kvar in split_ixoptions)
            {
                // A prefix test that ignores case, applied to each token with or without a leading
                // '*'. The first match is returned whole, and a keyword that is the start of a
                // longer keyword also matches the longer one.
                if (kvar.ToLower().StartsWith(fieldname) || kvar.ToLower().StartsWith("*" + fieldname)) return kvar;
            }

            return "";
        }


        /// <summary>
        /// Uses the same matching as get_ixoptions but returns the token's position, or -1 when the
        /// keyword is absent. IxOptions_Get uses that position to read the tokens that follow.
        /// </summary>
        private int get_ixoptions_ix(string fieldname)
        {
            update_ixoptions();

            fieldname = fieldname.ToLower();
            for (int x = 0; x < split_ixoptions.Length; x++)
            {
                if (split_ixoptions[x].ToLower().StartsWith(fieldname) ||
                    split_ixoptions[x].ToLower().StartsWith("*" + fieldname)) return x;
            }

            return -1;
        }

        public bool IxOptions_Check(FIPAY_IXOPTIONS fldType)
        {
            // True when any token matches, whether it is a bare flag or a keyword followed by
            // values.
            return check_ixoptions(fldType.ToString()) != "";
        }

        public string IxOptions_Get(FIPAY_IXOPTIONS fldType)
        {
            return check_ixoptions(fldType.ToString());
        }

        public int IxOptions_GetIx(FIPAY_IXOPTIONS fldType)
        {
            return get_ixoptions_ix(fldType.ToString());
        }

        public string IxOptions_Get(FIPAY_IXOPTIONS fldType, int numAfter)
        {
            // get_ixoptions_ix refreshes split_ixoptions, which the lines below then index
            // directly.
            int kVal = get_ixoptions_ix(fldType.ToString());
            string tVal = "";
            if (kVal >= 0)
            {
                if (numAfter == 0)
                    return split_ixoptions[kVal];
                else
                {
                    // Collects up to numAfter tokens after the keyword, stopping at the end of the
                    // array. With "*Restaurant 1250 300" and numAfter 4 the result is "1250 300";
                    // a missing keyword or a negative numAfter gives an empty string.
                    for (int x = kVal + 1; x < kVal + numAfter + 1; x++)
                        if (x < split_ixoptions.Length) tVal = tVal + split_ixoptions[x] + " ";
                }
            }
            return tVal.Trim();
        }


        public void IxOptions_Set(FIPAY_IXOPTIONS fldType, bool visible)
        {
            // Removes every matching token, then appends "*Name" when visible; the name is the
            // enum member's text.
            CleanIxOptions(fldType.ToString());
            if (visible)
                AddIxOptions(fldType.ToString());
        }


        /// <summary>
        /// Cached split of IxMailOrderAVSData, refreshed by the same text-comparison scheme as
        /// split_ixoptions.
        /// </summary>
        string[] split_ixmailorderavsdata = null;
        string split_ixmailorderavsdata_str = "::";

        private void update_ixmailorderavsdata()
        {
            if (split_ixmailorderavsdata_str != this.GetString(FIPAY_ENUM.IxMailOrderAVSData))
            {
                split_ixmailorderavsdata_str = this.GetString(FIPAY_ENUM.IxMailOrderAVSData);
                split_ixmailorderavsdata = split_ixmailorderavsdata_str.Split(' ');
            }
        }

        private string get_ixmailorderavsdata(string fieldname)
        {
            update_ixmailorderavsdata();

            fieldname = fieldname.ToLower();
            foreach (string kvar in split_ixmailorderavsdata)
            {
                // Uses the same prefix rule as get_ixoptions, so the first token starting with the
                // keyword, or with '*' plus the keyword, is returned.
                if (kvar.ToLower().StartsWith(fieldname) || kvar.ToLower().StartsWith("*" + fieldname)) return kvar;
            }

            return "";
        }

        public string IxMailOrderAVSData_Get(FIPAY_IXOPTIONS fldType)
        {
            return get_ixmailorderavsdata(fldType.ToString());
        }


        public void IxMailOrderAVSData_Set(FIPAY_IXOPTIONS fldType)
        {
            // Only removes the matching token; the property setters follow this call with
            // AddIxMailOrderAVSData to store a new value.
            CleanIxMailOrderAVSData(fldType.ToString(), 0);
        }

        //---Remove a keyword (and the given number of values after it) from IxOptions.
        public void CleanIxOptions(string keyword, int numafter)
        {
            // Rebuilds IxOptions from every token that does not match, skipping numafter further
            // tokens after each match. "A *TipAmount 550 B" with keyword "TipAmount" and numafter
            // 1 becomes "A B ", trailing space included.
            update_ixoptions();

            string lowKey = keyword.ToLower();
            string newOptions = "";
            int x = 0;
            // Math.Max treats a negative numafter as 0. Empty tokens are kept, each contributing
            // one space.
            while (x < split_ixoptions.Length)
            {
                if (split_ixoptions[x].ToLower().StartsWith(lowKey) || split_ixoptions[x].ToLower().StartsWith("*" + lowKey))
                    x += Math.Max(numafter, 0);
                else
                    newOptions = newOptions + split_ixoptions[x] + " ";
                x++;
            }
            // Writing IxOptions changes its text, so the next update_ixoptions call re-splits it.
            this[FIPAY_ENUM.IxOptions] = newOptions;
        }

        public void CleanIxOptions(string keyword)
        {
            CleanIxOptions(keyword, 0);
        }

        public void AddIxOptions(string keyword)
        {
            // Flag form: the keyword serves as its own data, giving a single "*keyword" token.
            AddIxOptions(keyword, keyword);
        }

        public void AddIxOptions(string keyword, string newData)
        {
            // Removes any existing token for the keyword, but not the values after it. Trailing
            // spaces are trimmed and " *" plus newData is appended, so an empty IxOptions ends up
            // starting with a space.
            CleanIxOptions(keyword);
            this[FIPAY_ENUM.IxOptions] = GetString(FIPAY_ENUM.IxOptions).TrimEnd(' ') + " *" + newData;
        }

        public void AddIxOptions(FIPAY_IXOPTIONS fldType, string newData)
        {
            // Unlike the string overload, this one does not remove an existing token first. Values
            // above 20000 get the '*' prefix; others are appended bare.
            if ((int)fldType > 20000)
                this[FIPAY_ENUM.IxOptions] = GetString(FIPAY_ENUM.IxOptions).TrimEnd(' ') + " *" + newData;
            else
                this[FIPAY_ENUM.IxOptions] = GetString(FIPAY_ENUM.IxOptions).TrimEnd(' ') + " " + newData;
        }

        //---Remove a keyword (and the given number of values after it) from IxMailOrderAVSData.
        public void CleanIxMailOrderAVSData(string keyword, int numafter)
        {
            // Uses the same rebuild as CleanIxOptions, applied to IxMailOrderAVSData.
            update_ixmailorderavsdata();

            string lowKey = keyword.ToLower();
            string newData = "";
            int x = 0;
            while (x < split_ixmailorderavsdata.Length)
            {
                if (split_ixmailorderavsdata[x].ToLower().StartsWith(lowKey) || split_ixmailorderavsdata[x].ToLower().StartsWith("*" + lowKey))
                    x += Math.Max(numafter, 0);
                else
                    newData = newData + split_ixmailorderavsdata[x] + " ";
                x++;
            }
            this[FIPAY_ENUM.IxMailOrderAVSData] = newData;
        }

        public void AddIxMailOrderAVSData(string keyword, string newData)
        {
            // Removes the old token, then appends " *" plus newData, giving the "*CVV2_123" form
            // whose prefix the property getters strip.
            CleanIxMailOrderAVSData(keyword, 0);
            this[FIPAY_ENUM.IxMailOrderAVSData] = GetString(FIPAY_ENUM.IxMailOrderAVSData).TrimEnd(' ') + " *" + newData;
        }


        #region Constructors

        /// <summary>
        /// adomain and atypes are used only through GetType(), to give Enum.Parse its target enum
        /// type.
        /// </summary>
        FIPAY_TRAN_DOMAIN adomain = FIPAY_TRAN_DOMAIN.Admin;
        FIPAY_TRAN_TYPES atypes = FIPAY_TRAN_TYPES.OperatorDelete;
        FIPAY_TRAN_CMDS acmds = FIPAY_TRAN_CMDS.CMD_DEBIT_PAP_SAF;

        public FIPAY_TRAN_DOMAIN TranDomain
        {
            get
            {
                // An empty IxDebitCredit reads as Max. Otherwise the stored name is parsed
                // ignoring case, and an unknown name throws.
                if (GetString(FIPAY_ENUM.IxDebitCredit) == "")
                    return FIPAY_TRAN_DOMAIN.Max;
                else
                    return (FIPAY_TRAN_DOMAIN)Enum.Parse(adomain.GetType(), GetString(FIPAY_ENUM.IxDebitCredit), true);
            }
            // Stores the enum member's name, the form the getter parses back.
            set { this[FIPAY_ENUM.IxDebitCredit] = value.ToString();}
        }

        public FIPAY_TRAN_TYPES TranType
        {
            get
            {
                // An empty IxTranType reads as Max; other text must be a FIPAY_TRAN_TYPES name.
                if (GetString(FIPAY_ENUM.IxTranType) == "")
                    return FIPAY_TRAN_TYPES.Max;
                else
                    return (FIPAY_TRAN_TYPES)Enum.Parse(atypes.GetType(), GetString(FIPAY_ENUM.IxTranType), true);
            } 
            set { this[FIPAY_ENUM.IxTranType] = value.ToString(); }
        }

        public FIPAY_TRAN_CMDS TranCmd
        {
            get
            {
                // The command is stored as an integer. An empty field reads as CMD_DEBIT_PAP_SAF,
                // and any stored number is cast without checking that it names a member.
                if (GetString(FIPAY_ENUM.IxCmd) == "")
                    return FIPAY_TRAN_CMDS.CMD_DEBIT_PAP_SAF;
                else
                    return (FIPAY_TRAN_CMDS)GetInt(FIPAY_ENUM.IxCmd);
            }
            set { this[FIPAY_ENUM.IxCmd] = (int)value; }
        }

        public string PaymentOnAccount_Number
        {
            // Backed directly by the IxIssueNumber field.
            get { return GetString(FIPAY_ENUM.IxIssueNumber); }
            set { this[FIPAY_ENUM.IxIssueNumber] = value; }
        }


        public FipayPin_RecFormat() { }
        public FipayPin_RecFormat(HashtableFIPay req_hash)
        {
            //A little hack to convert from a HashtableFipay to a 
            //FipayPin_RecFormat because they are both the same underlying objects,
            //just different definition.
            for (FIPAY_ENUM spot = FIPAY_ENUM.IxCmd; (int)spot < CopyFieldCount; spot++)
            {
                // Copies each position from IxCmd up to CopyFieldCount - 1 that is non-null in the
                // source, via GetString, so values arrive as text. Positions missing from the
                // source are left as they are here.
                if (req_hash[spot] != null) this[spot] = req_hash.GetString(spot);
            }

        }

        public FipayPin_RecFormat(string reqMsg)
        {
            // Fills the record by decoding reqMsg with the inherited FipayDecode.
            FipayDecode(reqMsg);
        }

        public void ToHashtable(HashtableFIPay req_hash)
        {
            //A little hack to convert from a HashtableFipay to a 
            //FipayPin_RecFormat because they are both the same underlying objects,
            //just different definition.
            for (FIPAY_ENUM spot = FIPAY_ENUM.IxCmd; (int)spot < CopyFieldCount; spot++)
            {
                // Reverse of the copy constructor: writes each non-null field below CopyFieldCount
                // into req_hash and leaves its other fields unchanged.
                if (this[spot] != null) req_hash[spot] = this.GetString(spot);
            }
        }

        public FipayPin_RecFormat(FIPAY_TRAN_CMDS ixcmd, FIPAY_TRAN_DOMAIN tDomain, FIPAY_TRAN_TYPES tType, string Store, string Term, string Operator, int Timeout)
        {
            // double.MinValue marks "no amount", so IxAmount stays unset; every other optional
            // field is written as an empty string.
            init_FipayPin_RecFormat(ixcmd, tDomain, tType, Store, Term, Operator, Timeout, "", "", "", double.MinValue, "", "", "", "");
        }

        public FipayPin_RecFormat(FIPAY_TRAN_CMDS ixcmd, FIPAY_TRAN_DOMAIN tDomain, FIPAY_TRAN_TYPES tType, string Store, string Term, string Operator, int Timeout, string Swipe, double Amount, string Invoice, string IxOptions)
        {
            // Forwards Swipe, Amount, Invoice and IxOptions; account, expiry, force-auth code and
            // original amount are written empty.
            init_FipayPin_RecFormat(ixcmd, tDomain, tType, Store, Term, Operator, Timeout, Swipe, "", "", Amount, Invoice, "", IxOptions, "");
        }

        private void init_FipayPin_RecFormat(FIPAY_TRAN_CMDS ixcmd, FIPAY_TRAN_DOMAIN tDomain, FIPAY_TRAN_TYPES tType, string Store, string Term, string Operator, int Timeout, string Acct, string Expiry, double Amount, string Invoice, string IxOptions)
        {
        }

        private void init_FipayPin_RecFormat(FIPAY_TRAN_CMDS ixcmd, FIPAY_TRAN_DOMAIN tDomain, FIPAY_TRAN_TYPES tType, string Store, string Term, string Operator, int Timeout, string Swipe,
                                            string Acct, string Expiry, double Amount, string Invoice, string forceAuthCode, string IxOptions, string orgPreAuthAmount)
        {
            // Writes the command as its integer value and the domain and type as enum names, the
            // forms that TranCmd, TranDomain and TranType read back.
            this[FIPAY_ENUM.IxCmd] = (int)ixcmd;
            this[FIPAY_ENUM.IxDebitCredit] = tDomain.ToString();
            this[FIPAY_ENUM.IxTranType] = tType.ToString();
            this[FIPAY_ENUM.IxStoreNumber] = Store;
            this[FIPAY_ENUM.IxTerminalNumber] = Term;
            this[FIPAY_ENUM.IxOperator] = Operator;
            this[FIPAY_ENUM.IxTimeOut] = Timeout;
            this[FIPAY_ENUM.IxSwipe] = Swipe;
            this[FIPAY_ENUM.IxAccount] = Acct;
            this[FIPAY_ENUM.IxExpDate] = Expiry;
            // Converts to whole cents by rounding to the nearest cent, e.g. 19.99 gives 1999.
            if (Amount != double.MinValue)
                this[FIPAY_ENUM.IxAmount] = (int)Math.Round(Amount * 100);
            this[FIPAY_ENUM.IxInvoice] = Invoice;
            this[FIPAY_ENUM.IxForceAuthCode] = forceAuthCode;
            this[FIPAY_ENUM.IxOptions] = IxOptions;
            this[FIPAY_ENUM.IxOrgAmount] = orgPreAuthAmount;
        }



        #endregion
        //----------

        #region ReceiveFields

        //----------Receive fields.

        public FIPAY_ACTION_CODE_ENUM ActionCode
        {
            get
            {
                // A record without an action code reads as a decline.
                if (GetString(FIPAY_ENUM.IxActionCode) == "")
                    return FIPAY_ACTION_CODE_ENUM.ACTION_DECLINE;
                else
                    return (FIPAY_ACTION_CODE_ENUM)GetInt(FIPAY_ENUM.IxActionCode);
            }
            set { this[FIPAY_ENUM.IxActionCode] = (int)value; }
        }

        public int SpdhCode
        {
            get
            {
                // -1 signals that no SPDH code is present.
                if (GetString(FIPAY_ENUM.IxSpdhCode) == "")
                    return -1;
                else
                    return GetInt(FIPAY_ENUM.IxSpdhCode);
            }
            set { this[FIPAY_ENUM.IxSpdhCode] = value; }
        }



        #endregion

        public bool ToFile(string filename)
        {
            return ToFile(filename, false);
        }

        public bool ToFile(string filename, bool Encrypted)
        {
            // Writes to filename + ".tmp" and then moves it into place, so the final name appears
            // only after all the text is written. Both names are deleted beforehand because
            // File.Move throws when the destination exists.
            string filename2 = filename + ".tmp";

            string breakdown = this.FipayCreate();
            // Text encrypted here has to be read back by FromFile with its flag set to true.
            if (Encrypted) breakdown = BaseRout.RTS_EnCryptData(breakdown);

            File.Delete(filename);
            File.Delete(filename2);

            StreamWriter sw = new StreamWriter(filename2);
            sw.Write(breakdown);
            sw.Flush();
            sw.Close();
            if (File.Exists(filename2))
            {
                File.Move(filename2, filename);
            }

            // Reports whether the final file exists; write errors surface as exceptions, not as
            // false.
            return File.Exists(filename);
        }

        public bool FromFile(string filename)
        {
            return FromFile(filename, false);
        }
        public bool FromFile(string filename, bool Decrypted)
        {
            // Returns false only for a missing file; read, decryption and decode failures are not
            // caught here.
            if (!File.Exists(filename))
                return false;

            string breakdown = File.ReadAllText(filename);
            // When the flag is true, RTS_DeCryptData runs, the counterpart of ToFile's Encrypted
            // option.
            if (Decrypted) breakdown = BaseRout.RTS_DeCryptData(breakdown);

            this.FipayDecode(breakdown);
            return true;
        }

        /// <summary>
        /// Receives the encoded record text and returns it with sensitive data replaced.
        /// </summary>
        public delegate string rtsLib_MaskRecord(string msg);

        /// <summary>
        /// This is an overload, not an override of object.ToString().
        /// </summary>
        public virtual string ToString(rtsLib_MaskRecord masker, bool bWithTSendTData)
        {
            //Create a copy.
            HashtableFIPay orgDecoder = new HashtableFIPay();
            // Encodes only the first DetailFieldCount fields, passes the text through masker and
            // decodes the result into a fresh hashtable, so masking never alters this record.
            orgDecoder.FipayDecode(masker(FipayCreate(DetailFieldCount)));
            FipayPin_RecFormat orgMsg = new FipayPin_RecFormat(orgDecoder);
            // The copy constructor turns the decoded hashtable into a record; DetailBreakdown then
            // applies its own field masking on top of the masker's.
            return orgMsg.DetailBreakdown(bWithTSendTData);

        }

        private string DetailBreakdown(bool bWithTSendTData)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbTdata = new StringBuilder();

            // Each non-empty field becomes one line "label (n) = 'value'", where n is the 1-based
            // position, and also feeds the comma-separated TData list.
            for (FIPAY_ENUM spot = FIPAY_ENUM.IxCmd; (int)spot < DetailFieldCount; spot++)
            {
                if (this.GetString(spot) != "")
                {
                    string msg = this.GetString(spot);

                    //Quick hack to remove information on way out.
                    switch (spot)
                    {
                        case FIPAY_ENUM.IxAccount:
                            msg = BaseRout.RTS_maskAccount(this.GetString(spot));
                            break;

                        case FIPAY_ENUM.IxSwipe:
                            // Masks the part before '=' as an account. After it, the first four
                            // characters are kept and the rest become an equal number of
                            // asterisks, e.g. "2512201xyz" becomes "2512******".
                            string[] parse = this.GetString(spot).Split('=');
                            if (parse.Length > 0) msg = BaseRout.RTS_maskAccount(parse[0]);
                            if (parse.Length > 1)
                            {
                                string ed = parse[1];
                                if (ed.Length > 4)
                                {
                                    string end = ed.Substring(4);
                                    ed = ed.Remove(4) + "*".PadRight(end.Length, '*');
                                }
                                msg += "=" + ed;
                            }
                            break;

                        case FIPAY_ENUM.IxMailOrderAVSData:
                            // Reads the four values through the property getters and replaces each
                            // "*PREFIX_value" token with the same prefix followed by one asterisk
                            // per character of the value.
                            string mCVV2 = this.CVV2;
                            string mTo = this.AVS_Data_TO;
                            string mMo = this.AVS_Data_MO;
                            string mAVS = this.AVS_Data_AVS;
                            msg = this.GetString(spot);

                            if (mCVV2.Length > 0) msg = msg.Replace("*" + "CVV2_" + mCVV2, "*CVV2_" + "*".PadRight(mCVV2.Length, '*'));
                            if (mTo.Length > 0) msg = msg.Replace("*" + "TO_" + mTo, "*TO_" + "*".PadRight(mTo.Length, '*'));
                            if (mMo.Length > 0) msg = msg.Replace("*" + "MO_" + mMo, "*MO_" + "*".PadRight(mMo.Length, '*'));
                            if (mAVS.Length > 0) msg = msg.Replace("*" + "AVS_" + mAVS, "*AVS_" + "*".PadRight(mAVS.Length, '*'));
                            break;
                    }
                    // TData receives the already-masked text; a field emptied by masking still
                    // adds its comma.
                    if (bWithTSendTData)
                    {
                        sbTdata.Append(msg + ",");
                    }

                    if (msg != "") sb.AppendLine(BaseRout.DefaultValue(spot) + " (" + ((int)spot + 1) + ") = '" + msg + "'");
                }
                else
                {
                    // An empty field still contributes a comma, so each later field keeps its
                    // position in the TData list.
                    if (bWithTSendTData)
                    {
                        sbTdata.Append(",");
                    }
                }
            }

            if (bWithTSendTData)
            {
                // The length is measured before the prefix is inserted, so it counts only the
                // comma list. Card-or-check-read commands get a TDATA header; all others get
                // TSEND.
                if (GetInt(FIPAY_ENUM.IxCmd) == (int)FIPAY_TRAN_CMDS.CMD_CARD_OR_CHECK_READ)
                {
                    sbTdata.Insert(0, "TDATA D(" + BaseRout.DefaultValue(sbTdata.Length) + ",");
                }
                else
                {
                    sbTdata.Insert(0, "TSEND D(" + BaseRout.DefaultValue(sbTdata.Length) + ",");
                }
                sbTdata.Append(") N(5,FIPAY)");
                sb.AppendLine(sbTdata.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Label-to-index map used by the string indexer, filled on first use from EnumLabels.
        /// </summary>
        HashtableIgnoreCase fldnameToInt = new HashtableIgnoreCase();
    }
}
