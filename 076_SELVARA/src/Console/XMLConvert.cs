/*
 * Converts between XML strings and objects of type T with XmlSerializer. The readers return
 * default(T) unless the text starts with '<', and they strip line breaks and two- or four-space
 * indents between tags before parsing. They can also ignore namespaces by reading through
 * NamespaceIgnorantXmlTextReader. The writers drop the default namespace declarations and write
 * either indented through StringWriterWithEncoding or with full end tags through
 * XmlWrappingWriter. Their output gets the same collapse and can be cut to start at a given tag.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace SELVARA.Console {

  /// <summary>
  /// Each conversion builds a new XmlSerializer, except that those for a given root element name
  /// are built once and kept; the encoding field affects only serialization.
  /// </summary>
  public class XMLConvert<T> {

    public Encoding encoding = Encoding.UTF8;

    public XMLConvert() {
    }

    public XMLConvert(Encoding newEncoding) {
      encoding = newEncoding;
    }

    private static readonly Dictionary<string, XmlSerializer> rootSerializers = new Dictionary<string, XmlSerializer>();

    /// <summary>
    /// Serializers built with an XmlRootAttribute are not cached by the framework, so building one
    /// per call would generate new serializer code each time. Being a static field of a generic
    /// class, the cache exists once per T. A null name uses the key "" and shares that entry with
    /// the empty name.
    /// </summary>
    private static XmlSerializer GetRootSerializer(string elementName) {
      lock (rootSerializers) {
        XmlSerializer s;
        string key = elementName ?? "";
        if (!rootSerializers.TryGetValue(key, out s)) {
          s = new XmlSerializer(typeof(T), new XmlRootAttribute(elementName));
          rootSerializers[key] = s;
        }
        return s;
      }
    }

    private static string CollapseLineBreaks(string buf) {
      // This removes a CRLF or LF that follows '>' and precedes optional spaces and '<', leaving
      // the spaces in place. Example: ">\r\n    <b>" becomes ">    <b>" and then "><b>". Only runs
      // of exactly two or four spaces are collapsed, so a six-space indent stays.
      buf = Regex.Replace(buf, @"(?<=>)\r?\n(?= *<)", "");
      return buf.Replace(">    <", "><").Replace(">  <", "><");
    }

    /// <summary>
    /// Takes a string and attempts to convert it to an object of type T.
    /// </summary>
    public T XMLStringToObject(string tbf, bool ignoreNamespaces) {
      XmlSerializer serializer = null;
      //match only start-tag, whole element procedure later. and for performance reasons
      if (tbf.StartsWith("<")) {
        #region Do the actual deserialization
        if (serializer == null) {
          try {
            // The XmlSerializer(Type) constructor is cached by the framework, so building one per
            // call is cheap after the first. If it fails, the error is logged and default(T) is
            // returned.
            serializer = new XmlSerializer(typeof(T));
          }
          catch (Exception ex1) {
            BaseRout.LogException(ex1, "Error transforming XMLStringToObject.");
          }
        }
        // Line breaks between tags are removed before parsing; those inside element text stay.
        StringReader sr = new StringReader(CollapseLineBreaks(tbf));
        if (serializer != null) {
          if (ignoreNamespaces) {
            // Errors from Deserialize, such as malformed XML or an unexpected root element, are
            // not caught and reach the caller.
            return (T)serializer.Deserialize(new NamespaceIgnorantXmlTextReader(sr));
          }
          else {
            return (T)serializer.Deserialize(sr);
          }
        }
        #endregion
      }
      return default(T);
    }

    /// <summary>
    /// Special version to be invoked when the input string contains XML Header <?xml version
    /// </summary>
    public T XMLStringToObjectStringRemoveXMLHeader(string tbf, bool ignoreNamespaces) {
      XmlSerializer serializer = null;

      try {
        XmlDocument doc = new XmlDocument();
        // Load the string
        doc.XmlResolver = null;
        // Loading with a null XmlResolver fetches no external DTDs or entities. The root element's
        // OuterXml drops the XML declaration and anything outside the root.
        doc.LoadXml(tbf);
        // Extract the changed string
        tbf = doc.DocumentElement.OuterXml;
      }
      catch (System.Exception ex) {
        // If parsing fails, the original string goes on unchanged. Text not starting with '<' then
        // returns default(T); otherwise Deserialize raises the error.
        BaseRout.LogException(ex, "Error transforming XMLStringToObject.");
      }

      //match only start-tag, whole element procedure later. and for performance reasons
      if (tbf.StartsWith("<")) {
        #region Do the actual deserialization
        if (serializer == null) {
          try {
            serializer = new XmlSerializer(typeof(T));
          }
          catch (Exception ex1) {
            BaseRout.LogException(ex1, "Error transforming XMLStringToObject.");
          }
        }
        StringReader sr = new StringReader(CollapseLineBreaks(tbf));
        if (serializer != null) {
          if (ignoreNamespaces) {
            return (T)serializer.Deserialize(new NamespaceIgnorantXmlTextReader(sr));
          }
          else {
            return (T)serializer.Deserialize(sr);
          }
        }
        #endregion
      }
      return default(T);
    }



    /// <summary>
    /// Same as XMLStringToObject, lets specify XmlRootAttribute element name
    /// </summary>
    public T XMLStringToObjectElmentName(string tbf, string elementname, bool ignoreNamespaces) {
      XmlSerializer serializer = null;
      //match only start-tag, whole element procedure later. and for performance reasons
      if (tbf.StartsWith("<")) {
        #region Do the actual deserialization
        if (serializer == null) {
          try {
            // The input's root element must carry this name, or Deserialize throws.
            serializer = GetRootSerializer(elementname);
          }
          catch (Exception ex1) {
            BaseRout.LogException(ex1, "Error transforming XMLStringToObject.");
          }
        }
        StringReader sr = new StringReader(CollapseLineBreaks(tbf));
        if (serializer != null) {
          if (ignoreNamespaces) {
            return (T)serializer.Deserialize(new NamespaceIgnorantXmlTextReader(sr));
          }
          else {
            return (T)serializer.Deserialize(sr);
          }
        }
        #endregion
      }
      return default(T);
    }

    public string ObjectToXMLString(T nCmd, bool removeHeader, string startTag) {
      return ObjectToXMLString(nCmd, removeHeader, startTag, false, false);
    }

    public string ObjectToXMLString(T nCmd, bool removeHeader, string startTag, bool writeFullEndElement, bool useSingleQuote) {
      XmlSerializer serializer = null;
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      string buf = "";
      if (writeFullEndElement) {
        MemoryStream retqtbf = new MemoryStream();
        if (serializer == null) {
          try {
            serializer = new XmlSerializer(typeof(T));
          }
          catch {
            return buf;
          }
        }
        // The empty prefix/namespace pair stops XmlSerializer from writing xmlns:xsi and xmlns:xsd
        // on the root.
        ns.Add("", "");
        // Only this path writes empty elements as <foo></foo> and can switch to single quotes.
        XmlTextWriter writter = new XmlWrappingWriter(retqtbf, encoding);
        if (useSingleQuote) writter.QuoteChar = '\'';
        serializer.Serialize(writter, nCmd, ns);
        buf = BaseRout.GetString(retqtbf.ToArray());
      }
      else {
        StringBuilder retqtbf = new StringBuilder();
        // XmlSerializer indents text written to a TextWriter and names that writer's Encoding in
        // the declaration, so this labels the output with the chosen encoding instead of UTF-16.
        StringWriterWithEncoding writter = new StringWriterWithEncoding(encoding, retqtbf);
        if (serializer == null) {
          try {
            serializer = new XmlSerializer(typeof(T));
          }
          catch {
            return buf;
          }
        }
        ns.Add("", "");
        serializer.Serialize(writter, nCmd, ns);
        buf = retqtbf.ToString();
      }
      buf = CollapseLineBreaks(buf);
      // This cuts everything before the first startTag. With "<Cmd", "<?xml ...?><Cmd>..." becomes
      // "<Cmd>...". An empty or absent startTag leaves the text whole.
      if (removeHeader && !string.IsNullOrEmpty(startTag) && buf.Contains(startTag))
        buf = buf.Substring(buf.IndexOf(startTag));
      return buf;
    }


    public string ObjectToXMLStringWithElementName(T nCmd, bool removeHeader, string startTag, string newElementName, bool writeFullEndElement) {
      XmlSerializer serializer = null;
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      string buf = "";
      if (writeFullEndElement) {
        MemoryStream retqtbf = new MemoryStream();
        if (serializer == null) {
          try {
            serializer = new XmlSerializer(typeof(T));
          }
          catch {
            return buf;
          }
        }
        ns.Add("", "");
        XmlTextWriter writter = new XmlWrappingWriter(retqtbf, encoding);
        // The cached root-name serializer does the writing, so the output root is newElementName.
        // Errors from GetRootSerializer are not caught here.
        serializer = GetRootSerializer(newElementName);
        serializer.Serialize(writter, nCmd, ns);
        buf = BaseRout.GetString(retqtbf.ToArray());
      }
      else {
        StringBuilder retqtbf = new StringBuilder();
        StringWriterWithEncoding writter = new StringWriterWithEncoding(encoding, retqtbf);
        if (serializer == null) {
          try {
            serializer = new XmlSerializer(typeof(T));
          }
          catch {
            return buf;
          }
        }
        ns.Add("", "");
        serializer = GetRootSerializer(newElementName);
        serializer.Serialize(writter, nCmd, ns);
        buf = retqtbf.ToString();
      }
      buf = CollapseLineBreaks(buf);
      if (removeHeader && !string.IsNullOrEmpty(startTag) && buf.Contains(startTag))
        buf = buf.Substring(buf.IndexOf(startTag));
      return buf;
    }


  }

  /// <summary>
  /// Class used to write out a XML file, where all closing tags, including empty elements,
  /// have complete separate closing elements, e.g. <foo></foo> instead of <foo/>.
  /// </summary>
  public class XmlWrappingWriter : XmlTextWriter {
    public XmlWrappingWriter(Stream stream, Encoding encoding) : base(stream, encoding) { }
    public XmlWrappingWriter(TextWriter sink) : base(sink) { }

    /// <summary>
    /// ovveride write end
    /// </summary>
    public override void WriteEndElement() {
      base.WriteFullEndElement();
    }
  }

  public class StringWriterWithEncoding : StringWriter {
    public StringWriterWithEncoding(Encoding encoding, StringBuilder sb) : base(sb) {
      myEncoding = encoding;
    }
    private Encoding myEncoding = Encoding.Default;
    /// <summary>
    /// XmlSerializer reads this value for the encoding attribute of the XML declaration.
    /// </summary>
    public override Encoding Encoding {
      get {
        return myEncoding;
      }
    }
  }

  public class NamespaceIgnorantXmlTextReader : XmlTextReader {
    public NamespaceIgnorantXmlTextReader(System.IO.TextReader reader) : base(reader) {
      XmlResolver = null;
    }

    /// <summary>
    /// Every node reports no namespace, so XML in any namespace matches T's unqualified members.
    /// </summary>
    public override string NamespaceURI {
      get {
        return "";
      }
    }
  }
}
