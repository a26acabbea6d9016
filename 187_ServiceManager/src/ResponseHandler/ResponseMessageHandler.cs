/*
 * Reads ResponseMessage.xml from a folder and turns it into a ResponseMessageCollection, with one
 * table per ResponseMapping element and one row per child element. The parameterless overload
 * takes the folder from the configured ADSDK_DLL_PATH, or from the application base directory when
 * that path is empty; the other overload takes the folder from its caller. Both set the ref flag
 * to true once the file is found, and to false with a null result when the file is missing or
 * loading throws. LoadCustomMessages stores the result in the global collection, which
 * FindResponseMessage then searches by table name, card type and response text.
 */
using System;
using System.Xml;
using System.IO;

namespace ServiceManager.ResponseHandler
{
    /// <summary>
    /// This class reads the response message xml, fills the message collection object and returns the object
    /// to be used in the code
    /// </summary>
   
    public class ResponseMessageHandler
    {
        #region Global Variables
        static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        /// <summary>
        /// Method to load the Response Message XML
        /// </summary>        
        /// <param name="IsResponseXMLFilePresent">Status of the file</param>
        /// <returns>The ResponseMessageCollection</returns>
        public ResponseMessageCollection LoadResponseMessageXML(ref bool IsResponseXMLFilePresent)
        {
            // Every exception in the load lands in the one catch below, so a single bad entry
            // discards the whole file rather than only that entry.
            try
            {
                string ResponseFilePath = string.Empty;
                // A configured path gets a backslash appended before the file name, while the base
                // directory is used as returned, so the two branches build the full path
                // differently.
                if (!string.IsNullOrEmpty(UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH))
                {
                    ResponseFilePath = UtilityManager.AESDK_CONFIG.ADSDK_DLL_PATH + @"\";
                }
                else
                {
                    ResponseFilePath = AppDomain.CurrentDomain.BaseDirectory;
                }
               
                ResponseFilePath += "ResponseMessage.xml";
                if (File.Exists(ResponseFilePath))
                {
                    IsResponseXMLFilePresent = true;

                    XmlDocument objXmlDoc = new XmlDocument();
                    // With no resolver, the document loads without fetching any external DTD or
                    // entity that the file refers to.
                    objXmlDoc.XmlResolver = null;
                    int intInnerLoopForCounter = 0;
                    int intOuterLoopForCounter = 0;
                    objXmlDoc.Load(ResponseFilePath);
                    // Matches ResponseMapping elements at any depth, in document order, so a
                    // nested mapping becomes a table of its own.
                    XmlNodeList ResponseCardType = objXmlDoc.GetElementsByTagName("ResponseMapping");
                    ResponseMessageCollection objResponseMessageCollection = new ResponseMessageCollection();
                    foreach (XmlNode ResponseCard in ResponseCardType)
                    {
                        // The TableName attribute names the table, and that same name is later
                        // passed to FindResponseMessage as its response-type argument; a mapping
                        // without this attribute causes a NullReferenceException, which ends the
                        // load with null.
                        objResponseMessageCollection.CreateTable(ResponseCard.Attributes.GetNamedItem("TableName").InnerText);
                        intInnerLoopForCounter = 0;
                        // The loop stops based on the child count of ResponseCard, the same node
                        // the rows are read from.
                        for (int count = 0; intInnerLoopForCounter <= ResponseCard.ChildNodes.Count - 1; count++)
                        {
                            // Comments and whitespace are child nodes too, so they are skipped
                            // here. For example, children element, comment, element give count 0,
                            // 1 and 2, but rows only for 0 and 2. An element missing any of the
                            // four attributes throws here, before FillInDataSet's own catch can
                            // absorb it.
                            if (ResponseCard.ChildNodes.Item(count).NodeType == XmlNodeType.Element)
                                objResponseMessageCollection.FillInDataSet(ResponseCard.Attributes.GetNamedItem("TableName").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("ResponseCode").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("ResponseText").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("CardType").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("CustomPOSResponseText").InnerText.Trim());
                            intInnerLoopForCounter = intInnerLoopForCounter + 1;
                        }

                        intOuterLoopForCounter = intOuterLoopForCounter + 1;
                    }
                    log.Info(UtilityManager.GlobalVar.gThreadNo(1) + "In LoadResponseMessageXML - XML loaded successfully ");
                    return objResponseMessageCollection;
                }
                else
                {
                    // A missing file is not an error; it still returns null, which
                    // LoadCustomMessages stores as the global collection.
                    IsResponseXMLFilePresent = false;
                    log.Info(UtilityManager.GlobalVar.gThreadNo(1) + "In LoadResponseMessageXML - No Response XML Found");
                    return null;

                }
            }
            catch (Exception ex)
            {
                // The flag may already be true from the File.Exists check, so it is reset here to
                // report that no usable collection was built.
                IsResponseXMLFilePresent = false;
                log.Info(UtilityManager.GlobalVar.gThreadNo(1) + "Error in LoadResponseMessageXML : " + ex.Message.ToString());
                return null;
            }


        }
        /// <param name="strPath">file path</param>
        /// <param name="IsResponseXMLFilePresent">Status of the file</param>
        /// <returns>the response message collection object</returns>
        public ResponseMessageCollection LoadResponseMessageXML(string strPath, ref bool IsResponseXMLFilePresent)
        {
            try
            {
                // The backslash is always appended, so strPath is expected to name a folder
                // without a trailing separator.
                string ResponseFilePath = strPath + @"\";
                ResponseFilePath += "ResponseMessage.xml";
                if (File.Exists(ResponseFilePath))
                {
                    IsResponseXMLFilePresent = true;

                    XmlDocument objXmlDoc = new XmlDocument();
                    objXmlDoc.XmlResolver = null;
                    int intInnerLoopForCounter = 0;
                    int intOuterLoopForCounter = 0;
                    objXmlDoc.Load(ResponseFilePath);
                    XmlNodeList ResponseCardType = objXmlDoc.GetElementsByTagName("ResponseMapping");
                    ResponseMessageCollection objResponseMessageCollection = new ResponseMessageCollection();
                    foreach (XmlNode ResponseCard in ResponseCardType)
                    {
                        objResponseMessageCollection.CreateTable(ResponseCard.Attributes.GetNamedItem("TableName").InnerText);
                        intInnerLoopForCounter = 0;
                        // The logged number counts every child node, including comments and
                        // whitespace, so it can be larger than the number of rows added.
                        log.Info(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "In LoadResponseMessageXML - XML response text count: " + (ResponseCard.ChildNodes.Count - 1));
                        // As in the parameterless overload, the loop is bounded by the child
                        // count of ResponseCard, the node the rows are read from.
                        for (int count = 0; intInnerLoopForCounter <= ResponseCard.ChildNodes.Count - 1; count++)
                        {
                            // The same element filter and attribute requirements apply as in the
                            // parameterless overload, so a missing attribute discards the whole
                            // file here too.
                            if (ResponseCard.ChildNodes.Item(count).NodeType == XmlNodeType.Element)
                                objResponseMessageCollection.FillInDataSet(ResponseCard.Attributes.GetNamedItem("TableName").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("ResponseCode").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("ResponseText").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("CardType").InnerText.Trim(), ResponseCard.ChildNodes.Item(count).Attributes.GetNamedItem("CustomPOSResponseText").InnerText.Trim());
                            intInnerLoopForCounter = intInnerLoopForCounter + 1;
                        }

                        intOuterLoopForCounter = intOuterLoopForCounter + 1;
                    }
                    log.Info(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "In LoadResponseMessageXML - XML loaded successfully ");
                    return objResponseMessageCollection;
                }
                else
                {
                    IsResponseXMLFilePresent = false;
                    log.Info(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "In LoadResponseMessageXML - No Response XML Found");
                    return null;

                }
            }
            catch (Exception ex)
            {
                // As in the other overload, the flag is cleared even when the file exists, since
                // it was parsing that failed.
                IsResponseXMLFilePresent = false;
                log.Info(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "Error in LoadResponseMessageXML : " + ex.Message.ToString());
                return null;
            }


        }


    }
}
