/*
 * Loads a decoder XML file into memory once, as lines, and answers case-insensitive substring
 * searches over them. A single shared instance is built on first use of Instance. That build also
 * pre-caches a fixed set of BankNode lookups when BaseRout.FileExists reports the named
 * executable. Lookups without a buffer list are cached per pattern, misses included. Lookups with
 * a list also collect the text that comes before the match in fixed-size chunks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.XPath;
using SELVARA.Console;

namespace SELVARA.Console
{
    public class Iso_Decoder_Xml
    {
        private class Nested
        {
            /// <summary>
            /// The static constructor keeps this field from being set up until Nested is first
            /// touched, so the file is read on the first Instance access.
            /// </summary>
            static internal readonly Iso_Decoder_Xml instance = new Iso_Decoder_Xml();
            static Nested() { }
            ~Nested()
            {
                if(instance is IDisposable)
                {
                    ((IDisposable)instance).Dispose();
                }
            }
        }

        

        #region Members
        string[] decoder_xml = null;
        Dictionary<string, string> MatchedPatterns = new Dictionary<string, string>();
        #endregion

        public static Iso_Decoder_Xml Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        private Iso_Decoder_Xml()
        {
            // The whole file is read before any search. A missing file makes the constructor, and
            // so the first Instance access, throw.
            using (var sr = new StreamReader(iso_Decoder.DECODER_XML))
            {
                string line = null;
                List<string> list = new List<string>();
                while ((line = sr.ReadLine()) != null)
                {
                    list.Add(line);
                }

                decoder_xml = list.ToArray();
            }

            if (BaseRout.FileExists("fipayepsx.exe"))
            {
                IList<byte[]> ds = null;
                string[] searchPatterns = new string[] { "<BankNode id=\"FIPAY\"", "<BankNode id=\"FIPAYP\"", "<BankNode id=\"SELVARA107\"", "<BankNode id=\"SELVARA140\"", "<BankNode id=\"SELVARA300\"" };
                foreach (string searchPattern in searchPatterns)
                    GetMatchingLineFromDecoderXml(searchPattern, ref ds);
            }
        }

        /// <summary>
        /// Gives back the first line containing searchPattern, ignoring case, or null. Passing null
        /// data means cache mode. Passing a list means chunk mode: earlier lines are appended to
        /// it, and its results are not cached.
        /// </summary>
        public string GetMatchingLineFromDecoderXml(string searchPattern, ref IList<byte[]> data)
        {
            if (String.IsNullOrEmpty(searchPattern))
                return null;

            string sparse = "";
            int bufferSize = 10000;
            if (data == null)
            {
                // A cached miss is stored as null, so a repeated miss returns null here without
                // scanning again.
                if (MatchedPatterns.ContainsKey(searchPattern))
                {
                    return MatchedPatterns[searchPattern];
                }
                bufferSize = 0;
            }

            try
            {
                for (int i = 0; i < decoder_xml.Length; i++)
                {
                    string line = decoder_xml[i];

                    if (line.IndexOf(searchPattern, StringComparison.InvariantCultureIgnoreCase) > -1)
                    {

                        // On a match in chunk mode, the text gathered since the last full chunk is
                        // flushed to the list. The matching line itself is not added.
                        if (bufferSize > 0 && !String.IsNullOrEmpty(sparse) && data != null)
                        {
                            data.Add(BaseRout.GetBytes(sparse));
                        }
                        if (bufferSize == 0)
                        {
                            MatchedPatterns[searchPattern] = line;
                        }

                        return line;
                    }
                    else if (bufferSize == 0)
                        continue;

                    // Lines are joined with CRLF. Each time the text reaches 10000 characters,
                    // exactly 10000 go to the list and the rest carries over. For example, 10050
                    // characters leave 50, so chunk edges can split a line.
                    sparse += line + "\r\n";
                    if (sparse.Length >= bufferSize && data != null)
                    {
                        data.Add(BaseRout.GetBytes(sparse.Substring(0, (int)bufferSize)));
                        if (sparse.Length > bufferSize)
                            sparse = sparse.Substring(bufferSize);
                        else
                            sparse = "";
                    }
                }
            }
            catch (Exception e)
            {
                string s = e.ToString();
            }
            // On no match or a caught exception, the caller's list reference is cleared through
            // ref, even though chunks were already added to it.
            data = null;
            if (bufferSize == 0)
                MatchedPatterns[searchPattern] = null;

            return null;
        }
    }
}
