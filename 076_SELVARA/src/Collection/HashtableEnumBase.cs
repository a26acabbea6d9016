/*
 * Converts between an array of field values and several string message formats, each field slot
 * being addressed by a member of an enum type T cast to its numeric index. After Allocate,
 * set_field_length is called once per index with the enum member's name, and the name's suffix
 * fills the per-index layout arrays. The decode and create methods then read those arrays to parse
 * or build comma-separated lists, fixed-width records, and records tagged with \x1C field and \x1E
 * group markers. An XML subclass replaces the layout with element, group and attribute names taken
 * from name prefixes. A record subclass parses and writes each field from a short command string.
 */
using System;
using System.Collections;
using System.Text;
using SELVARA.Console;

namespace SELVARA.Collection {
    /// <summary>
    /// This is a base class used to implement Fipay Bitmap encoding or decoding
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HashtableEnumBase<T>:StringKeyValues,enum_decoder_interface
    {

        /// <summary>
        /// Only when this is true does Allocate create the layout arrays, so set_field_length and
        /// the positional FipayDecode and FipayCreate overloads need a fixed-length allocation.
        /// </summary>
        protected bool isFixedLen = false;
        /// <summary>
        /// Size of hsh. The layout arrays get one extra slot so that FixForOutPut's lookup of
        /// grpBased[j + 1] on the last field stays in range.
        /// </summary>
        protected int MaxInternalFields = 0;

        /// <summary>
        /// field length, for fixed length encoders, this will provide the length.
        /// </summary>
        protected int[] fieldLengths = null;

        /// <summary>
        /// Field ID based encoding. FID, might include FID decoration characters, \x1C
        /// </summary>
        protected string[] fidBased = null;

        /// <summary>
        /// Group based encoding, sub fields of the preceding FID, decorated with \x1E
        /// </summary>
        protected string[] grpBased = null;

        /// <summary>
        /// Used to force a value when lenths are fixed, and this var is set. Used for FixedValue_ffff_f in enum.
        /// </summary>
        protected string[] fixed_value = null;

        /// <summary>
        /// Longest field name passed to set_field_length. ToString right-aligns names to this
        /// width.
        /// </summary>
        protected int MaxLabelWidth = 0;

        /// <summary>
        /// Backing store for IncludeEmptyFids, which FixForOutPut reads.
        /// </summary>
        protected bool bIncludeEmptyFids = false;

        /// <summary>
        /// Constructor [HashtableEnumBase]
        /// </summary>
        public HashtableEnumBase ()
		{
            // One slot with the fixed-length layout arrays allocated.
            Allocate(1,true);
        }

        public HashtableEnumBase(int c_maxInternalFields, bool c_isFixedLen)
        {
            Allocate(c_maxInternalFields, c_isFixedLen);
        }

        /// <summary>
        /// Virtual so that a subclass can size its own per-index arrays. It is called from the base
        /// constructors, so an override runs before the subclass constructor body.
        /// </summary>
        public virtual void Allocate(int c_maxInternalFields, bool c_isFixedLen)
        {
            MaxInternalFields = c_maxInternalFields;
            hsh = new object[MaxInternalFields];
            isFixedLen = c_isFixedLen;
            if(isFixedLen)
            {
                fieldLengths = new int[MaxInternalFields+1];
                fidBased = new string[MaxInternalFields+1];
                grpBased = new string[MaxInternalFields+1];
                fixed_value = new string[MaxInternalFields+1];
                enumAvail_name = new string[MaxInternalFields+1];
            }
        }

        /// <summary>
        /// Reads the text after the last '_' in the name. A leading digit makes that text the
        /// field's fixed width. Otherwise a leading 'F' gives a \x1C field tag, a leading 'G' gives
        /// a \x1E group tag, and any other text is used as the tag as it stands. Example:
        /// "FixedValue_ABC_3" gives width 3 and forced value "ABC". "Amount_F12" gives width 0 and
        /// tag "\x1C12". A name with no '_' after its first character keeps an empty tag and width
        /// 0.
        /// </summary>
        public virtual void set_field_length(int ix,string field_name)
        {
            // atpos > 0 is required, so a '_' in the first position counts as no suffix.
            int atpos = field_name.LastIndexOf('_');
            int zml = 0;
            if (field_name.Length > MaxLabelWidth) MaxLabelWidth = field_name.Length;
            // An empty string here marks the slot as positional (fixed width). DecodeOneField and
            // FixForOutPut both test for this empty value.
            fidBased[ix]="";
            if(atpos > 0)
            {
                string len = field_name.Substring(atpos+1);
                if(len[0] >= '0' && len[0] <= '9')
                {
                    zml = BaseRout.atoi(len, 0);
                    if(field_name.StartsWith("FixedValue"))
                    {
                        string[] parts = field_name.Split(new char[] {'_'});
                        if (parts.Length >= 3)
                        fixed_value[ix] = parts[1];
                    }
                }
                else
                {
                    fidBased[ix] = len;
                    if (len[0] == 'F') fidBased[ix] = "\x1C" + len.Substring(1);
                    if(len[0] == 'G')
                    {
                        // A group entry has a null FID tag. This is how DecodeOneField and
                        // FixForOutPut tell group members apart from FIDs and positional fields.
                        fidBased[ix]= null;
                        grpBased[ix]= "\x1E" + len.Substring(1);
                    }
                }
            }
            fieldLengths[ix] = zml;
            enumAvail_name[ix] = field_name;
        }

        /// <summary>
        /// Decodes a separated Fipay message into the fields.
        /// </summary>
        /// <param name="Fipay100String"></param>
        public virtual void FipayDecode(string Fipay100String)
        {
            // Defaults to a comma separator and a minimum of 10 parts.
            FipayDecode(Fipay100String, ",");
        }
        public virtual void FipayDecode(string Fipay100String,string Seperator)            
        {
            FipayDecode(Fipay100String, Seperator, 10);
        }
        /// <summary>
        /// Splits on the first character of Seperator only. Part j goes into slot j. Empty parts
        /// and parts beyond hsh.Length are not stored. If fewer than minLength parts arrive,
        /// nothing is stored after Clear. A minLength of 0 or less turns this check off.
        /// </summary>
        public virtual void FipayDecode(string Fipay100String,string Seperator,int minLength)
        {
            string refinValue = Fipay100String;
            string [] Ball = refinValue.Split(Seperator[0]);
            Clear();
            if(minLength > 0 )
            if (Ball.Length < minLength) return;
            for(int j=0;j < Ball.Length;j++)
            {
                if(Ball[j] != "" && j < hsh.Length)
                hsh[j] = Ball[j];
            }
        }
        /// <summary>
        /// Decodes one field and reports where it was found in the message.
        /// </summary>
        public virtual void DecodeOneField(int j,string Fipay100String, ref int ix,ref int fld_start_pos,ref int fld_end_pos,ref int recvd_index)
        {
            // Reports the field index and the cursor position before and after the positional
            // decode, so the caller can find the raw span of the field.
            recvd_index = j;
            fld_start_pos = ix;
            DecodeOneField(j,Fipay100String,ref ix);
            fld_end_pos = ix;
            
        }
        /// <summary>
        /// Positional fields take fieldLengths[j] characters at ix and move ix forward. Tagged
        /// fields are searched for anywhere and leave ix alone. A group member is searched for
        /// inside the decoded value of the nearest earlier non-group slot, so that parent must be
        /// decoded first.
        /// </summary>
        public virtual void DecodeOneField(int j,string Fipay100String,ref int ix)
        {
            string newValue = "";
            int recv_index = j;
            if(fidBased[j] == "")
            {
                int mxLen = fieldLengths[recv_index];
                if(mxLen > 0)
                {
                    // If the field runs past the end of the string, nothing is stored and ix does
                    // not move, so the next positional field reads from the same place.
                    if(mxLen + ix > Fipay100String.Length) return;
                    newValue = Fipay100String.Substring(ix,mxLen);
                    hsh[recv_index] = newValue;
                    ix += mxLen;
                }
            }
            else
            {
                string here = Fipay100String;
                string tstr = fidBased[j];
                if(grpBased[j] != null)                        
                {
                    tstr = grpBased[j];
                    while(j > 0 && grpBased[j] != null) j--;
                    if(hsh[j] == null) return;
                    here = BaseRout.DefaultValue(hsh[j]);
                }
                int at = here.IndexOf(tstr);
                if(at >= 0)
                {
                    newValue = here.Substring(at+tstr.Length);
                    at = newValue.IndexOf(tstr[0]);
                    if(at >= 0)
                    {
                        newValue = newValue.Substring(0,at);
                    }
                    hsh[recv_index] = newValue;
                }
            }
        }

        /// <summary>
        /// Decodes slots 0 to MaxInternalFields-1 in order. Positional fields take their characters
        /// one after another, starting at start_pos.
        /// </summary>
        public virtual void FipayDecode(int start_pos,string Fipay100String)
        {
            Clear();
            int ix = start_pos;
            for(int j=0;j < fieldLengths.Length-1 ;j++)
            DecodeOneField(j,Fipay100String, ref ix);
        }

        /// <summary>
        /// Decodes only the listed fields, in the order given. For positional fields this order
        /// decides where each one is read from.
        /// </summary>
        public virtual void FipayDecode(int start_pos, string Fipay100String, T[] arrOfFields)
        {
            Clear();
            int ix = start_pos;
            for(int j=0;j < arrOfFields.Length ;j++)
                DecodeOneField(Convert.ToInt16(arrOfFields[j]), Fipay100String, ref ix);
        }

        /// <summary>
        /// This builds the fipay message for this class.
        /// </summary>
        /// <param name="maxOut"></param>
        /// <param name="Seperator"></param>
        /// <returns></returns>
        public virtual string FipayCreate(int maxOut,string Seperator)
        {
            return FipayCreate(maxOut, Seperator, true);
        }
        public virtual string FipayCreate(int maxOut, string Seperator, bool TrimEnd)
        {
            return FipayCreate(maxOut, Seperator, TrimEnd, true);
        }
        /// <summary>
        /// Writes slots 0 to maxOut-1, each followed by the separator, so maxOut must not exceed
        /// hsh.Length. A value that holds a quote or the separator is wrapped in quotes, with inner
        /// quotes doubled. Example: with TrimEnd, values A, "", "" and "," give "A,,," and then "A"
        /// + ",," = "A,,".
        /// </summary>
        public virtual string FipayCreate(int maxOut, string Seperator, bool TrimEnd,bool ReplaceSlash)
        {
            StringBuilder orgMsg = new StringBuilder();
            string tmpValue="";
            for(int j=0;j < maxOut ;j++)
            {
                tmpValue = GetString(j);
                if (ReplaceSlash)
                {
                    if(tmpValue.IndexOf("\"") >= 0 || tmpValue.IndexOf(Seperator) >= 0)
                        tmpValue = "\""+tmpValue.Replace("\"","\"\"")+"\"";
                }
                if(tmpValue != "")orgMsg.Append(tmpValue);
                orgMsg.Append(Seperator);
            }
            if (TrimEnd)
                tmpValue = orgMsg.ToString().TrimEnd(Seperator[0]) + Seperator + Seperator;
            else tmpValue = orgMsg.ToString();
            return tmpValue;
        }

        public virtual string FipayCreate(int start_at)
        {
            return FipayCreate(start_at, MaxInternalFields);
        }

        /// <summary>
        /// Positional fields are passed through PadChopLeft with their width, and a FixedValue
        /// name's forced text replaces the value first. A FID gives its tag plus the value. A FID
        /// followed by group entries instead gives its tag plus each non-null member's \x1E tag and
        /// value, up to the next non-group slot. Group members give "" because their parent writes
        /// them.
        /// </summary>
        private string FixForOutPut(int j, string curValue)
        {
            if (fidBased[j] == "")
            {
                if (fixed_value[j] != null)
                    curValue = fixed_value[j];
                return BaseRout.PadChopLeft(curValue, fieldLengths[j]);
            }
            else
            {
                // With IncludeEmptyFids off, an empty value writes nothing. With it on, only a
                // null slot writes nothing, so a stored empty string still writes the bare tag. An
                // empty parent returns here before its group members are collected.
                if (curValue == "") { if (IncludeEmptyFids) { if (hsh[j] == null) return ""; } else { return ""; } }
                if (grpBased[j] != null) return "";
                else if (fidBased[j] != null)
                {
                    if (grpBased[j + 1] != null)
                    {
                        string outGroup = fidBased[j];
                        int ok = j + 1;
                        while (ok < MaxInternalFields)
                        {
                            if (fidBased[ok] != null) { break; }
                            if (hsh[ok] == null) { }
                            else outGroup += grpBased[ok] + BaseRout.DefaultValue(hsh[ok]);
                            ok++;
                        }
                        // A group with no member set is left out entirely, tag included.
                        if (outGroup == fidBased[j]) outGroup = "";
                        return outGroup;
                    }
                    else return fidBased[j] + curValue;
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Joins the output of FixForOutPut for each slot with no separator. Positional fields rely
        /// on their fixed widths to stay aligned.
        /// </summary>
        public virtual string FipayCreate(int start_at,int end_at)
        {
            StringBuilder orgMsg = new StringBuilder();
            string curValue="";
            for(int j=start_at;j < end_at ;j++)
            {
                curValue = FixForOutPut(j, GetString(j));
                orgMsg.Append(curValue);
            }
            curValue = orgMsg.ToString();

            return curValue;
        }

        /// <summary>
        /// Writes only the listed fields, in the order given.
        /// </summary>
        public virtual string FipayCreate(T[] arrOfFields)
        {
            StringBuilder orgMsg = new StringBuilder();
            string curValue = "";
            for (int index = 0; index < arrOfFields.Length; index++)
            {
                curValue = FixForOutPut(Convert.ToInt16(arrOfFields[index]), GetString(arrOfFields[index]));
                orgMsg.Append(curValue);
            }
            curValue = orgMsg.ToString();

            return curValue;
        }

        /// <summary>
        /// An enum key becomes its Int16 index into hsh. A slot counts as present when it is not
        /// null.
        /// </summary>
        public bool Contains(T key) {
            return hsh[Convert.ToInt16(key)] != null;
        }

        /// <summary>
        /// String keys are mapped through find_enum_index.
        /// </summary>
        public bool Contains(String key) {
            return hsh[find_enum_index(key)] != null;
        }

        public void SetFieldValue(T key, object value) 
        {
            hsh[Convert.ToInt16(key)] = value;
        }

        public object GetFieldValue(T key)
        {
            return hsh[Convert.ToInt16(key)];
        }

        public void SetFieldValue(int keyIndex, object value)
        {
            hsh[keyIndex] = value;
        }

        public object GetFieldValue(int keyIndex)
        {
            return hsh[keyIndex];
        }

        public void SetFieldValue(string keyName, object value)
        {
            hsh[find_enum_index(keyName)] = value;
        }

        public object GetFieldValue(string keyName)
        {
            return hsh[find_enum_index(keyName)];
        }

        public object this[T key] {
            get {
                return hsh[Convert.ToInt16(key)];
            }
            set {
                hsh[Convert.ToInt16(key)] = value;
            }
        }



        /// <summary>
        /// Only the stored value is upper-cased, so StartWith must already be in upper case to
        /// match.
        /// </summary>
        public bool StartsWith(T key, string StartWith) 
        {
            return GetString(key).ToUpper().StartsWith(StartWith);
        }


        public string GetString(int index)
        {
            return BaseRout.DefaultValue(hsh[index]);
        }
        public object GetStringNull(int index)
        {
            return hsh[index];
        }
        public virtual string GetString(T key)
        {
            return BaseRout.DefaultValue(this[key]);
        }

        /// <summary>
        /// Text is converted with the atoi, atod and atol helpers. The overloads without a default
        /// pass -1.
        /// </summary>
        public int GetInt(T key, int defValue)
        {
            return BaseRout.atoi(GetString(key), defValue);
        }
        public int GetInt(T key)
        {
            return BaseRout.atoi(GetString(key), -1);
        }
        public double GetDouble(T key)
        {
            return (double)BaseRout.atod(GetString(key), -1);
        }
        public double GetDouble(T key, double defValue)
        {
            return (double)BaseRout.atod(GetString(key), (decimal)defValue);
        }
        public long GetLong(T key)
        {
            return BaseRout.atol(GetString(key), -1);
        }
        public long GetLong(T key, long defValue)
        {
            return BaseRout.atol(GetString(key), defValue);
        }

        /// <summary>
        /// Turns a decimal amount into cents, rounded by the "#0" format. Example: "12.34" gives
        /// 1234. An absent field is read with a default of 0 instead of -1.
        /// </summary>
        public int GetAmount_To_Int(T key)
        {
            if(Contains(key))
                return BaseRout.atoi((GetDouble(key) * 100).ToString("#0"), -1);
            else
                return BaseRout.atoi((GetDouble(key, 0) * 100).ToString("#0"),0);
        }

        /// <summary>
        /// Reads the stored text as whole cents. Example: "1234" gives 12.34. If atoi falls back to
        /// its -1 default, the result is -0.01.
        /// </summary>
        public double GetAmountInt(T key)
        {
            return BaseRout.atoi(GetString(key), -1) / 100.0;
        }
        public void SetAmountInt(T key, double Amount)
        {
            // Stores a rounded double in cents rather than a string. Example: 12.34 is stored as
            // 1234. Math.Round rounds exact midpoints to even.
            this[key] = Math.Round(Amount * 100.0);
        }

        /// <summary>
        /// Writes one line per non-null slot as "name = 'value'", with names right-aligned to
        /// MaxLabelWidth.
        /// </summary>
        public override string ToString()
        {
            StringBuilder just_say_it = new StringBuilder();
            for (int j = 0; j < hsh.Length; j++)
            {
                if (hsh[j] == null) { }
                else
                    just_say_it.AppendLine(enumAvail_name[j].PadLeft(MaxLabelWidth) + " = '" + hsh[j].ToString() + "'");
            }
            return just_say_it.ToString();
        }

        /// <summary>
        /// Writes "name(value)" followed by two spaces. A ')' inside the value is written as "\)"
        /// so the closing bracket stays unambiguous. doCrlF adds a line break after each entry.
        /// </summary>
        public string ToString(bool doCrlF)
        {
            StringBuilder just_say_it = new StringBuilder();
            for (int j = 0; j < hsh.Length; j++)
            {
                if (hsh[j] == null) { }
                else
                {
                    just_say_it.Append(enumAvail_name[j].PadLeft(MaxLabelWidth) + "(" + hsh[j].ToString().Replace(")", "\\)") + ")  ");
                    if (doCrlF) just_say_it.AppendLine("");
                }
            }
            return just_say_it.ToString();
        }



        /// <summary>
        /// Covers the enumAvail_name.Length - 1 named slots and copies non-null values under their
        /// field names.
        /// </summary>
        public HashtableIgnoreCase ReturnAsHashTable()
        {
            HashtableIgnoreCase outBase = new HashtableIgnoreCase();
            for (int j = 0; j < enumAvail_name.Length-1; j++)
            {
                if (hsh[j] == null) { }
                else
                    outBase[enumAvail_name[j]] = hsh[j];
            }
            return outBase;
        }

        public HashList<string, string> ReturnAsHashList()
        {
            // The final if statement is not part of the else, so it runs on every pass. A null
            // slot is therefore written as an empty string, and every named field appears in the
            // list.
            HashList<string, string> outBase = new HashList<string, string>(false);
            for (int j = 0; j < enumAvail_name.Length-1; j++)
            {
                if (hsh[j] == null) { }
                else 
                    outBase[enumAvail_name[j]] = hsh[j].ToString();
                    if (hsh[j] == null) outBase[enumAvail_name[j]] = "";
            }
            return outBase;
        }

        /// <summary>
        /// Clears all slots, then matches each incoming key to a field name after trimming and
        /// lower-casing both. The first match wins, and keys with no match are skipped.
        /// </summary>
        public void BuildFromHashList(HashList<string, string> data) {
            Clear();
            foreach (string key in data){
				for (int j = 0; j < enumAvail_name.Length - 1; j++) {
					if (key.Trim().ToLower() == enumAvail_name[j].Trim().ToLower()){
						hsh[j] = data[key];
						break;
					}
				}
			}
        }

        /// <summary>
        /// needOffsets is not used, and the result is the same as the overload without parameters.
        /// </summary>
        public string HashStringKeyValues(bool needOffsets)        
        {
            return HashStringKeyValues();
        }

       

        /// <summary>
        /// Collects the non-null slots into a case-insensitive table and returns that table's
        /// StringKeysValues text.
        /// </summary>
        public string HashStringKeyValues()
        {
            HashtableIgnoreCase outBase = new HashtableIgnoreCase();
            for (int j = 0; j < hsh.Length; j++)
            {
                if (hsh[j] == null) { }
                else
                    outBase[enumAvail_name[j]] = hsh[j].ToString();
            }
            return outBase.StringKeysValues;
        }

        public bool IncludeEmptyFids {
            set { bIncludeEmptyFids = value; }
            get { return bIncludeEmptyFids; }
        }

        public string GetBGDebugString()
        {
            return GetBGDebugString("");
        }

        /// <summary>
        /// maskFields is a comma-separated list of field names. Wrapping it in commas makes only
        /// whole names match. Example: mask "Pan" and value "1234" give "Pan-****,". Unmasked
        /// fields are written as "name-value,".
        /// </summary>
        public string GetBGDebugString(string maskFields)
        {
            if (!string.IsNullOrEmpty(maskFields))
            {
                maskFields = "," + maskFields + ",";
            }
            StringBuilder outValue = new StringBuilder();
            for (int j = 0; j < hsh.Length; j++)
            {
                if (hsh[j] != null)
                {
                    string value = hsh[j].ToString();
                    outValue.Append(enumAvail_name[j] + "-");
                    if (!string.IsNullOrEmpty(maskFields) && maskFields.Contains("," + enumAvail_name[j] + ","))
                    {
                        outValue.Append("".PadRight(value.Length, '*'));
                    }
                    else
                    {
                        outValue.Append(value);
                    }
                    outValue.Append(",");
                }
            }
            return outValue.ToString();
        }

    }

    /// <summary>
    /// A child class off the enum base that is used to decode XML
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HashtableEnumBaseXml<T> : HashtableEnumBase<T>, enum_decoder_interface
    {
        /// <summary>
        /// Taken from the name prefixes Group_, GroupEnd_ and Attr_. When writing XML, Attribute
        /// slots attach to the nearest earlier element or group header.
        /// </summary>
        public enum FieldTypes { None, GroupHeader, GroupEnd, Attribute };
        private FieldTypes[] fieldType=null;
        private string[] fieldName = null;

        /// <summary>
        /// Maps each enum name given to set_field_length to its slot. FipayDecode looks up the
        /// names it builds from the XML here.
        /// </summary>
        private HashtableIgnoreCase fldNameToEnum = new HashtableIgnoreCase();
        /// <summary>
        /// Map header values to converted values.
        /// </summary>
        public Hashtable transNames = new Hashtable();

        /// <summary>
        /// Created on first decode and reused. It is emptied after each decode.
        /// </summary>
        private System.Xml.XmlDocument mConfigXml = null;

        /// <summary>
        /// Child constructor for XML based decoders   [HashtableEnumBaseXml]
        /// </summary>
        public HashtableEnumBaseXml(int c_maxInternalFields, bool isFixed)
            : base(c_maxInternalFields, isFixed)
        {
        }

        /// <summary>
        /// C# runs field initializers before the base constructor, and that constructor calls this
        /// method. So these arrays are not overwritten by the null initializers above.
        /// </summary>
        public override void Allocate(int c_maxInternalFields, bool c_isFixedLen)
        {
            base.Allocate(c_maxInternalFields, c_isFixedLen);

            fieldType = new FieldTypes[MaxInternalFields + 1];
            fieldName = new string[MaxInternalFields + 1];
        }
            /// <summary>
        /// Used to build a mapping gascade based on xml valus of field lengths and type.
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="field_name"></param>
        public override void set_field_length(int ix, string field_name)
        {
            FieldTypes fldt = FieldTypes.None;
            string fldNm = "";
            if(field_name.StartsWith("Group_")){
                fldt = FieldTypes.GroupHeader;
                fldNm = field_name.Substring(6);
            }
            if (field_name.StartsWith("GroupEnd_")){
                fldt = FieldTypes.GroupEnd;
                fldNm = field_name.Substring(9);
            }
            if (field_name.StartsWith("Attr_")){
                fldt = FieldTypes.Attribute;
                fldNm = field_name.Substring(5);
            }
            fieldType[ix] = fldt;
            fieldName[ix] = fldNm;
            fldNameToEnum[field_name] = ix;
            base.set_field_length(ix, field_name);
        }
        public void Decode(string XmlString)
        {
            FipayDecode(0, XmlString);
        }
        /// <summary>
        /// Finds "&lt;name&gt;" or "&lt;name " as plain text and stores the text up to the first
        /// "&lt;/name&gt;". The reported start and end bracket that inner text. If neither opening
        /// form is found, recvd_index is -1 and the slot is left unchanged.
        /// </summary>
        public override void DecodeOneField(int j, string Fipay100String, ref int ix, ref int fld_start_pos, ref int fld_end_pos, ref int recvd_index)
        {
            string fldname = enumAvail_name[j];
            int start = Fipay100String.IndexOf("<" + fldname + ">");
            if (start >= 0)
            {
                recvd_index = j;
                int end = Fipay100String.IndexOf("</" + fldname + ">");
                fld_end_pos = end;
                fld_start_pos = start + fldname.Length + 2;
                hsh[j] = Fipay100String.Substring(fld_start_pos, end - fld_start_pos);
                return;
            }
            else
            {
                start = Fipay100String.IndexOf("<" + fldname + " ");
                if (start >= 0)
                {
                    int stop1 = Fipay100String.IndexOf(">", start);
                    if (stop1 > start)
                    {
                        recvd_index = j;
                        int end = Fipay100String.IndexOf("</" + fldname + ">");
                        fld_end_pos = end;
                        fld_start_pos = stop1 + 1;
                        hsh[j] = Fipay100String.Substring(fld_start_pos, end - fld_start_pos);
                        return;
                    }
                }
            }
            recvd_index = -1;
        }

        /// <summary>
        /// start_at is ignored. Leaf elements are stored under their renamed names, and other
        /// elements are stored as "Group_" + name. Attributes are stored as
        /// "Attr_element_attribute", renamed. When a name repeats, the later node wins. hsh is not
        /// cleared here, so slots whose names do not appear in this document keep their earlier
        /// values.
        /// </summary>
        public override void FipayDecode(int start_at, string XmlString)
        {
            if (mConfigXml == null)
            {
                mConfigXml = new System.Xml.XmlDocument();
                // A null XmlResolver means LoadXml does not fetch external resources the document
                // refers to.
                mConfigXml.XmlResolver = null;
            }
            mConfigXml.LoadXml(XmlString);
            
            Hashtable fullXmlEncoding = new Hashtable();

            System.Xml.XmlNodeList Nodes = null;
            Nodes = mConfigXml.SelectNodes("//node()");
            for (int nn = 0; nn < Nodes.Count; nn++)
            {
                System.Xml.XmlNode thsNode = Nodes[nn];
                if (thsNode.NodeType != System.Xml.XmlNodeType.Element) { continue; }
                // An element with no children or a single text child is a leaf and keeps its text.
                // Any other element only marks a group.
                if (thsNode.ChildNodes.Count == 0 || (thsNode.ChildNodes.Count == 1 && thsNode.ChildNodes[0].NodeType == System.Xml.XmlNodeType.Text))
                {
                    string nodeName = fixFldName(thsNode.Name);
                    fullXmlEncoding[nodeName] = BaseRout.DefaultValue(thsNode.InnerText);
                }
                else
                {
                    fullXmlEncoding[ "Group_" + thsNode.Name] = thsNode.Name;
                }
                for (int attr = 0; attr < thsNode.Attributes.Count; attr++)
                {
                    string attName = "Attr_" + thsNode.Name + "_" + thsNode.Attributes[attr].Name;
                    fullXmlEncoding[fixFldName(attName)] = thsNode.Attributes[attr].Value;
                }
            }


            foreach (string fieldName in fullXmlEncoding.Keys)
            {
                if (fldNameToEnum.ContainsKey(fieldName)) hsh[(int)fldNameToEnum[fieldName]] = fullXmlEncoding[fieldName];
            }

            fullXmlEncoding.Clear();

            // Empties the shared document so it can be loaded again on the next call.
            mConfigXml.RemoveAll();
        }

        /// <summary>
        /// Map XML names to standard binary names
        /// </summary>
        /// <param name="inName"></param>
        /// <returns></returns>
        public string fixFldName(string inName)
        {
            foreach (string fndName in transNames.Keys)
            {
                if (inName.IndexOf(fndName) >= 0)
                {
                    return inName.Replace(fndName, transNames[fndName].ToString());
                }
            }

            return inName;
        }



        public string Create()
        {
            return FipayCreate(0);
        }
        /// <summary>
        /// start_at is ignored and every slot is visited. Example with no renames: Group_Order,
        /// Attr_Order_Id="7", Total="5" and GroupEnd_Order give "&lt;Order Id=\"7\" &gt;",
        /// "&lt;Total&gt;5&lt;/Total&gt;" and "&lt;/Order&gt;" on separate lines.
        /// </summary>
        public override string FipayCreate(int start_at)
        {
            StringBuilder outXMLMessage = new StringBuilder();
            for (int j = 0; j < hsh.Length; j++)
            {
                // Unboxing the int as T requires T to be an enum with an int underlying type. The
                // result is the member's name.
                string fldname = ((T)(object)j).ToString();
                fldname = fixFldName(fldname);
                string theText = "";
                string v = "";
                switch (fieldType[j])
                {
                    case FieldTypes.GroupHeader:
                        theText = "<" + fldname.Substring(6) + ">";
                        break;
                    case FieldTypes.GroupEnd:
                        theText = "</" + fldname.Substring(9) + ">";
                        break;
                    case FieldTypes.None:
                        // A null element produces no text. Because of this, the attribute pass
                        // below never runs for it and its attributes are dropped.
                        if (hsh[j] == null) 
                        { }
                        else
                        {
                            v = System.Security.SecurityElement.Escape(hsh[j].ToString());
                            theText = "<" + fldname + ">" + v + "</" + fldname + ">";
                        }
                        break;
                    default:
                        break;
                }
                if (theText != "")
                {
                    string attributes = "";
                    string attPrefix = "Attr_" + (fieldType[j] == FieldTypes.GroupHeader ? fldname.Substring(6) : fldname);
                    // Only Attribute slots that directly follow this entry are collected, and the
                    // first slot of any other type stops the scan. The "Attr_element_" prefix is
                    // removed to leave the attribute's own name.
                    for (int ix = j + 1; ix < hsh.Length; ix++)
                    {
                        if (fieldType[ix] != FieldTypes.Attribute) { break; }
                        if (hsh[ix] == null){ continue; }
                        string attName = ((T)(object)ix).ToString();
                        string onAttributes = fixFldName(attName).Replace(attPrefix + "_", "");
                        attributes += onAttributes.Replace(attPrefix, "") + "=\"" + System.Security.SecurityElement.Escape(hsh[ix].ToString()) + "\" ";
                    }
                    if (attributes != "")
                    {
                        if (fieldType[j] != FieldTypes.GroupHeader)
                        {
                            if (v == "")
                                theText = "<" + fldname + " " + attributes + " />";
                            else
                                theText = "<" + fldname + " " + attributes + " >" + v + "</" + fldname + ">";
                        }
                        else
                        {
                            theText = "<" + fldname.Substring(6) + " " + attributes + ">";
                        }
                    }

                    outXMLMessage.AppendLine(theText);
                }
            }

            return outXMLMessage.ToString();
        }
    }

    public class HashRecordFidBase<T> : HashtableEnumBaseHex<T>
    {
        public HashRecordFidBase() { }
        public HashRecordFidBase(int c_maxInternalFields, bool isFixed)
            : base(c_maxInternalFields, isFixed)
        {
        }


        /// <summary>
        /// Parses one field according to its command text. "N" is rewritten as "F#". F and VN
        /// search the whole message for a \x1C tag and reset ix. g, Tx, c and V read from the
        /// current ix. mxLen is the value length, plus one for the terminator with g, Tx and c.
        /// </summary>
        public override string DecodeOneFieldType(string fldCmd, string cmdWithOutll, string newValue, string Fipay100String, int recv_index, ref int fld_start_pos, ref int ix, ref int fPos, ref int mxLen)
        {
            if (cmdWithOutll.StartsWith("N")) cmdWithOutll = "F#" + cmdWithOutll.Substring(1);
            if (cmdWithOutll.StartsWith("F"))
            {
                ix = 0;
                // The tag is \x1C plus the command without its first and last characters. The
                // rewrite means the later prefix checks no longer match this command.
                cmdWithOutll = "\x1C" + cmdWithOutll.Substring(1, Math.Max(0, cmdWithOutll.Length - 2));
                newValue = null;
                int tryPos = Fipay100String.IndexOf(cmdWithOutll);
                if (tryPos >= 0)
                {
                    fld_start_pos = tryPos + cmdWithOutll.Length;
                    ix = fld_start_pos;
                    newValue = Fipay100String.Substring(ix);
                    tryPos = newValue.IndexOf("\x1C");
                    if (tryPos >= 0) newValue = newValue.Substring(0, tryPos);
                    mxLen = newValue.Length;
                }
            }
            if (cmdWithOutll.StartsWith("VN"))
            {
                ix = 0;
                cmdWithOutll = "\x1C" + cmdWithOutll.Substring(0, cmdWithOutll.Length);
                newValue = null;
                int tryPos = Fipay100String.IndexOf(cmdWithOutll);
                if (tryPos >= 0)
                {
                    fld_start_pos = tryPos + cmdWithOutll.Length;
                    // The value starts three characters after the end of the tag, while
                    // fld_start_pos stays at the tag end.
                    ix = fld_start_pos + 3;
                    newValue = Fipay100String.Substring(ix);
                    tryPos = newValue.IndexOf("\x1C");
                    if (tryPos >= 0) newValue = newValue.Substring(0, tryPos);
                    mxLen = newValue.Length;
                }
            }
            // The value runs to the first \x1C or \x1D.
            if (cmdWithOutll.StartsWith("g"))
            {
                newValue = Fipay100String.Substring(ix);
                int pos = newValue.IndexOf('\x1C');
                if (pos >= 0) newValue = newValue.Substring(0, pos);
                pos = newValue.IndexOf('\x1D');
                if (pos >= 0) newValue = newValue.Substring(0, pos);
                mxLen = newValue.Length + 1;
            }
            if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    // The two characters after "Tx" are hex digits giving the terminator
                    // character.
                    char term = (char)BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    newValue = Fipay100String.Substring(ix);
                    int pos = newValue.IndexOf(term);
                    if (pos >= 0) newValue = newValue.Substring(0, pos);
                    mxLen = newValue.Length + 1;
                }
            }
            if (cmdWithOutll.StartsWith("c"))
            {
                // "c" reads a 20-character window. If fewer than 20 characters remain from ix, it
                // reads to the end.
                newValue = Fipay100String.Substring(ix, Math.Min(20, Fipay100String.Length - ix));
                int pos = newValue.IndexOf(',');
                if (pos >= 0) newValue = newValue.Substring(0, pos);
                mxLen = newValue.Length + 1;
            }
            if (cmdWithOutll.StartsWith("x"))
            {
            }
            // Takes the rest of the message from ix. A VN command was already rewritten above, so
            // it does not reach this branch.
            if (cmdWithOutll.StartsWith("V"))
            {
                newValue = Fipay100String.Substring(ix);
            }

            return newValue;
        }

        /// <summary>
        /// Writes one field by the same command rules as DecodeOneFieldType. An F field with an
        /// empty value is written without its tag. g appends \x1D, c appends ',', Tx appends its
        /// terminator, and x pads or chops to mxLen.
        /// </summary>
        public override string FixForOutPutType(int fPos, string fldCmd, string cmdWithOutll, string curValue, ref int mxLen)
        {
            if (cmdWithOutll.StartsWith("N")) cmdWithOutll = "F#" + cmdWithOutll.Substring(1);
            if (cmdWithOutll.StartsWith("F"))
            {
                cmdWithOutll = "\x1C" + cmdWithOutll.Substring(1, cmdWithOutll.Length - 2);
                if (curValue != "") curValue = cmdWithOutll + curValue;
            }
            if (cmdWithOutll.StartsWith("g")) curValue += '\x1D';
            char term;
            if (cmdWithOutll.StartsWith("Tx"))
            {
                if (cmdWithOutll.Length >= 4)
                {
                    term = (char)BaseRout.HexToInt(cmdWithOutll.Substring(2, 2));
                    // When the value is empty and the fifth command character is X (in either
                    // case), no terminator is written.
                    if (curValue == "" && cmdWithOutll.Length > 4 && cmdWithOutll.Substring(4, 1).ToUpper() == "X")
                    {
                    }
                    else
                    {
                        curValue += term;
                    }
                }
            }
            if (cmdWithOutll.StartsWith("x")) curValue = BaseRout.PadChopLeft(curValue, mxLen);
            if (cmdWithOutll.StartsWith("c")) curValue += ",";

            string enumName = enumAvail_name[fPos];
            // This step runs last, so for a FixedValue name the text from parts[1], padded to
            // mxLen, replaces whatever the steps above produced.
            if (enumName.StartsWith("FixedValue"))
            {
                string[] parts = enumName.Split(new char[] {'_'});
                if (parts.Length >= 3)
                    curValue = parts[1].PadRight(mxLen);
            }

            return curValue;
        }
    }
}
