/*
 * Extends Hashtable with string accessors and several text serialisations of its entries. The
 * forms are a separator-delimited key/value string used by SaveToDisk and GetFromDisk, a
 * length-prefixed binary string, and flat element-per-key XML written by StringKeysValuesXml and
 * read back by ParseSimpleXml or the nesting-aware StringKeysValuesXmlv2 setter. Values are read
 * as text through BaseRout.DefaultValue and converted to numbers, comma-joined arrays and dates by
 * the Get and Set helpers. Deletions can be queued with Track_Deletes(string) and applied together
 * with Track_Deletes(bool). Clear and the binary form lock a private object, while the delete pass
 * and disk saves lock SyncRoot.
 */
using System;
using System.Collections;
using SELVARA.Console;
using System.Data;
using System.Text;
using System.Collections.Generic;

namespace SELVARA.Collection
{
    /// <summary>
    /// This modified hash table has better XML acceptance and extraction; the xml contents can be read directly into the hashtable or
    /// extracted out of the hashtable.
    /// This is a dynamic hashtable, the contents can be increased.
    /// </summary>
    [Serializable]
    public class HashtablezSELVARABaseCase : Hashtable
    {
        /// <summary>
        /// Pending deletions, each key followed by 'ÿ'. Track_Deletes() empties it and
        /// Track_Deletes(bool) reads it.
        /// </summary>
        private string toBeDeletd = "";

        public void Track_Deletes()
        {
            toBeDeletd = "";
        }

        public HashtablezSELVARABaseCase()
        {

        }

        public void Track_Deletes(string iKey)
        {
            toBeDeletd = toBeDeletd + iKey + "ÿ";
        }

        public class XmlSortComparer : IComparer
        {
            /// <summary>
            /// Orders shorter strings first and breaks ties with string.CompareTo, so "b" sorts
            /// before "aa". Both arguments must be strings.
            /// </summary>
            int IComparer.Compare(Object x, Object y)
            {
                string sx = x as string;
                string sy = y as string;

                if (sx.Length < sy.Length) return -1;
                else if (sx.Length > sy.Length) return 1;
                else return sx.CompareTo(sy);
            }
        }

        public void Track_Deletes(bool finishDelte)
        {
            // The trailing separator is cut off before splitting so no empty key appears; "aÿbÿ"
            // becomes "a" and "b". Keys not in the table are skipped. The list is not emptied
            // here, so calling this again removes the same keys again. finishDelte only selects
            // the overload.
            if (toBeDeletd.Length > 0)
            {
                lock (SyncRoot)
                {
                    string[] sSs = toBeDeletd.Substring(0, toBeDeletd.Length - 1).Split(new char[] { 'ÿ' });
                    foreach (string Sj in sSs)
                    {
                        if (Contains(Sj))
                            Remove(Sj);
                    }
                }
            }
        }

        private readonly Object lockObject = new object();

        public override void Clear()
        {
            lock (lockObject)
            {
                // Also empties orderAdd when it exists. The StringKeysValuesBin setter calls this
                // before taking lockObject itself.
                base.Clear();

                if (orderAdd != null)
                    orderAdd.Clear();
            }
        }

        public ArrayList orderAdd;

        public string AddOrder
        {
            set
            {
                // Each assignment appends the value to orderAdd, creating the list on first use.
                if (orderAdd == null)
                    orderAdd = new ArrayList();
                orderAdd.Add(value);
            }
        }

        /// <summary>
        /// StringKeysValues looks like thisÅkeyÅvalueÅkeyÅvalueÅkeyÅvalueÅkeyÅvalueÅ
        /// First character is Å
        ///
        /// Ôüç
        /// FixSeparaterChars
        /// In case it is the 1st char is not a formal Å 
        /// on a countries separater char such as Ôüç it still may Ok and UTF-8 it is, if ultimate utf-8 is not used
        /// for separation but utf-8 is used for disply.
        /// Let us identify that the separater char is from rst char of the string
        /// thus allowing every country it its char to separate the string
        /// </summary>
        /// <param name="stringKeysValues"></param>
        /// <param name="allKeys"></param>
        /// <returns></returns>
        public string FixSeparaterChars(string stringKeysValues, string[] allKeys)
        {
            string SeperatedString = stringKeysValues;

            if (stringKeysValues.Length > 0)
            {
                // The first char is taken as the separator the text was written with. Every key
                // wrapped on both sides by that char is rewritten to use sepChar, so with first
                // char '#' and key "id", "#id#" becomes "ÿidÿ". Separators that surround only
                // values are not changed.
                Char Currency = stringKeysValues[0];
                foreach (string skey in allKeys)
                {
                    SeperatedString = SeperatedString.Replace(String.Format("{0}{1}{2}", Currency, skey, Currency), String.Format("{0}{1}{2}", sepChar, skey, sepChar));
                }
            }
            return SeperatedString;
        }

        /// <summary>
        /// Separator for StringKeysValues in both directions. The setter replaces it when the
        /// incoming text starts with a qualifying char.
        /// </summary>
        public string sepChar = "ÿ";
        /// <summary>
        /// StringKeysValues looks like thisÅkeyÅvalueÅkeyÅvalueÅkeyÅvalueÅkeyÅvalueÅ
        /// </summary>
        public virtual string StringKeysValues
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(sepChar);
                // Every key must be a string, because foreach casts each one.
                foreach (string Key in this.Keys)
                {
                    sb.Append(Key);
                    sb.Append(sepChar);
                    sb.Append(BaseRout.DefaultValue(this[Key]).Replace(sepChar, " ")); /* THIS VALUE CAN NEVER contain

                     * THE USE DEFINED SEP CHAR AS IT IS USED TO READEBACK THE VALUES
                     * SO IT IS REMOVED
                     * THIS IS CONTROLLED USED DEFINABLE
                     * 
                     */

                    sb.Append(sepChar);
                }
                // Dropping the last char removes the final separator. Entries a=1 and b=2 give
                // "ÿaÿ1ÿbÿ2", and an empty table gives "", since only the leading separator was
                // appended.
                string sOut = sb.ToString();
                return sOut.Substring(0, sOut.Length - 1);
            }
            set
            {
                int startp = 0; // char separation parameter is currently in use, may be some other value as din delete process
                if (value.Length < 1)
                    return;
                string nSep = value.Substring(0, 1);
                // A first char whose code is above 224 becomes the new sepChar and is skipped by
                // starting the split at index 1. Otherwise the current sepChar is used and the
                // split starts at 0.
                if (nSep[0] > 224)
                {
                    startp = 1;
                    sepChar = nSep;
                }

                string[] vals = value.Split(new char[] { sepChar[0] });
                // Pairs are read two at a time, using both the loop's j++ and the body's j++.
                // "ÿaÿ1ÿbÿ2" splits into "", a, 1, b, 2 and sets a=1 and b=2. A trailing key with
                // no value is dropped. Existing entries are kept, because nothing is cleared
                // first.
                for (int j = startp; j < vals.Length - 1; j++)
                {
                    this[vals[j]] = vals[j + 1];
                    j++;
                }
            }
        }

        public bool StartsWith(string fieldName, string fieldValue)
        {
            // Case-insensitive prefix test on the stored value. A missing key reads as whatever
            // DefaultValue returns for null.
            return (this.GetString(fieldName).ToLower().StartsWith(fieldValue.ToLower()));
        }

        public void CopyTo(bool ClearFirst, string prefix, Hashtable toHash)
        {
            if (ClearFirst)
                toHash.Clear();
            // The prefix is joined with an underscore, so prefix "cust" turns key "id" into
            // "cust_id". An empty prefix keeps keys as they are.
            if (prefix != "")
                prefix += "_";
            foreach (string Key in this.Keys)
                toHash[prefix + Key] = this[Key];
        }

        public bool StringKeysValuesBinValidate(string value)
        {
            StringBuilder stringTypeHashTable = new StringBuilder();

            stringTypeHashTable.Append(value);

            string Values = "";
            // Walks the same layout the StringKeysValuesBin setter reads and stores nothing. A
            // length pointing past the text makes ToString or the indexer throw, which is reported
            // as false. Parsing stops once fewer than six chars remain.
            for (int i = 0; i < stringTypeHashTable.Length - 5; i++)
            {
                int len = 0;
                int len2 = 0;
                try
                {
                    len = ((stringTypeHashTable[i]) << 8) + stringTypeHashTable[i + 1];
                    string key = stringTypeHashTable.ToString(i + 2, len);
                    i += len;
                    len2 =
                        stringTypeHashTable[i + 2] +
                         (stringTypeHashTable[i + 3] << 8) +
                         (stringTypeHashTable[i + 4] << 16) +
                         (stringTypeHashTable[i + 5] << 24);
                    Values = "";
                    if (len2 > 0)
                        Values = stringTypeHashTable.ToString(i + 6, len2);
                    i += 6 + len2 - 1;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public string GetStringKeysValuesBin()
        {
            int retry = 0;
            string rval;
            // Retries up to five times, calling ProcessMessageAndSleep(100) between tries, when
            // the read throws InvalidOperationException. Enumerating Keys throws that exception
            // when the table changes mid-loop. After the fifth failure it throws.
            while (retry < 5)
            {
                try
                {
                    rval = StringKeysValuesBin;
                    return rval;
                }
                catch (System.InvalidOperationException)
                {
                    BaseRout.ProcessMessageAndSleep(100);
                }
                retry++;
            }
            throw new Exception("GetStringKeysValuesBin: Operation attempted (5) times.");
        }

        public string StringKeysValuesBin
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                string Values = "";
                lock (lockObject)
                {
                    foreach (string key in Keys)
                    {

                        // Each non-null entry is written as a two-char big-endian key length, the
                        // key, a four-char little-endian value length, then the value text. Key
                        // "id" with value 42 gives chars 0, 2, 'i', 'd', 2, 0, 0, 0, '4', '2'.
                        if (this[key] != null)
                        {
                            sb.Append((char)(key.Length >> 8));
                            sb.Append((char)(key.Length & 0xFF));
                            sb.Append(key);
                            Values = this[key].ToString();
                            int Count = Values.Length;
                            sb.Append((char)(Count & 0xFF));
                            Count >>= 8; sb.Append((char)(Count & 0xFF));
                            Count >>= 8; sb.Append((char)(Count & 0xFF));
                            Count >>= 8; sb.Append((char)(Count & 0xFF));
                            if (Values.Length > 0)
                                sb.Append(Values);
                        }
                    }
                }
                return sb.ToString();
            }

            set
            {
                this.Clear();
                StringBuilder stringTypeHashTable = new StringBuilder();
                stringTypeHashTable.Append(value);
                string Values = "";
                lock (lockObject)
                {

                    // Requires six chars left, the smallest record, which has an empty key and an
                    // empty value. In the "id"/42 record, i starts at 0, len is 2, and i moves to
                    // 2. len2 is read at 4 to 7 and the value at 8. i += 7 makes 9, and the loop's
                    // i++ lands on the next record at 10.
                    for (int i = 0; i < stringTypeHashTable.Length - 5; i++)
                    {
                        int len = 0;
                        int len2 = 0;
                        string key = "";
                        try
                        {
                            len = ((stringTypeHashTable[i]) << 8) + stringTypeHashTable[i + 1];
                            key = stringTypeHashTable.ToString(i + 2, len);
                            i += len;
                            len2 =
                                stringTypeHashTable[i + 2]
                                 + (stringTypeHashTable[i + 3] << 8)
                                 + (stringTypeHashTable[i + 4] << 16)
                                 + (stringTypeHashTable[i + 5] << 24);
                            Values = "";
                            if (len2 > 0)
                                Values = stringTypeHashTable.ToString(i + 6, len2);
                            i += 6 + len2 - 1;
                            // Values come back as strings whatever type was stored, because the
                            // getter wrote ToString().
                            this[key] = Values;
                        }
                        catch (Exception Ex)
                        {
                            // A failed record is logged with the whole text and the current
                            // position, and the loop goes on instead of stopping.
                            BaseRout.LogException(Ex, "String Key Bin Values Problem : '" + stringTypeHashTable.ToString() + "' textlen=" + stringTypeHashTable.Length + " i=" + i);
                        }
                    }
                }
            }
        }

        public string RevStringKeysValuesXml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (string Key in Keys)
                {
                    if (this[Key] != null)
                    {
                        // Values become element names and upper-cased keys become content, so key
                        // "id" with value "x" gives "<x>ID</x>".
                        sb.Append("<" + BaseRout.DefaultValue(this[Key]) + ">");
                        sb.Append(Key.ToUpper());
                        sb.Append("</" + BaseRout.DefaultValue(this[Key]) + ">");
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The instance flag copies the static default at construction, so changing
        /// AllUseSortedStringKeysValuesXml affects only tables created afterwards.
        /// </summary>
        protected bool bUseSortedStringKeysValuesXml = sbUseSortedStringKeysValuesXml;
        protected static bool sbUseSortedStringKeysValuesXml = false;
        public static bool AllUseSortedStringKeysValuesXml { get { return HashtablezSELVARABaseCase.sbUseSortedStringKeysValuesXml; } set { HashtablezSELVARABaseCase.sbUseSortedStringKeysValuesXml = value; } }
        public bool UseSortedStringKeysValuesXml { get { return bUseSortedStringKeysValuesXml; } set { bUseSortedStringKeysValuesXml = value; } }

        public string StringKeysValuesXml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Sorted output orders keys with SortedDictionary's default comparer. Unsorted
                // output follows Hashtable enumeration order. Null values are skipped, and keys
                // and values are written without escaping.
                if (UseSortedStringKeysValuesXml)
                {
                    SortedDictionary<string, string> MySortedList = new SortedDictionary<string, string>();
                    foreach (string Key in Keys)
                    {
                        if (this[Key] != null)
                        {
                            string Value = BaseRout.DefaultValue(this[Key]);
                            MySortedList.Add(Key, Value);
                        }
                    }
                    foreach (KeyValuePair<string, string> kvp in MySortedList)
                    {
                        string Key = kvp.Key;
                        string Value = kvp.Value;
                        sb.Append("<" + Key + ">" + Value + "</" + Key + ">");
                    }     
                }
                else
                {
                    foreach (string Key in Keys)
                    {
                        if (this[Key] != null)
                        {
                            sb.Append("<" + Key + ">");
                            sb.Append(BaseRout.DefaultValue(this[Key]));
                            sb.Append("</" + Key + ">");
                        }
                    }
                }
                return sb.ToString();
            }

            set
            {
                ParseSimpleXml(value);
            }
        }
        public string GetStringKeysValuesXml(bool lineFeedAfterEach)
        {
            StringBuilder sb = new StringBuilder();
            // Always sorted, whatever UseSortedStringKeysValuesXml says, with an optional CRLF
            // after each element.
            SortedDictionary<string, string> MySortedList = new SortedDictionary<string, string>();
            foreach (string Key in Keys)
            {
                if (this[Key] != null)
                {
                    string Value = BaseRout.DefaultValue(this[Key]);
                    MySortedList.Add(Key, Value);
                }
            }
            foreach (KeyValuePair<string, string> kvp in MySortedList)
            {
                string Key = kvp.Key;
                string Value = kvp.Value;
                sb.Append("<" + Key + ">" + Value + "</" + Key + ">");
                if (lineFeedAfterEach)
                    sb.Append("\r\n");
            }
            return sb.ToString();
        }

        public string ParseSimpleXml(string xmlString)
        {
            string keyWithNoEndTag = "";
            bool first = false;
            Clear();
            // "<a>1</a><b>2</b>" becomes ">þa>1>ÿa>>þb>2>ÿb>" and splits into "", þa, 1, ÿa, "",
            // þb, 2, ÿb, "". Each 'þ' item names a key and the next item is its value.
            string[] Elements = xmlString
                .Replace("</", ">ÿ")
                .Replace("<", ">þ")
                .Split(new char[] { '>' });
            for (int i = 0; i < Elements.Length - 1; i++)
            {
                if (Elements[i].StartsWith("þ"))
                {
                    string Element = Elements[i].Substring(1);
                    if (first == false)
                    {
                        if (Element.Length > 0)
                        {
                            first = true;
                            keyWithNoEndTag = Element;
                        }
                    }
                    // In "<r><a>1</a></r>", r gets the empty item after it and a gets 1. The
                    // returned name is the first non-empty element, r.
                    this[Element] = Elements[i + 1];
                    i++;
                }
            }
            return keyWithNoEndTag;
        }


        public string StringKeysValuesXmlv2
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (string Key in Keys)
                {
                    if (this[Key] != null)
                    {
                        sb.Append("<" + Key + ">");
                        sb.Append(BaseRout.DefaultValue(this[Key]));
                        sb.Append("</" + Key + ">");
                    }
                }
                return sb.ToString();
            }

            set
            {
                // Clears the table first, then scans with pStart as the search start, Ptr as the
                // next '<', and secCounter as the depth of open elements the fast path could not
                // close.
                Clear();

                int Ptr1 = 0;
                int pStart = 0;
                int secCounter = 0;
                string test2 = value;
                while (true)
                {
                    string test = test2.Substring(pStart );

                    int Ptr = test2.IndexOf('<', pStart);
                    if (Ptr < 0)
                    {
                        return;
                    }
                    string sValTag = test2.Substring(Ptr);
                    if (sValTag.Length > 1)
                    {
                        if (sValTag[1] == '!')
                        { /* can't get the bleedin thing to handle escaped text '<--', just bin
                         * to start after it the escaped text is not comming int the front
                         */
                            pStart = test2.IndexOf("-->", Ptr);
                            if (pStart < 0)
                                return;
                            // Ptr1 marks where a value extracted on the long path starts, so it is
                            // moved past the comment too.
                            pStart += 3;
                            Ptr1 = pStart; // for later use
                            continue;
                        }
                    }
                    int pEnd = test2.IndexOf("/>", pStart);
                    if (pEnd > 0)
                    { // is a '/' there
                        // A "/>" before the next '<' closes the element the previous pass counted,
                        // so the depth is undone and the scan moves past it. "<x/>" first raises
                        // secCounter on the long path, then this branch lowers it.
                        if (pEnd < Ptr)
                        {
                            secCounter--;
                            pStart = pEnd + 1;
                            continue;
                        }
                    }

                    /* at this point we have a valid tag pStr, so we need to find the end tag
     * 
     */
                    /* this all works lovely so long as we are not in two elements of teh same name
                     * the answer is to count tags, we could make this code simpler by assuming
                     * all tags will be unique names in whole structure
                     * since we have implemented piSection, we will first look for this and all well
                     * and good, if this test fails go to the long winded version
                     */
                    if (secCounter == 0)
                    {
                        string tempOne;
                        int tPtr = sValTag.IndexOf(">", 0);
                        if (tPtr > 0) // this element tag valid?, pe-end not allowed
                        {
                            // Fast path: the name is the text up to the first '>' and the value is
                            // the text up to the matching "</name>". "<a>1</a>" sets a=1 and moves
                            // pStart to 8. A nested element such as "<r><a>1</a></r>" stores the
                            // inner markup whole as r's value.
                            tempOne = sValTag.Substring(1, tPtr - 1).Replace(">", "");
                            int qPtr = sValTag.IndexOf("</" + tempOne + ">");
                            if (qPtr > 0)/* element tag contains something, an 'no assignments' will not get here'*/
                            {
                                string tempTwo = sValTag.Substring(tPtr + 1, qPtr - tPtr - 1);
                                this[tempOne] = tempTwo;
                                pStart = Ptr + 1 + qPtr + tempOne.Length + 2;
                                continue;
                            }
                        }
                    }
                    /* now go to the computationally long winded code
                     * 
                     */
                    while
                        (Ptr >= 0 && Ptr + 1 < test2.Length &&
                        (test2[Ptr + 1] == ' ' || test2[Ptr + 1] < 65) &&
                        test2[Ptr + 1] != '/' &&
                        test2[Ptr + 1] != '!')
                        Ptr = test2.IndexOf('<', Ptr + 1);
                    // A '<' followed by a space or a char below 65, other than '/' or '!', is
                    // treated as text and skipped. If no '<' remains, parsing ends.
                    if (Ptr < 0 || Ptr + 1 >= test2.Length)
                        return;
                    int pCount = Ptr;
                    if (test2[pCount + 1] == '/')
                    {
                        secCounter--;
                        // A close that leaves the depth above zero belongs to an inner element, so
                        // scanning just continues.
                        if (secCounter > 0)
                        {
                            pStart = pCount + 2;
                            continue; // go back to the user defined test to get out of the nested loop
                        }
                        // The outermost close takes the text from after Ptr1 up to the close. The
                        // key is the text before the first '>' and the value is everything after
                        // it. "<a x='1'>v</a>" misses the fast path and stores key "a x='1'" with
                        // value "v".
                        string piTemp = test2.Substring((Ptr1 + 1), pCount - Ptr1 - 1);
                        Ptr = piTemp.IndexOf('>', 0);
                        if (Ptr > 0)
                        {
                            string keyName = piTemp.Substring(0, Ptr);
                            int cc = keyName.IndexOf('<');
                            // A leading stretch before the tag, such as whitespace between
                            // elements, is cut off at the '<'.
                            if (cc > 0)
                                keyName = keyName.Substring(cc + 1);
                            this[keyName] = piTemp.Substring(Ptr + 1);

                            Ptr = test2.IndexOf('>', pCount);
                            Ptr1 = Ptr + 1;
                            pStart = Ptr + 1; // can't resuse Ptr otherwise when we go back to the top
                            // End tag was reached, once we resume normal process we start from here
                            // the </xx> was text, not a nested tag
                            continue;
                        }
                        else
                        {
                            return;
                        }

                    }
                    else
                    {
                        // An opening tag raises the depth, clamped at zero from below first. The
                        // closing-tag search resumes two chars after its '<'.
                        if (secCounter < 0)
                            secCounter = 0;
                        pStart = pCount + 2; // initialize the end tag search
                        secCounter++;
                    }
                }
            }
        }

        public virtual string[] AllKeys
        {
            get
            {
                // The array is sized from Keys.Count before enumerating, and the x check keeps
                // writes within it. Every key must be a string.
                string[] Key = new string[this.Keys.Count];
                int x = 0;
                foreach (string key in this.Keys)
                    if (x < Key.Length)
                        Key[x++] = key;
                return Key;
            }
        }

        public string[] AllKeys_Sorted
        {
            get
            {
                // Keys are ordered with SortedList's default string comparer.
                SortedList<string, string> sl = new SortedList<string, string>();

                foreach (string key in this.Keys)
                    sl[key] = key;

                string[] Key = new string[sl.Count];

                sl.Keys.CopyTo(Key, 0);

                return Key;
            }
        }

        public string Clean_For_Sql(object key)
        {
            return BaseRout.Clean_For_Sql(BaseRout.DefaultValue(this[key]));
        }

        public virtual string GetString(object key)
        {
            return BaseRout.DefaultValue(this[key]);
        }

        public string[] GetLines(object key)
        {
            // "\r\n" is listed first so a CRLF counts as one break, not two. An empty value yields
            // one empty line.
            return BaseRout.DefaultValue(this[key]).Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
        }

        public double[] GetDoubleArray(object key)
        {
            // An empty value gives an empty array. Each comma-separated item is parsed with -1
            // passed as its default.
            if (GetString(key) == "")
                return new double[] { };
            string[] svals = GetString(key).Split(new char[] { ',' });
            double[] arr = new double[svals.Length];
            for (int i = 0; i < svals.Length; i++)
                arr[i] = (double)BaseRout.atod(svals[i], -1);
            return arr;
        }

        public int[] GetIntArray(object key)
        {
            if (GetString(key) == "")
                return new int[] { };
            string[] svals = GetString(key).Split(new char[] { ',' });
            int[] arr = new int[svals.Length];
            for (int i = 0; i < svals.Length; i++)
                arr[i] = BaseRout.atoi(svals[i], -1);
            return arr;
        }

        public void SetIntArray(object key, int[] intValues)
        {
            string atrrvalues = "";
            for (int i = 0; i < intValues.Length; i++)
                atrrvalues += intValues[i] + ",";
            // [3,4] stores "3,4", and an empty array stores "", which GetIntArray reads back as an
            // empty array.
            this[key] = atrrvalues.TrimEnd(new char[] { ',' });
        }

        public void SetArray(object key, string[] intValues)
        {
            string atrrvalues = "";
            for (int i = 0; i < intValues.Length; i++)
                atrrvalues += BaseRout.DefaultValue(intValues[i]) + ",";
            // TrimEnd removes every trailing comma, so trailing empty items are lost: ["a",""]
            // stores "a".
            this[key] = atrrvalues.TrimEnd(new char[] { ',' });
        }

        public void SetArray(object key, Array intValues)
        {
            string atrrvalues = "";
            for (int i = 0; i < intValues.Length; i++)
                atrrvalues += BaseRout.DefaultValue(intValues.GetValue(i)) + ",";
            this[key] = atrrvalues.TrimEnd(new char[] { ',' });
        }

        public void SetArray(object key, float[] intValues)
        {
            string atrrvalues = "";
            for (int i = 0; i < intValues.Length; i++)
                atrrvalues += intValues[i] + ",";
            this[key] = atrrvalues.TrimEnd(new char[] { ',' });
        }

        public void SetArray(object key, double[] intValues)
        {
            string atrrvalues = "";
            for (int i = 0; i < intValues.Length; i++)
                atrrvalues += intValues[i] + ",";
            this[key] = atrrvalues.TrimEnd(new char[] { ',' });
        }

        public void SetObject(object key, object DataValue)
        {
            this[key] = DataValue;
        }

        public object GetObject(object key)
        {
            if (Contains(key))
                return this[key];
            return null;
        }

        public int GetInt(object key)
        {
            return GetInt(key, -1);
        }

        public int GetInt(object key, int defVal)
        {
            return BaseRout.atoi(GetString(key), defVal);
        }

        public int GetDecimal_To_Int(object key, int decimal_places, int defValue)
        {
            // Scales and rounds through the "#0" format, so 1.5 with two places gives 150.
            // GetDouble's own -1 default is scaled too, so a missing key gives -100 for two
            // places.
            return BaseRout.atoi((GetDouble(key) * Math.Pow(10, decimal_places)).ToString("#0"), defValue);

        }

        public int GetDecimal_To_Int(object key, int decimal_places)
        {
            return BaseRout.atoi((GetDouble(key) * Math.Pow(10, decimal_places)).ToString("#0"), -1);

        }

        public int GetAmount_To_Int(object key, int defValue)
        {
            return BaseRout.atoi((GetDouble(key) * 100).ToString("#0"), defValue);
        }

        public int GetAmount_To_Int(object key)
        {
            return BaseRout.atoi((GetDouble(key) * 100).ToString("#0"), -1);
        }

        public double GetAmountInt(object key)
        {
            // Reads a value stored in hundredths, so "1234" gives 12.34.
            return (BaseRout.atoi(GetString(key), -1) / 100.00);
        }

        public void SetAmountInt(object key, double Amount)
        {
            // Stores a double, not a string. Math.Round rounds halves to even, so 0.125 gives 12.
            this[key] = Math.Round(Amount * 100);
        }

        public double GetDouble(object key)
        {
            return (double)BaseRout.atod(GetString(key), -1);
        }

        public double GetDouble(object key, double defValue)
        {
            return (double)BaseRout.atod(GetString(key), (decimal)defValue);
        }

        public long GetLong(object key)
        {
            return BaseRout.atol(GetString(key), -1);
        }

        public long GetLong(object key, long defValue)
        {
            return BaseRout.atol(GetString(key), defValue);
        }

        public bool SaveToDiskXML(string path)
        {
            return SaveToDiskXML(path, false);
        }

        public bool SaveToDiskXML(string path, bool newLineAfterEach)
        {
            // Returns false on success and true when writing throws. The output is always sorted.
            lock (SyncRoot)
            {
                try
                {
                    System.IO.File.WriteAllText(path, GetStringKeysValuesXml(newLineAfterEach));
                    return false;
                }
                catch
                {
                }
            }
            return true;
        }

        public bool GetFromDiskXML(string path)
        {
            // Returns false on success. It returns true when the file is missing, leaving the
            // table untouched, or when reading throws. ParseSimpleXml clears the table before
            // loading.
            if (System.IO.File.Exists(path))
            {
                try
                {
                    string lines = System.IO.File.ReadAllText(path);
                    StringKeysValuesXml = lines;
                    return false;
                }
                catch { }
            }
            return true;
        }

        public virtual bool SaveToDisk(string path)// virtual required for overriden routines
        {
            // Returns false on success and true when writing throws. The path goes through
            // CleanPath.cleanString first.
            lock (SyncRoot)
            {
                try
                {
                    System.IO.File.WriteAllText(CleanPath.cleanString(path), StringKeysValues);
                    return false;
                }
                catch
                {
                }
            }
            return true;
        }

        public virtual bool GetFromDisk(string path)// virtual required for overriden routines
        {
            // Uses the same return convention as SaveToDisk. The StringKeysValues setter does not
            // clear the table, so loaded entries are merged over existing ones.
            path = CleanPath.cleanString(path);
            if (System.IO.File.Exists(path))
            {
                try
                {
                    string lines = System.IO.File.ReadAllText(path); // no carridge returns allowed
                    StringKeysValues = lines;
                    return false;
                }
                catch { }
            }
            return true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            string[] AllKeys = this.AllKeys;
            for (int i = 0; i < AllKeys.Length; i++)
            {
                if (AllKeys[i] == null)
                    continue;
                // Writes one "key = 'value'" line per entry and skips null values.
                if (this[AllKeys[i]] != null)
                    sb.AppendLine(AllKeys[i] + " = '" +
                        this[AllKeys[i]].ToString() + "'");
            }
            return sb.ToString();
        }

        public string ToString(bool doCrlF)
        {
            StringBuilder sb = new StringBuilder();
            string[] AllKeys = this.AllKeys;
            for (int i = 0; i < AllKeys.Length; i++)
            {
                if (AllKeys[i] == null)
                    continue;
                if (this[AllKeys[i]] != null)
                {
                    // Writes "key(value) " per non-null entry, with a line break after each when
                    // doCrlF is set.
                    sb.Append(AllKeys[i] + "(" +
                        this[AllKeys[i]].ToString() + ") ");
                    if (doCrlF)
                        sb.AppendLine("");
                }
            }
            return sb.ToString();
        }

        public string ToString(bool doCrlF, bool doSort)
        {
            StringBuilder sb = new StringBuilder();
            // Always uses the sorted keys; doSort only selects this overload.
            string[] AllKeys = this.AllKeys_Sorted;
            for (int i = 0; i < AllKeys.Length; i++)
            {
                if (AllKeys[i] == null)
                    continue;
                if (this[AllKeys[i]] != null)
                {
                    sb.Append(AllKeys[i] + "(" +
                        this[AllKeys[i]].ToString() + ") ");
                    if (doCrlF)
                        sb.AppendLine("");
                }
            }
            return sb.ToString();
        }

        public DateTime GetDate(object key)
        {
            // An empty value gives DateTime.MinValue. Other text goes to DateTime.Parse with the
            // current culture, which throws FormatException on text it cannot read.
            if (GetString(key) == "")
                return DateTime.MinValue;
            return DateTime.Parse(GetString(key));
        }

        public void SetDate(object key, DateTime sDate)
        {
            // Writes a sortable 24-hour format that GetDate's DateTime.Parse reads back.
            this[key] = sDate.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public void SetDate(object key, string sDate)
        {
            this[key] = sDate;
        }

        public void Xml_Convert_XmlNode(System.Xml.XmlNode aNode)
        {
            // Each attribute becomes an entry. Existing keys are overwritten and other entries are
            // kept. Attributes is null for nodes that are not elements.
            foreach (System.Xml.XmlAttribute b in aNode.Attributes)
                this[b.Name] = BaseRout.DefaultValue(b.Value);
        }

    }
}
