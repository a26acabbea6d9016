/*
 * Static helpers that load, query, create, update and prune nodes in System.Xml documents
 * addressed by XPath strings, with several methods accepting backslashes as path separators.
 * OpenXmlDoc and LoadXmlString turn parse failures into a null document. Most public methods are
 * overload families that fill in defaults and forward to one full-parameter version; UpdateNode
 * and the document-level GetSingleNode forward to GetNodes, which selects from the root element
 * and, when asked to add, builds missing parents and the target using GetParentXpath to split a
 * path and XpathCompose to turn attribute filters into a predicate. A second GetSingleNode family
 * works below a given node, creates missing path segments one by one and reports through its ref
 * flag whether it created anything. RemoveAllEmpty and RemoveEmpty delete empty elements by
 * repeating passes or climbing to parent paths, and FormatXml re-serializes a string as indented
 * XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace SELVARA.Console
{
    /// <summary>
    /// All members are static and keep no state; each call works only on the document or node
    /// passed in.
    /// </summary>
    public class XML_Utility
    {
        /// <summary>
        /// Loads a file into a new XmlDocument and returns its markup through sXmlString, indented
        /// by FormatXml when isFormatted is true. A missing file returns the empty document and
        /// leaves sXmlString as the caller passed it, while a load or format failure returns null
        /// and puts the error text in sXmlString, so callers must check for null before treating
        /// the string as XML.
        /// </summary>
        public static XmlDocument OpenXmlDoc(string sFilePath, ref string sXmlString, bool isFormatted)
        {
            XmlDocument xDoc = new XmlDocument();
            // Clearing the resolver stops Load from fetching external DTDs or entities referenced
            // by the file.
            xDoc.XmlResolver = null;

            if (System.IO.File.Exists(sFilePath))
            {
                try
                {
                    xDoc.Load(sFilePath);
                    sXmlString = xDoc.InnerXml.ToString();
     
                    // FormatXml parses the string a second time; an exception there is caught
                    // below in the same way as a load failure.
                    if (isFormatted)
                        sXmlString = FormatXml(sXmlString);
                }
                catch(Exception ex)
                {
                    xDoc = null;
                    sXmlString = string.Format("Failed to load xml file: {0}", ex.Message);
                }
            }

            return xDoc;
        }

        /// <summary>
        /// Same as LoadXmlString with no default, so null or empty input yields an empty document
        /// with no DocumentElement and malformed markup yields null.
        /// </summary>
        public static XmlDocument LoadXml(string sXml)
        {
            return XML_Utility.LoadXmlString(sXml, "");
        }

        /// <summary>
        /// Parses sXml when it has text and returns null if that fails; only when sXml is null or
        /// empty is sDefalutXml parsed instead, and that parse is not guarded, so malformed default
        /// markup throws to the caller. When both are empty the result is a document whose
        /// DocumentElement is null, while GetNodes and RemoveNodes need a DocumentElement to select
        /// from.
        /// </summary>
        public static XmlDocument LoadXmlString(string sXml, string sDefalutXml)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;

            if (!string.IsNullOrEmpty(sXml))
            {
                try
                {
                    xDoc.LoadXml(sXml);
                }
                catch
                {
                    xDoc = null;
                }
            }
            else if (!string.IsNullOrEmpty(sDefalutXml))
            {
                xDoc.LoadXml(sDefalutXml);
            }

            return xDoc;
        }

        /// <summary>
        /// Returns the text of the first node the XPath selects relative to xNode, or an empty
        /// string when nothing matches; an empty element also gives an empty string, so use the
        /// bool overload to tell the two apart.
        /// </summary>
        public static string GetSingleNodeValue(XmlNode xNode, string sXpath)
        {
            string sValue = string.Empty;
            bool isFound = GetSingleNodeValue(xNode, sXpath, ref sValue);

            return sValue;
        }

        /// <summary>
        /// InnerText joins the text of all descendants, so for
        /// &lt;a&gt;&lt;b&gt;1&lt;/b&gt;&lt;c&gt;2&lt;/c&gt;&lt;/a&gt; the value is "12". The
        /// result is true whenever a node matched, even when its text is empty.
        /// </summary>
        public static bool GetSingleNodeValue(XmlNode xNode, string sXpath, ref string sValue)
        {
            sValue = string.Empty;
            XmlNode xNodeRequested = xNode.SelectSingleNode(sXpath);

            bool isFound = xNodeRequested != null;
            if (isFound)
                sValue = xNodeRequested.InnerText;

            return isFound;
        }

        /// <summary>
        /// Returns the attribute value, or an empty string when the attribute is absent; the bool
        /// overload reports presence separately.
        /// </summary>
        public static string GetAttribute(XmlNode xNode, string sAttributeName)
        {
            string sValue = string.Empty;
            bool isFound = GetAttribute(xNode, sAttributeName, ref sValue);

            return sValue;
        }

        /// <summary>
        /// xNode.Attributes is non-null only for elements, so xNode must be an element here.
        /// </summary>
        public static bool GetAttribute(XmlNode xNode, string sAttributeName, ref string sValue)
        {
            sValue = string.Empty;

            XmlAttribute xAtt = xNode.Attributes[sAttributeName];
            if (xAtt != null)
                sValue = xAtt.Value.ToString();

            return xAtt != null;
        }

        /// <summary>
        /// Overload family that forwards to the six-parameter UpdateNode with an empty value, no
        /// filters, no attributes and no adding unless the overload supplies them.
        /// </summary>
        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath)
        {
            UpdateNode(xDoc, sNodeXPath, "", null, null, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue)
        {
            UpdateNode(xDoc, sNodeXPath, sNodeValue, null, null, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, bool isAdd)
        {
            UpdateNode(xDoc, sNodeXPath, "", null, null, isAdd);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, bool isAdd)
        {
            UpdateNode(xDoc, sNodeXPath, sNodeValue, null, null, isAdd);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dAttributeList)
        {
            UpdateNode(xDoc, sNodeXPath, "", null, dAttributeList, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dAttributeList)
        {
            UpdateNode(xDoc, sNodeXPath, sNodeValue, null, dAttributeList, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            UpdateNode(xDoc, sNodeXPath, "", null, dAttributeList, isAdd);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            UpdateNode(xDoc, sNodeXPath, sNodeValue, null, dAttributeList, isAdd);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList)
        {
            UpdateNode(xDoc, sNodeXPath, "", dFilterAttributeList, dAttributeList, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList)
        {
            UpdateNode(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, dAttributeList, false);
        }

        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            UpdateNode(xDoc, sNodeXPath, "", dFilterAttributeList, dAttributeList, isAdd);
        }

        /// <summary>
        /// Finds the nodes at sNodeXPath narrowed by the filter attributes, creating them through
        /// GetNodes when isAdd is true, then writes dAttributeList onto each. With isAdd false
        /// nothing is created and only attributes the nodes already carry are overwritten; with
        /// isAdd true missing attributes are added too. sNodeValue reaches only nodes that GetNodes
        /// creates, so the text of nodes that already match is left as it was.
        /// </summary>
        public static void UpdateNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            string sXpath = sNodeXPath;
            XmlNodeList xNodeList = null;

            if (dFilterAttributeList != null)
            {
                sXpath = XpathCompose(sXpath, dFilterAttributeList);
                xNodeList = GetNodes(xDoc, sXpath, sNodeValue, dFilterAttributeList, isAdd);
            }
            else
            {
                xNodeList = GetNodes(xDoc, sXpath, sNodeValue, isAdd);
            }

            // The GetNodes overloads called above pass no attribute list on, so dAttributeList is
            // applied only in this loop.
            foreach (XmlNode xNode in xNodeList)
            {
                UpdateAttribute(xNode, dAttributeList, isAdd);
            }
        }

        public static string XpathCompose(string sNodeXPath, Dictionary<string, string> dFilterAttributeList)
        {
            string sXpath = sNodeXPath;

            if (dFilterAttributeList != null)
            {
                int i = 0;
                foreach (KeyValuePair<string, string> kPair in dFilterAttributeList)
                {
                    sXpath += string.Format("{0}@{1} = \"{2}\"", i == 0 ? "[" : " and ", kPair.Key, kPair.Value);
                    i += 1;
                }
                sXpath += "]";
            }

            return sXpath;
        }

        /// <summary>
        /// Never adds: with isAdd false only attributes already on the node are overwritten.
        /// </summary>
        public static void UpdateAttribute(XmlNode xNode, Dictionary<string, string> dAttributeList)
        {
            if (dAttributeList != null)
            {
                UpdateAttribute(xNode, dAttributeList, false);
            }
        }

        /// <summary>
        /// Casts xNode to XmlElement, so it must be an element whenever the list is not null; a
        /// null list leaves the node untouched. A key is set when isAdd is true or when the node
        /// already has that attribute, so with isAdd false a key such as status on a node without
        /// status is skipped.
        /// </summary>
        public static void UpdateAttribute(XmlNode xNode, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            if (dAttributeList != null)
            {
                XmlElement xEle = (XmlElement)xNode;
                foreach (KeyValuePair<string, string> kPair in dAttributeList)
                {
                    if (isAdd || xNode.Attributes[kPair.Key] != null)
                        xEle.SetAttribute(kPair.Key, kPair.Value);
                }
            }
        }

        /// <summary>
        /// Overload family that fills defaults and forwards to the six-parameter GetNodes; only
        /// that version takes an attribute list, so each of these passes null for it.
        /// </summary>
        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath)
        {
            return GetNodes(xDoc, sNodeXPath, "", false);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, string sNodeValue)
        {
            return GetNodes(xDoc, sNodeXPath, sNodeValue, false);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, bool isAdd)
        {
            return GetNodes(xDoc, sNodeXPath, "", null, isAdd);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, string sNodeValue, bool isAdd)
        {
            return GetNodes(xDoc, sNodeXPath, sNodeValue, null, isAdd);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList)
        {
            return GetNodes(xDoc, sNodeXPath, "", dFilterAttributeList, false);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList)
        {
            return GetNodes(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, false);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList, bool isAdd)
        {
            return GetNodes(xDoc, sNodeXPath, "", dFilterAttributeList, isAdd);
        }

        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, bool isAdd)
        {
            return GetNodes(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, null, isAdd);
        }

        /// <summary>
        /// Selects the nodes at sNodeXPath, plus a predicate built from the filters, relative to
        /// the root element and applies dAttributeList to each. When nothing matches and isAdd is
        /// true it makes sure the parent path exists, creating it recursively if needed, appends
        /// one new element under every matching parent with the value, attributes and filter
        /// attributes set, and selects again so the new nodes are returned. With no match and isAdd
        /// false the empty list is returned.
        /// </summary>
        public static XmlNodeList GetNodes(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            XmlNode xRootNode = xDoc.DocumentElement;
            string sXpath = sNodeXPath;

            // An empty filter dictionary is skipped so XpathCompose is only given filters that
            // produce a predicate.
            if (dFilterAttributeList != null && dFilterAttributeList.Count > 0)
                sXpath = XpathCompose(sXpath, dFilterAttributeList);

            XmlNodeList xFoundNodes = xRootNode.SelectNodes(sXpath);
            if (xFoundNodes.Count > 0)
            {
                foreach (XmlNode xNode in xFoundNodes)
                {
                    UpdateAttribute(xNode, dAttributeList, isAdd);
                }
            }
            else if (isAdd)
            {
                string sNodeName = "";
                // The parent path comes from the caller's path with any predicate cut off:
                // "Items/Item[@id = "7"]" gives "/Items" and the name "Item".
                string sParentXpath = GetParentXpath(sNodeXPath, ref sNodeName);
                // GetParentXpath always returns a path starting with "/", so whether the path is
                // relative is decided from the caller's path instead.
                bool isRelative = !sNodeXPath.Replace("\\", "/").StartsWith("/");
                XmlNode xContextNode = isRelative ? xRootNode : xDoc;
                // For a relative path the leading slash is dropped so the parent is looked up
                // under the root element: "Items/Item" gets parent "Items". A parent of "/" is
                // kept, and selecting it yields the document node.
                if (isRelative && sParentXpath != "/")
                    sParentXpath = sParentXpath.Substring(1);
                XmlNodeList xParentNodeList = xContextNode.SelectNodes(sParentXpath);
                if (xParentNodeList.Count == 0)
                {
                    // The recursive call creates the missing parent chain one level at a time,
                    // each level with a path one name shorter, until an existing ancestor is
                    // found.
                    xParentNodeList = GetNodes(xDoc, sParentXpath, isAdd);
                }

                foreach (XmlNode xParentNode in xParentNodeList)
                {
                    XmlNode xNode = xDoc.CreateElement(sNodeName, xDoc.NamespaceURI);

                    if (!string.IsNullOrEmpty(sNodeValue))
                        xNode.InnerText = sNodeValue;

                    if (dAttributeList != null)
                        XML_Utility.UpdateAttribute(xNode, dAttributeList, isAdd);

                    // The filter attributes are always added so the new node satisfies the
                    // predicate when the path is selected again below; a null filter list makes
                    // this call do nothing.
                    XML_Utility.UpdateAttribute(xNode, dFilterAttributeList, true);

                    // Appending to the document node fails because it already has a root element;
                    // that happens for a single-name path such as "Settings", whose parent is "/".
                    // The catch attaches the new node under the root element instead.
                    try
                    {
                        xParentNode.AppendChild(xNode);
                    }
                    catch
                    {
                        xDoc.DocumentElement.AppendChild(xNode);
                    }
                }

                // Re-selected from the root element for relative paths and from the document for
                // absolute paths.
                xFoundNodes = xContextNode.SelectNodes(sXpath);
            }

            return xFoundNodes;
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath)
        {
            return GetSingleNode(xDoc, sNodeXPath, "", false);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue)
        {
            return GetSingleNode(xDoc, sNodeXPath, sNodeValue, false);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, bool isAdd)
        {
            return GetSingleNode(xDoc, sNodeXPath, "", null, isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, bool isAdd)
        {
            return GetSingleNode(xDoc, sNodeXPath, sNodeValue, null, isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList)
        {
            return GetSingleNode(xDoc, sNodeXPath, "", dFilterAttributeList, false);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList)
        {
            return GetSingleNode(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, false);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dFilterAttributeList, bool isAdd)
        {
            return GetSingleNode(xDoc, sNodeXPath, "", dFilterAttributeList, isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, bool isAdd)
        {
            return GetSingleNode(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, null, isAdd);
        }

        /// <summary>
        /// Returns the first node of the GetNodes result, or null when the list is empty, since the
        /// XmlNodeList indexer returns null past its end.
        /// </summary>
        public static XmlNode GetSingleNode(XmlDocument xDoc, string sNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList, bool isAdd)
        {
            XmlNode xNode = null;
            XmlNodeList xNodeList = XML_Utility.GetNodes(xDoc, sNodeXPath, sNodeValue, dFilterAttributeList, dAttributeList, isAdd);
            if (xNodeList != null)
                xNode = xNodeList[0];

            return xNode;
        }

        /// <summary>
        /// Overloads taking a current node forward to the seven-parameter GetSingleNode; those
        /// without a ref flag pass a local false, so they only look up and never create.
        /// </summary>
        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath)
        {
            bool isAdd = false;
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, "", ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, string sNodeValue)
        {
            bool isAdd = false;
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, sNodeValue, ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, ref bool isAdd)
        {
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, "", null, ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, string sNodeValue, ref bool isAdd)
        {
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, sNodeValue, null, ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, Dictionary<string, string> dFilterAttributeList)
        {
            bool isAdd = false;
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, "", dFilterAttributeList, ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList)
        {
            bool isAdd = false;
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, sNodeValue, dFilterAttributeList, ref isAdd);
        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, Dictionary<string, string> dFilterAttributeList, ref bool isAdd)
        {
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, "", dFilterAttributeList, ref isAdd);

        }

        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, ref bool isAdd)
        {
            return GetSingleNode(xDoc, xCurrentNode, sChildNodeXPath, sNodeValue, dFilterAttributeList, null, ref isAdd);
        }

        /// <summary>
        /// Looks up a path below xCurrentNode and, when it is absent and isAdd is true, builds it
        /// segment by segment. On return isAdd is false if the node already existed and true if it
        /// was created; if it was absent and isAdd was false, null is returned.
        /// </summary>
        public static XmlNode GetSingleNode(XmlDocument xDoc, XmlNode xCurrentNode, string sChildNodeXPath, string sNodeValue, Dictionary<string, string> dFilterAttributeList, Dictionary<string, string> dAttributeList, ref bool isAdd)
        {
            // Backslashes become slashes, so "A\B" and "A/B" select the same path.
            sChildNodeXPath = sChildNodeXPath.Replace("\\", "/");

            string sXpath = sChildNodeXPath;
            // Builds a single-quoted predicate, then trims the trailing " and ": id=7 gives
            // Item[@id='7'], and id=7, type=a gives Item[@id='7' and @type='a'].
            if (dFilterAttributeList != null && dFilterAttributeList.Count > 0)
            {
                sXpath += "[";
                foreach (KeyValuePair<string, string> kVPair in dFilterAttributeList)
                    sXpath += string.Format("@{0}='{1}' and ", kVPair.Key, kVPair.Value);

                sXpath += "]";
                sXpath = sXpath.Replace(" and ]", "]");
            }

            XmlNode xNode = xCurrentNode.SelectSingleNode(sXpath);
            if (xNode == null)
            {
                if (isAdd)
                {
                    xNode = xCurrentNode;

                    // The whole XPath, predicate included, is split on '/', and each segment is
                    // looked up under the node reached so far. For "A/B" with A present under the
                    // current node, A is reused and B is created under it; a segment such as
                    // Item[@id='7'] is created as a plain Item element.
                    string[] arrNodeNames = sXpath.Split('/');
                    foreach (string name in arrNodeNames)
                    {
                        XmlNode xChildNode = xNode.SelectSingleNode(name);
                        if (xChildNode == null)
                        {
                            string newName = name;
                            if (newName.Contains("["))
                                newName = newName.Substring(0, newName.IndexOf('['));

                            xChildNode = xDoc.CreateElement(newName);
                            xNode.AppendChild(xChildNode);
                        }

                        xNode = xChildNode;
                    }

                    xNode.InnerText = sNodeValue;

                    // isAdd is true on this path, so every attribute in the list is added to the
                    // final node.
                    UpdateAttribute(xNode, dAttributeList, isAdd);
                }
            }
            else
                isAdd = false;

            return xNode;
        }

        /// <summary>
        /// Overload family forwarding to the four-parameter CreateNode with an empty value and no
        /// attributes.
        /// </summary>
        public static XmlNode CreateNode(XmlDocument xDoc, string sNodeXPath)
        {
            return CreateNode(xDoc, sNodeXPath, "", null);
        }

        public static XmlNode CreateNode(XmlDocument xDoc, string sNodeXPath, string sValue)
        {
            return CreateNode(xDoc, sNodeXPath, sValue, null);
        }

        public static XmlNode CreateNode(XmlDocument xDoc, string sNodeXPath, Dictionary<string, string> dAttrs)
        {
            return CreateNode(xDoc, sNodeXPath, "", dAttrs);
        }

        /// <summary>
        /// Always appends a new element named by the last segment, even if a sibling with that name
        /// exists. The absolute parent path from GetParentXpath is selected from the document and
        /// only the first match receives the child, unlike GetNodes, which adds under every match;
        /// a missing parent is created recursively the same way. Example: "/Config/Paths/Log" with
        /// only &lt;Config&gt; present creates Paths under Config, then Log under Paths.
        /// </summary>
        public static XmlNode CreateNode(XmlDocument xDoc, string sNodeXPath, string sValue, Dictionary<string, string> dAttrs)
        {
            string sNodeName = "";
            string sParentNodePath = GetParentXpath(sNodeXPath, ref sNodeName);

            //Check if Given Parent Node's XPath exists.
            XmlNodeList xNodeList = xDoc.SelectNodes(sParentNodePath);

            XmlNode xParentNode = null;

            if (xNodeList.Count == 0)
            {
                //No: Create Parent Node
                xParentNode = CreateNode(xDoc, sParentNodePath);

            }
            else
            {
                xParentNode = xNodeList[0];
            }


            //Then Create Child Node
            return CreateNode(xDoc, xParentNode, sNodeName, sValue, dAttrs);
        }

        /// <summary>
        /// Overload family forwarding to the five-parameter version with an empty value or no
        /// attributes.
        /// </summary>
        public static XmlNode CreateNode(XmlDocument xDoc, XmlNode xParentNode, string sNodeName)
        {
            return CreateNode(xDoc, xParentNode, sNodeName, "", null);
        }

        public static XmlNode CreateNode(XmlDocument xDoc, XmlNode xParentNode, string sNodeName, Dictionary<string, string> dAttrs)
        {
            return CreateNode(xDoc, xParentNode, sNodeName, "", dAttrs);
        }

        public static XmlNode CreateNode(XmlDocument xDoc, XmlNode xParentNode, string sNodeName, string sValue)
        {
            return CreateNode(xDoc, xParentNode, sNodeName, sValue, null);
        }

        /// <summary>
        /// Creates the element and appends it as the last child of xParentNode; an empty value
        /// leaves it without text, and attributes are set with isAdd true so all of them are added.
        /// </summary>
        public static XmlNode CreateNode(XmlDocument xDoc, XmlNode xParentNode, string sNodeName, string sValue, Dictionary<string, string> dAttrs)
        {
            //Create Child Node
            XmlNode xNode = xDoc.CreateElement(sNodeName, xDoc.NamespaceURI);
            if (!string.IsNullOrEmpty(sValue))
                xNode.InnerText = sValue;

            if (dAttrs != null)
                XML_Utility.UpdateAttribute(xNode, dAttrs, true);

            //Append Child Node to Parent Node.
            xParentNode.AppendChild(xNode);

            return xNode;
        }

        /// <summary>
        /// Normalizes backslashes, cuts everything from the first "[" on, and splits the rest on
        /// "/" with empty entries dropped. The last name goes out through sNodeName and the names
        /// before it are rejoined as an absolute path: "Root\Items\Item" gives "/Root/Items" and
        /// "Item", while a single name such as "Item" gives "/". The path must contain at least one
        /// name.
        /// </summary>
        private static string GetParentXpath(string sXPath, ref string sNodeName)
        {
            string sValue = sXPath.Replace("\\", "/");
            string[] arrName1 = sValue.Split(new string[] { "[" }, StringSplitOptions.RemoveEmptyEntries);
            string[] arrName2 = arrName1[0].Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);

            string sParentXpath = string.Empty;
            if (arrName2.Length == 1)
                sParentXpath = "/";
            else
            {
                for (int i = 0; i < arrName2.Length - 1; i++)
                    sParentXpath += string.Format("/{0}", arrName2[i]);
            }

            sNodeName = arrName2[arrName2.Length - 1];

            return sParentXpath;

        }

        /// <summary>
        /// Removes elements that have no child nodes and no attributes, then calls itself again
        /// whenever a pass removed something, so parents left empty go on later passes: &lt;a
        /// x="1"&gt;&lt;b&gt;&lt;c/&gt;&lt;/b&gt;&lt;/a&gt; loses c, then b, and keeps a for its
        /// attribute. Elements whose only children are comments or processing instructions are
        /// kept, since node() matches those too.
        /// </summary>
        public static void RemoveAllEmpty(XmlDocument xDoc)
        {
            bool isFound = false;
            bool removedNode = false;

            //Find empty Node in Doca
            XmlNodeList xNodeList = xDoc.SelectNodes("//*[not(node())]");
            isFound = xNodeList.Count > 0;

            if (isFound)
            {
                // Walks the matches from last to first; matched elements have no children, so
                // removing one never detaches another match.
                for (int i = xNodeList.Count - 1; i > -1; i--)
                {
                    XmlNode xNode = xNodeList[i];

                    if (xNode.Attributes.Count == 0)
                    {
                        xNode.ParentNode.RemoveChild(xNode);
                        removedNode = true;
                    }
                }

                if (removedNode)
                    XML_Utility.RemoveAllEmpty(xDoc);
            }
        }

        /// <summary>
        /// Removes every node the XPath selects; relative paths are resolved from the root element,
        /// so the document must have one.
        /// </summary>
        public static void RemoveNodes(XmlDocument xDoc, string sXpath)
        {
            XmlNode xRootNode = xDoc.DocumentElement;
            XmlNodeList xNodeList = xRootNode.SelectNodes(sXpath);

            foreach (XmlNode xNode in xNodeList)
            {
                xNode.ParentNode.RemoveChild(xNode);
            }
        }

        /// <summary>
        /// Removes nodes at sXpath whose trimmed text is empty and whose attributes all have empty
        /// values, then, when isIncludeParent is true and no examined node had a non-empty
        /// attribute, repeats on the parent path. Only paths with a '/' after the first character
        /// are handled, so "Item" and "/Item" do nothing. Example: "Root/Items/Item" climbs to
        /// "/Root/Items" and then "/Root", whose only slash is at index 0, so the top level is
        /// never checked.
        /// </summary>
        public static void RemoveEmpty(XmlDocument xDoc, string sXpath, bool isIncludeParent)
        {
            bool haveAttribute = false;
            int nameStart = sXpath.LastIndexOf('/');
            if (nameStart > 0)
            {
                XmlNode xRootNode = xDoc.DocumentElement;
                string sNodeName = sXpath.Substring(sXpath.LastIndexOf('/'));
                string sParentXpath = GetParentXpath(sXpath, ref sNodeName);

                //Find empty Node in Doca
                XmlNodeList xNodeList = xRootNode.SelectNodes(sXpath);
                if (xNodeList != null)
                {
                    //Remove Empty Node and it's empty attribute(s) within".
                    foreach (XmlNode xNode in xNodeList)
                    {
                        // InnerText covers all descendants, so a node whose subtree holds only
                        // whitespace text counts as empty; only the node's own attributes are
                        // checked, and it is removed together with its children.
                        bool isEmpty = string.IsNullOrEmpty(xNode.InnerText.Trim());

                        //if is empty check for attribute value: no null, no empty
                        if (isEmpty && xNode.Attributes.Count > 0)
                        {
                            foreach (XmlAttribute att in xNode.Attributes)
                            {
                                if (!String.IsNullOrEmpty(att.Value))
                                {
                                    isEmpty = false;
                                    // A single non-empty attribute on any matched node stops the
                                    // climb to the parent path for the whole call.
                                    if (!haveAttribute)
                                        haveAttribute = true;
                                }
                            }
                        }

                        if (isEmpty)
                            xNode.ParentNode.RemoveChild(xNode);
                    }

                    if (isIncludeParent && !haveAttribute)
                    {
                        XML_Utility.RemoveEmpty(xDoc, sParentXpath, isIncludeParent);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the two-parameter form without control-character replacement.
        /// </summary>
        public static string FormatXml(string sUnf0rmattedXml)
        {
            return FormatXml(sUnf0rmattedXml, false);
        }

        /// <summary>
        /// Parses the string and writes it back indented; null or empty input returns an empty
        /// string, and a parse error propagates to the caller after the writer is closed.
        /// </summary>
        public static string FormatXml(string sUnf0rmattedXml, bool isReplaceFlatFileControlChar)
        {
            if (isReplaceFlatFileControlChar)
            {
                // Each "char:name" pair turns a control character into its bracketed name, e.g.
                // U+001C becomes "[FS]". These characters are not allowed in XML 1.0 text, so
                // replacing them first lets strings carrying flat-file separators parse.
                string delimiter = "\u0001:SOH|\u0002:STX|\u0003:ETX|\u001C:FS|\u001D:GS|\u001E:RS|\u001F:US";
                string[] delimiters = delimiter.Split('|');
                foreach (string d in delimiters)
                {
                    string[] keyValue = d.Split(':');
                    sUnf0rmattedXml = sUnf0rmattedXml.Replace(keyValue[0], string.Format("[{0}]", keyValue[1]));
                }
            }

            StringBuilder builder = new StringBuilder();
            if (!string.IsNullOrEmpty(sUnf0rmattedXml))
            {
                StringWriter stringWriter = new StringWriter(builder);
                XmlTextWriter xmlWriter = null;

                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;

                    Stream streamFromString = BaseRout.GenerateStreamFromString(sUnf0rmattedXml);

                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTDs are prohibited and no resolver is set, so input with a DOCTYPE is
                    // rejected instead of being processed.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    XmlReader xmlReader = XmlReader.Create(streamFromString, readerSettings);

                    xDoc.Load(xmlReader);
                    xmlWriter = new XmlTextWriter(stringWriter);
                    xmlWriter.Formatting = Formatting.Indented;
                    xDoc.WriteTo(xmlWriter);
                }
                finally
                {
                    // Closing the writer flushes the indented output into builder before it is
                    // read below.
                    if (xmlWriter != null)
                        xmlWriter.Close();
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the Value of a CDATA section node and the InnerText of any other node; for an
        /// element, CDATA content is included in its InnerText. xNode must not be null.
        /// </summary>
        public static string GetCData(XmlNode xNode)
        {
            string sInfo = string.Empty;

            if (xNode is XmlCDataSection)
            {
                XmlCDataSection cdata = xNode as XmlCDataSection;
                sInfo = cdata.Value;
            }
            else
                sInfo = xNode.InnerText;

            return sInfo;
        }
    }
}
