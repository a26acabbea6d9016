/*
 * Builds a fresh AesdkCustomeResponse from ResponseMessage.xml. The directory comes from
 * AesdkConfig.ADSDK_DLL_PATH when that is set, and otherwise from the application base directory.
 * Each ResponseMapping element becomes a table named by its TableName attribute, and each of its
 * element children becomes one row built from four attributes. The ref flag reports whether the
 * file was found and read without error. The method never throws, and on failure it returns an
 * empty or partly filled set.
 */
using System;
using System.Xml;
using System.IO;


namespace UtilityManager
{
    public class ResponseMessageHandler
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public AesdkCustomeResponse LoadResponseMessageXML(ref bool isResponseXMLFilePresent)
        {
            AesdkCustomeResponse responseMessaged = new AesdkCustomeResponse();
            try
            {
                string responseXMLPath = string.Empty;
                if (!string.IsNullOrEmpty(AesdkConfig.ADSDK_DLL_PATH))
                {
                    responseXMLPath = AesdkConfig.ADSDK_DLL_PATH + '\\' + "ResponseMessage.xml";
                }
                else
                {
                    // No backslash is inserted between the base directory and the file name in
                    // this branch.
                    responseXMLPath = AppDomain.CurrentDomain.BaseDirectory + "ResponseMessage.xml";
                }
                if (File.Exists(responseXMLPath))
                {
                    isResponseXMLFilePresent = true;
                    FileInfo f = new FileInfo(@responseXMLPath);
                    XmlDocument responseXmlDoc = new XmlDocument();
                    responseXmlDoc.XmlResolver = null;
                    int i = 0;
                    int intRespType = 0;

                    responseXmlDoc.Load(@responseXMLPath);

                    XmlNodeList responseMappingNode = responseXmlDoc.GetElementsByTagName("ResponseMapping");
                    foreach (XmlNode child in responseMappingNode)
                    {
                        // If a later mapping repeats a TableName, CreateTable fails and only logs
                        // it, so that mapping's rows are appended to the table already made.
                        responseMessaged.CreateTable(child.Attributes.GetNamedItem("TableName").InnerText);
                        i = 0;

                        // The row count is read from the current mapping's own child nodes.
                        Log.Info(AesdkMethod.GetThreadID()+"In LoadResponseMessageXML - XML response text count: " + child.ChildNodes.Count);

                        // i and j advance together, so the loop visits every child node exactly
                        // once.
                        for (int j = 0; i <= (child.ChildNodes.Count - 1); j++)
                        {
                            // Comments and other non-element children are skipped, and all values
                            // are trimmed. Each element must carry all four attributes. A single
                            // missing attribute throws and ends the whole load in the catch below,
                            // keeping the rows read so far.
                            if (child.ChildNodes.Item(j).NodeType == XmlNodeType.Element)
                                responseMessaged.FillInDataSet(child.Attributes.GetNamedItem("TableName").InnerText.Trim(), child.ChildNodes.Item(j).Attributes.GetNamedItem("ResponseCode").InnerText.Trim(), child.ChildNodes.Item(j).Attributes.GetNamedItem("ResponseText").InnerText.Trim(), child.ChildNodes.Item(j).Attributes.GetNamedItem("CardType").InnerText.Trim(), child.ChildNodes.Item(j).Attributes.GetNamedItem("CustomPOSResponseText").InnerText.Trim());
                            i += 1;
                        }
                        intRespType += 1;
                    }
                    Log.Info(AesdkMethod.GetThreadID() + "In LoadResponseMessageXML - XML loaded successfully ");
                    return responseMessaged;
                }
                else
                {
                    isResponseXMLFilePresent = false;
                    Log.Info(AesdkMethod.GetThreadID() + "In LoadResponseMessageXML - Custom response XML file not found");
                    return responseMessaged;

                }
            }
            catch (Exception ex)
            {

                // The flag is cleared even when the file exists, so callers see a failed load the
                // same way as a missing file. The error is logged at Info level.
                isResponseXMLFilePresent = false;
                Log.Info(AesdkMethod.GetThreadID() + "Error in LoadResponseMessageXML : " + ex.Message.ToString());
                return responseMessaged;

            }

        }

    }
}
