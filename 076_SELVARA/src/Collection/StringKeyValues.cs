/*
 * StringKeyValues keeps a fixed-length object array, hsh, whose slot positions line up with the
 * names in enumAvail_name, and converts it to and from several text forms: a length-prefixed
 * binary string, XML elements, XML attributes, pairs separated by <-> or |, and TDATA-encoded XML.
 * Every setter calls Clear first, so loading replaces all values rather than merging them, and
 * names are matched case-insensitively. The disk methods write or read the XML or binary form
 * through those same properties. HashList pairs a Dictionary with a List that keeps keys in
 * insertion order, which gives both keyed and positional access, and it takes a lock when built
 * thread-safe. SELVARAKeyValue is a mutable key/value pair, and PinpadFirmwareVersion holds string
 * fields and command constants.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SELVARA.Console;

namespace SELVARA.Collection
{
    //------------------------------------------------------
    public class StringKeyValues
    {
        /// <summary>
        /// Scratch buffer shared by the binary getter and setter; each clears it before use.
        /// </summary>
        private StringBuilder aText = new StringBuilder();
        /// <summary>
        /// Value slots, where slot i pairs with the name at enumAvail_name[i]. Null means unset,
        /// and every serializer skips null slots. Its length is set wherever it is assigned, and
        /// Clear keeps that length.
        /// </summary>
        public object[] hsh;
        /// <summary>
        /// Names indexed like hsh. The getters index it with every non-null slot position of hsh,
        /// so it must be at least as long as hsh for them to work.
        /// </summary>
        protected string[] enumAvail_name;
        /// <summary>
        /// These case and trim options are applied only by the binary StringKeysValues setter; the
        /// XML, attribute and separator setters store values unchanged.
        /// </summary>
        private bool loadUpperCase = false;
        private bool loadLowerCase = false;
        private bool loadTrimmed = false;
        //------------------------------------------------------
        public bool LoadStringKeysValuesAsUpperCase
        {
            // Turning upper case on turns lower case off, so at most one case conversion is
            // active; turning it off leaves the other flag as it was.
            set { loadUpperCase = value; if (loadUpperCase) loadLowerCase = false; }
        }

        //------------------------------------------------------
        public bool LoadStringKeysValuesAsLowerCase
        {
            // Mirrors the upper-case setter: enabling lower case disables upper case.
            set { loadLowerCase = value; if (loadLowerCase) loadUpperCase = false; }
        }

        //------------------------------------------------------
        public bool LoadStringKeysValuesTrimmed
        {
            set { loadTrimmed = value; }
        }

        //------------------------------------------------------
        public virtual int find_enum_index(string enumLabel)
        {
            // Case-insensitive linear search that returns the first matching position, or -1. The
            // label is lowercased before the table is checked for null, so a null label throws
            // even when no names are set.
            string enumLabel_lower = enumLabel.ToLower();
            if (enumAvail_name == null) return -1;
            for (int i = 0; i < enumAvail_name.Length; i++)
            {
                // Null or empty names are skipped, so an empty label never matches.
                if (!String.IsNullOrEmpty(enumAvail_name[i]) && enumLabel_lower == enumAvail_name[i].ToLower()) 
                    return i;
            }
            return -1;
        }

        //------------------------------------------------------
        public string find_enum(int index)
        {
            // Returns the name at index, or an empty string when no table is set or the index is
            // at or past its end.
            if (enumAvail_name != null)
            {
                if (index < enumAvail_name.Length)
                    return enumAvail_name[index];
            }
            return "";
        }

        //------------------------------------------------------
        public virtual string StringKeysValues
        {
            // Binary form: for each set slot, a 2-char index (high char first), then a 4-char
            // length (low char first), then the text. For example, index 3 holding "solmeren" gives \0
            // \3 \3 \0 \0 \0 a b c.
            get
            {
                // Each non-null slot becomes a six-character header followed by its text, and null
                // slots produce nothing, so all-null slots give an empty string. Example: slot 260
                // holding "hi" gives the chars 1 and 4 (260 >> 8 and 260 & 255), then 2, 0, 0, 0
                // for the length, then 'h' and 'i'.
                string s = "";
                aText.Remove(0, aText.Length);
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        //save index as 2byte, len as 4 bytes then text
                        aText.Append((char)(i >> 8)); aText.Append((char)(i & 255));
                        // The slot's ToString result is what gets written, so non-string objects
                        // come back as strings after a round trip through the setter.
                        s = hsh[i].ToString();
                        int len = s.Length;
                        aText.Append((char)(len & 255)); len >>= 8;
                        aText.Append((char)(len & 255)); len >>= 8;
                        aText.Append((char)(len & 255)); len >>= 8;
                        aText.Append((char)(len & 255));
                        if (s.Length > 0) aText.Append(s);
                    }
                }
                return aText.ToString();
            }
            set
            {
                // Clear runs first, so any slot with no record in the input ends up null.
                Clear();
                aText.Remove(0, aText.Length);
                aText.Append(value);
                string s = "";
                // The bound leaves room for the six header characters at i through i + 5; trailing
                // input shorter than a header is ignored.
                for (int i = 0; i < aText.Length - 5; i++)
                {
                    try
                    {
                        int index = ((int)aText[i] << 8) + (int)aText[i + 1];
                        // Rebuilds the length low char first, undoing the getter; header chars 2,
                        // 0, 0, 0 give 2.
                        int len = (int)aText[i + 2] + ((int)(aText[i + 3] << 8)) + ((int)(aText[i + 4] << 16)) + ((int)(aText[i + 5] << 24));
                        s = "";
                        // A record whose text would run past the end stops the whole load, and the
                        // records read before it stay loaded.
                        if (i + 6 + len > aText.Length)
                            return;
                        if (len > 0)
                            s = aText.ToString(i + 6, len);
                        // Moves i to the record's last text char so that the loop's i++ lands on
                        // the next header. With i = 0 and len = 2, i becomes 7 and then 8, where
                        // the next record starts after 6 + 2 chars.
                        i = i + 6 + len - 1;
                        // A record whose index lies beyond the slot array is dropped, but the
                        // reader has already moved past its text.
                        if (index < hsh.Length)
                        {
                            // Trim is applied before the case flags. A zero-length record is
                            // stored as an empty string, not left null.
                            if (loadTrimmed)
                                s = s.Trim();
                            if (loadLowerCase)
                                s = s.ToLower();
                            else if (loadUpperCase)
                                s = s.ToUpper();
                            hsh[index] = s;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The exception is logged with the char at i, and scanning carries on from
                        // the next position.
                        BaseRout.LogException(ex, aText[i].ToString());
                    }
                }
            }
        }

        //------------------------------------------------------
        public virtual string StringKeysValuesXmlShortTag
        {
            get
            {
                // Emits <name>value</name> for each non-null slot, cutting the tag at the first
                // underscore found after position 0. For example, the name AMOUNT_2 yields
                // <AMOUNT>, so names that share a prefix before an underscore produce the same
                // tag.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        //special consideration for pinpad debug message to account for same-tagname which cuases problems
                        string tagname = enumAvail_name[i];
                        int endidx = tagname.IndexOf('_');
                        // An underscore at position 0 gives endidx 0, which leaves the name whole
                        // instead of cutting it to an empty tag.
                        if (endidx > 0)
                        {
                            tagname = tagname.Substring(0, endidx);
                        }
                        aout.Append("<" + tagname + ">");
                        aout.Append(BaseRout.DefaultValue(hsh[i]));
                        aout.Append("</" + tagname + ">");
                    }
                }
                return aout.ToString();
            }
        }
        //------------------------------------------------------
        public virtual string StringKeysValuesXmlShort
        {
            get
            {
                // Gives the same elements as StringKeysValuesXml, but every element is closed with
                // a bare </>. The StringKeysValuesXml setter can still read this form, because a
                // closing </> splits into the same four pieces as </name>.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        aout.Append("<" + enumAvail_name[i] + ">");
                        aout.Append(BaseRout.DefaultValue(hsh[i]));
                        aout.Append("</>");
                    }
                }
                return aout.ToString();
            }
        }
        //------------------------------------------------------
        public virtual string StringKeysValuesXmlAttribute
        {
            get
            {
                // Builds name="value" pairs, each with a leading space that the final Trim removes
                // from the first pair, and wraps them in < and />. Slots A="1" and C="x" give
                // <A="1" C="x"/>. With no non-null slots the result is an empty string, not </>.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        aout.Append(" " + enumAvail_name[i] + "=");
                        aout.Append("\"" + BaseRout.DefaultValue(hsh[i]) + "\"");
                    }
                }
                return String.IsNullOrEmpty(aout.ToString()) ? "" : "<" + aout.ToString().Trim() + "/>";
            }
            set
            {
                Clear();
                // Strips the brackets and turns each closing quote that is followed by a space
                // into '>', so Split yields one name="value" piece per attribute. Trace: <A="1"
                // C="x"/> becomes A="1>C="x", which splits into A="1 and C="x".
                string[] v = value.Replace("<", "").Replace("/>", "").Replace("\" ", ">").Trim().Split('>');
                for (int i = 0; i < v.Length; i++)
                {
                    // var1="data" var2="data"
                    int eli = v[i].Trim().ToLower().IndexOf("=");
                    // A piece with no '=' (-1) or with '=' at position 0 has no name, so it is
                    // dropped.
                    if (eli <= 0) continue;
                    string tag = v[i].Trim().ToLower().Substring(0, eli).Trim();
                    // Values are stored in their original case.
                    string tdata = v[i].Trim().Substring(eli + 1).Trim().Trim('"');
                    // Pieces with an empty name or value leave their slot null.
                    if (tag == "" || tdata == "") continue;
                    // The search stops one short of the table's end, so the last name is never
                    // assigned. Matching is case-insensitive and the first matching name wins.
                    for (int j = 0; j < enumAvail_name.Length - 1; j++)
                    {
                        if (enumAvail_name[j].ToLower() == tag)
                        {
                            hsh[j] = tdata;
                            break;
                        }
                    }
                }
            }
        }
        //------------------------------------------------------
        public virtual string StringKeysValuesXml
        {
            get
            {
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        aout.Append("<" + enumAvail_name[i] + ">");
                        aout.Append(BaseRout.DefaultValue(hsh[i]));
                        aout.Append("</" + enumAvail_name[i] + ">");
                    }
                }
                return aout.ToString();
            }
            set
            {
                Clear();
                // Turning every < and </ into '>' and splitting leaves four pieces per element: an
                // empty piece, the tag, the value and the closing tag. Trace: <A>1</A><B>2</B>
                // splits into "", A, 1, A, "", B, 2, B, "", and steps of 4 from 0 read A=1 and
                // B=2.
                string[] v = value.Replace("</", ">").Replace("<", ">").Split('>');
                // Stopping before Length - 3 keeps v[i + 2] in range. The closing tag is never
                // checked, so elements must follow one another directly, because any extra text
                // piece moves every later group.
                for (int i = 0; i < v.Length - 3; i += 4)
                {
                    // Tags are matched case-insensitively, but values are stored untrimmed and
                    // with their case unchanged, unlike in the binary setter.
                    string tag = v[i + 1].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    // Uses the same search as the attribute setter, which skips the last name.
                    for (int j = 0; j < enumAvail_name.Length - 1; j++)
                    {
                        if (enumAvail_name[j].ToLower() == tag)
                        {
                            hsh[j] = v[i + 2];
                            break;
                        }
                    }
                }
            }
        }

        //------------------------------------------------------
        public virtual object[] MergeStringKeysValuesXml(string KeysValuesXml1, string KeysValuesXml2)
        {
            // Parses two XML strings as one into a new array sized like hsh and returns it,
            // leaving hsh untouched. Where both strings set the same name, the later element
            // overwrites the earlier one, so values from KeysValuesXml2 win.
            string s = KeysValuesXml1 + KeysValuesXml2;
            int cnt = hsh.Length;
            object[] newhsh = new object[cnt];
            try
            {
                string[] v = s.Replace("</", ">").Replace("<", ">").Split('>');
                for (int i = 0; i < v.Length - 3; i += 4)
                {
                    string tag1 = v[i + 1].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    // v[i + 3] is the closing piece of the element that starts at i. It is empty
                    // for the </> form and equal to the opening tag for a matching </name>, and
                    // both cases count as aligned.
                    string tag2 = v[i + 3].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    if (tag2 == "" || tag1 == tag2)
                    {
                        for (int j = 0; j < enumAvail_name.Length - 1; j++)
                        {
                            if (enumAvail_name[j].ToLower() == tag1)
                            {
                                newhsh[j] = v[i + 2];
                                break;
                            }
                        }
                    }
                    else
                    {
                        // When the closing piece is some other name, the value is still stored
                        // under the opening tag, and i then steps back 2, so the next group starts
                        // two pieces later instead of four.
                        for (int j = 0; j < enumAvail_name.Length - 1; j++)
                        {
                            if (enumAvail_name[j].ToLower() == tag1)
                            {
                                newhsh[j] = v[i + 2];
                                break;
                            }
                        }
                        // At i = 0 there is no step back, so the first group always advances four
                        // pieces.
                        if (i > 0)
                            i -= 2;
                    }
                }
            }
            catch { }
            // Any exception is swallowed, and whatever was merged up to that point is returned.
            return newhsh;
        }

        //------------------------------------------------------
        public virtual string TData_StringKeysValuesXml
        {
            get
            {
                // Works like StringKeysValuesXml with </> closings, but each value goes through
                // TDATA_Encode, after which five escape sequences are turned back into their
                // literal characters: space, '.', '/', ':' and '='.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        aout.Append("<" + enumAvail_name[i] + ">");
                        aout.Append(BaseRout.TDATA_Encode(BaseRout.DefaultValue(hsh[i]), true).Replace("~20", " ").Replace("~2e", ".").Replace("~2f", "/").Replace("~3a", ":").Replace("~3d", "="));
                        aout.Append("</>");
                    }
                }
                return aout.ToString();
            }
            set
            {
                Clear();
                // Parsed like the StringKeysValuesXml setter; the </> closings the getter emits
                // still fall into groups of four. Each value passes through TDATA_Decode before it
                // is stored.
                string[] v = value.Replace("</", ">").Replace("<", ">").Split('>');
                for (int i = 0; i < v.Length - 3; i += 4)
                {
                    string tag = v[i + 1].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    for (int j = 0; j < enumAvail_name.Length - 1; j++)
                    {
                        if (enumAvail_name[j].ToLower() == tag)
                        {
                            hsh[j] = BaseRout.TDATA_Decode(v[i + 2]);
                            break;
                        }
                    }
                }
            }
        }

        //------------------------------------------------------
        public virtual string StringKeysValuesAscii
        {
            get
            {
                // Joins each name to its value with <-> and separates the pairs with <-> too, so
                // slots A="1" and C="x" give A<->1<->C<->x.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        if (aout.Length > 0)
                            aout.Append("<->");
                        aout.Append(enumAvail_name[i] + "<->");
                        aout.Append(BaseRout.DefaultValue(hsh[i]));
                    }
                }
                return aout.ToString();
            }
            set
            {
                Clear();
                // Each <-> becomes 'ÿ' before splitting, so the pieces alternate name, value;
                // names and values must not contain <-> or 'ÿ', or the later pairs misalign. The
                // bound i < Length - 1 drops a trailing name that has no value.
                string[] v = value.Replace("<->", "ÿ").Split('ÿ');
                for (int i = 0; i < v.Length - 1; i += 2)
                {
                    string tag = v[i].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    for (int j = 0; j < enumAvail_name.Length - 1; j++)
                    {
                        if (enumAvail_name[j].ToLower() == tag)
                        {
                            hsh[j] = v[i + 1];
                            break;
                        }
                    }
                }
            }
        }

        //------------------------------------------------------
        public virtual string StringKeysValuesSeperator
        {
            get
            {
                // Same layout as the ascii form with | as the only separator, for example A|1|C|x.
                StringBuilder aout = new StringBuilder();
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        if (aout.Length > 0)
                            aout.Append("|");
                        aout.Append(enumAvail_name[i] + "|");
                        aout.Append(BaseRout.DefaultValue(hsh[i]));
                    }
                }
                return aout.ToString();
            }
            set
            {
                Clear();
                // Replacing | with 'ÿ' and splitting gives alternating names and values, so values
                // must not contain | or 'ÿ'.
                string[] v = value.Replace("|", "ÿ").Split('ÿ');
                for (int i = 0; i < v.Length - 1; i += 2)
                {
                    string tag = v[i].Trim().ToLower().Trim('\r').Trim('\n').Trim('\t');
                    for (int j = 0; j < enumAvail_name.Length - 1; j++)
                    {
                        if (enumAvail_name[j].ToLower() == tag)
                        {
                            hsh[j] = v[i + 1];
                            break;
                        }
                    }
                }
            }
        }
        //------------------------------------------------------
        public virtual void SaveToDiskXML(string path)
        {
            // Holds the lock of the current slot array while the XML text is built and written.
            // Write errors are swallowed, so the caller gets no sign that a save failed.
            lock (hsh.SyncRoot)
            {
                try
                {
                    System.IO.File.WriteAllText(path, StringKeysValuesXml);
                }
                catch { }
            }
        }

        //------------------------------------------------------
        public virtual void GetFromDiskXML(string path)
        {
            // A missing file leaves the current values untouched. An existing file replaces them
            // all through the XML setter, which clears first, and read errors are swallowed.
            if (System.IO.File.Exists(path))
            {
                try
                {
                    string s = System.IO.File.ReadAllText(path);
                    StringKeysValuesXml = s;
                }
                catch { }
            }
        }

        //------------------------------------------------------
        public virtual void GetFromDisk(string path)
        {
            // Same as GetFromDiskXML but for the binary form, so the case and trim flags apply to
            // the loaded values.
            if (System.IO.File.Exists(path))
            {
                try
                {
                    string s = System.IO.File.ReadAllText(path);
                    StringKeysValues = s;
                }
                catch { }
            }
        }
        //------------------------------------------------------
        public virtual void SaveToDisk(string path)
        {
            // Writes the binary form; errors are swallowed.
            try
            {
                System.IO.File.WriteAllText(path, StringKeysValues);
            }
            catch { }
        }

        //------------------------------------------------------
        public virtual void Clear()
        {
            // Replaces hsh with a new array of the same length instead of nulling the old slots,
            // so a caller that still holds the old array reference keeps seeing the old values.
            int Hsize = hsh.Length;
            hsh = new object[Hsize];
        }
    }  //end class
    //------------------------------------------------------
    public class HashtableFIPayTest : HashtableEnumBase<FIPAY_ENUM>
    {
        public HashtableFIPayTest() : base(500, false) {}
        //------------------------------------------------------
        public string FipayCreate()
        {
            // Overload that forwards fixed arguments to the base class's FipayCreate.
            return FipayCreate(138, ",");
        }
    }

    //------------------------------------------------------
    public class HashList<K, V> : System.Collections.Generic.IEnumerable<K>
    {
        /// <summary>
        /// Lock object used by every public operation when threadSafe is true. It is public, so a
        /// caller can lock it around several calls or around direct use of Dict and Keys, which
        /// take no lock themselves.
        /// </summary>
        public object syncRoot = new object();
        /// <summary>
        /// dict holds the values, and list holds each key once in insertion order, which supplies
        /// the positions used by the int indexer, Remove(int) and RemoveOldest. Every private
        /// mutator changes both together so they stay in step.
        /// </summary>
        private Dictionary<K, V> dict = new Dictionary<K, V>();
        private List<K> list = new List<K>();
        /// <summary>
        /// When false, no method locks, and callers must keep threads apart themselves.
        /// </summary>
        private bool threadSafe = true;

        //------------------------------------------------------
        public HashList(bool ThreadSafe)
        {
            threadSafe = ThreadSafe;
        }

        //------------------------------------------------------
        public Dictionary<K, V> Dict { get { return dict; } }

        //------------------------------------------------------
        public List<K> Keys { get { return list; } }

        //------------------------------------------------------
        public int Count { get { return dict.Count; } }

        //------------------------------------------------------
        public void Clear()
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    clear();
                }
            }
            else
                clear();
        }

        //------------------------------------------------------
        public bool ContainsKey(K key)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    return dict.ContainsKey(key);
                }
            }
            return dict.ContainsKey(key);
        }

        //------------------------------------------------------
        public void Add(K key, V val)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    add(key, val);
                }
            }
            else
                add(key, val);
        }

        //------------------------------------------------------
        public void Remove(K key)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    remove(key);
                }
            }
            else
                remove(key);
        }

        //------------------------------------------------------
        public void Remove(int index)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    remove(index);
                }
            }
            else
                remove(index);
        }

        //------------------------------------------------------
        public void RemoveOldest(int count)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    removeOldest(count);
                }
            }
            else
                removeOldest(count);
        }

        //------------------------------------------------------
        public V this[int i]
        {
            // Reading by position returns default(V) for an out-of-range index, while writing by
            // position throws; writing by position never adds a key.
            get
            {
                if (threadSafe)
                {
                    lock (syncRoot)
                    {
                        return getForIndex(i);
                    }
                }
                else
                    return getForIndex(i);
            }
            set
            {
                if (threadSafe)
                {
                    lock (syncRoot)
                    {
                        setForIndex(i, value);
                    }
                }
                else
                    setForIndex(i, value);
            }
        }

        //------------------------------------------------------
        public V this[K key]
        {
            // A missing key reads as default(V) instead of throwing, so a stored default value and
            // an absent key look the same; ContainsKey tells them apart.
            get
            {
                if (threadSafe)
                {
                    lock (syncRoot)
                    {
                        return getForKey(key);
                    }
                }
                else
                    return getForKey(key);
            }
            set
            {
                // An existing key keeps its position and takes the new value, while a new key is
                // appended at the end.
                Add(key, value);  // will take care of locking
            }
        }

        //------------------------------------------------------
        public delegate void EnumerateCB(int index, int totalCount,
            K currKey, V currVal);
        //------------------------------------------------------
        public void Enumerate(EnumerateCB enumerateCB)
        {
            // Callbacks run while syncRoot is held, so other threads wait until every entry has
            // been visited. C# locks are re-entrant, so a callback on the same thread can still
            // call into this list.
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    enumerate(enumerateCB);
                }
            }
            else
                enumerate(enumerateCB);
        }

        //------------------------------------------------------
        public delegate void EnumerateParamCB<T>(int index, int totalCount,
            K currKey, V currVal, T param);
        //------------------------------------------------------
        public void Enumerate<T>(EnumerateParamCB<T> enumerateCB, T param)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    enumerate(enumerateCB, param);
                }
            }
            else
                enumerate(enumerateCB, param);
        }

        //------------------------------------------------------
        public delegate void EnumerateVarParmsCB(int index, int totalCount,
            K currKey, V currVal, object[] parms);
        //------------------------------------------------------
        public void Enumerate(EnumerateVarParmsCB enumerateCB, params object[] parameters)
        {
            if (threadSafe)
            {
                lock (syncRoot)
                {
                    enumerate(enumerateCB, parameters);
                }
            }
            else
                enumerate(enumerateCB, parameters);
        }

        //------------------------------------------------------
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Enumerates the dictionary itself, so the non-generic path yields KeyValuePair<K, V>
            // items rather than keys. Neither enumerator takes the lock.
            return ((System.Collections.IEnumerable)dict).GetEnumerator();
        }

        //------------------------------------------------------
        public IEnumerator<K> GetEnumerator()
        {
            // Yields keys in the dictionary's own order, which is not guaranteed to match
            // insertion order; Keys and Enumerate follow insertion order.
            return ((IEnumerable<K>)dict.Keys).GetEnumerator();
        }


        //------------------------------------------------------
        // PRIVATE METHODS
        //------------------------------------------------------
        void clear()
        {
            dict.Clear();
            list.Clear();
        }

        //------------------------------------------------------
        void add(K key, V val)
        {
            // An existing key keeps its place in list and only new keys are appended, so list
            // never holds a key twice.
            if (dict.ContainsKey(key))
                dict[key] = val; // replace with latest value
            else
            {
                list.Add(key);
                dict.Add(key, val);
            }
        }

        //------------------------------------------------------
        void removeOldest(int count)
        {
            // Removes from the front of list, oldest insertion first, and stops early once the
            // list is empty; a count of 0 or less removes nothing. Example: keys a, b, c with
            // count 2 leaves only c.
            for (int i = 0; i < count && list.Count > 0; i++)
            {
                K key = list[0];
                dict.Remove(key);
                list.Remove(key);
            }
        }

        //------------------------------------------------------
        void remove(int index)
        {
            // An index at or past Count is ignored. list.Remove(key) finds that same entry again,
            // since each key appears in list only once.
            if (list.Count > index)
            {
                K key = list[index];
                dict.Remove(key);
                list.Remove(key);
            }
        }

        //------------------------------------------------------
        void remove(K key)
        {
            if (dict.ContainsKey(key))
            {
                list.Remove(key);
                dict.Remove(key);
            }
        }

        //------------------------------------------------------
        V getForKey(K key)
        {
            if (!dict.ContainsKey(key))
                return default(V);
            else
                return dict[key];
        }

        //------------------------------------------------------
        V getForIndex(int i)
        {
            // An out-of-range position gives default(V), and the ContainsKey check covers a listed
            // key that is missing from dict.
            if (i < 0 || i >= list.Count)
                return default(V);
            if (!dict.ContainsKey(list[i]))
                return default(V);
            else
                return dict[list[i]];
        }

        //------------------------------------------------------
        void setForIndex(int i, V value)
        {
            // Only replaces the value at an existing position; unlike getForIndex, it throws on a
            // bad index.
            if (i < 0 || i >= list.Count)
                throw new Exception("Invalid Index received by HashList accessor [].");
            dict[list[i]] = value;
        }

        //------------------------------------------------------
        void enumerate(EnumerateCB enumerateCB)
        {
            if (enumerateCB != null)
            {
                // dict[list[i]] relies on every listed key also being in dict, which the mutators
                // keep true.
                for (int i = 0; i < list.Count; i++)
                    enumerateCB(i, list.Count, list[i], dict[list[i]]);
            }
        }

        //------------------------------------------------------
        void enumerate(EnumerateVarParmsCB enumerateCB, object[] parameters)
        {
            if (enumerateCB != null)
            {
                for (int i = 0; i < list.Count; i++)
                    enumerateCB(i, list.Count, list[i], dict[list[i]], parameters);
            }
        }

        //------------------------------------------------------
        void enumerate<T>(EnumerateParamCB<T> enumerateCB, T param)
        {
            if (enumerateCB != null)
            {
                for (int i = 0; i < list.Count; i++)
                    enumerateCB(i, list.Count, list[i], dict[list[i]], param);
            }
        }
    }////////END CLASS
    //------------------------------------------------------
    public class SELVARAKeyValue<TKey, TValue>
    {
        TKey _key = default(TKey);
        TValue _value = default(TValue);

        //------------------------------------------------------
        public SELVARAKeyValue(TKey key, TValue value)
        {
            _key = key;
            _value = value;
        }

        //------------------------------------------------------
        public TKey Key
        {
            get { return _key; }
            set { _key = value; }
        }

        //------------------------------------------------------
        public TValue Value
        {
            get { return _value; }
            set { _value = value; }
        }

        //------------------------------------------------------
        public override string ToString()
        {
            // Calls ToString on both parts, so a null key or a null value of a reference type
            // throws here.
            return "key:" + _key.ToString() + " ==> value:" + _value.ToString();
        }
    } //end class

    //------------------------------------------------------
    public class PinpadFirmwareVersion
    {
        /// <summary>
        /// Plain holder of string fields, each starting as an empty string, with no methods of its
        /// own; the four constants below are command names given as literal strings.
        /// </summary>
        public string AK_PP = "";
        public string AM_VF = "";
        public string CP_ING = "";
        public string DK_PP = "";
        public string DM_PP = "";
        public string EK_PP = "";
        public string EM_PP = "";
        public string FA_VF = "";
        public string GM_VF = "";
        public string H1_FIP = "";
        public string H2_FIP = "";
        public string H3_FIP = "";
        public string HD_FIP = "";
        public string ID_PP = "";
        public string IK_PP = "";
        public string LD_ING = "";
        public string MG_ING = "";
        public string MK_PP = "";
        public string OB_POS = "";
        public string ON_POS = "";
        public string OP_VF = "";
        public string OS_VF = "";
        public string PA_FIP = "";
        public string PB_POS = "";
        public string PN_POS = "";
        public string PS_FIP = "";
        public string RL_FIP = "";
        public string SB_POS = "";
        public string SD_PP = "";
        public string SE_VF = "";
        public string SM_POS = "";
        public string SN_TD = "";
        public string SP_PP = "";
        public string SR_VF = "";
        public string SS_FIP = "";
        public string TD_FIP = "";
        public string UK_PP = "";
        public string VA_VF = "";
        public string VG_ING = "";
        public string VK_PP = "";
        public string XP_VF = "";
        public string ZK_PP = "";

        public const string S95_CMD = "S95";
        public const string S96_CMD = "S96";
        public const string XVER_CMD = "XVER";
        public const string REQ_100 = "REQ100";
    }
}
