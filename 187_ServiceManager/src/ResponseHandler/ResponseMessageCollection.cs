using System;
using System.Data;
using System.Linq;


namespace ServiceManager.ResponseHandler
{
    /// <summary>
    /// This class collects the response messages from the response message xml
    /// in a dataset. It has a method to create a table for the messages and FindResponseMessage to get the
    /// corresponding response text from the response message
    /// </summary>
    public class ResponseMessageCollection : DataSet
    {
        #region Private Variables

        private readonly string mstrColumn_ResponseCode = "ResponseCode";
        private readonly string mstrColumn_ResponseText = "ResponseText";
        private readonly string mstrColumn_CardType = "CardType";
        private readonly string mstrColumn_CustomPOSResponseText = "CustomPOSResponseText";


        #endregion
        #region Global Variables
        static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        /// <summary>
        /// Method to fill in response messages in a table in the dataset
        /// </summary>
        /// <param name="strTableName"> Table name</param>
        /// <param name="strResponseCode">  Response code</param>
        /// <param name="strResponseText">  Response text </param>
        /// <param name="strCardType">  Card Type</param>
        /// <param name="strCustomPOSResponseText">  Matching POS response text </param>
        public void FillInDataSet(String strTableName, String strResponseCode, String strResponseText, String strCardType, String strCustomPOSResponseText)
        {
            try
            {

                // The table must already exist through CreateTable; otherwise the failure is only
                // logged and the row is dropped.
                DataRow newrow = this.Tables[strTableName].NewRow();
                newrow[mstrColumn_ResponseCode] = strResponseCode;
                newrow[mstrColumn_ResponseText] = strResponseText;
                newrow[mstrColumn_CardType] = strCardType;
                newrow[mstrColumn_CustomPOSResponseText] = strCustomPOSResponseText;
                this.Tables[strTableName].Rows.Add(newrow);

            }
            catch (Exception ex)
            {
                log.Error(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "Error in FillInDataSet : " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Method to create a data table in data set
        /// </summary>
        /// <param name="strTableName"></param>
        public void CreateTable(String strTableName)
        {

            try
            {
                // Adding a second table with the same name throws and is only logged, so a
                // duplicate TableName leaves the first table in place and its rows are added to
                // it.
                this.Tables.Add(strTableName);
                this.Tables[strTableName].Columns.Add(mstrColumn_ResponseCode, System.Type.GetType("System.String"));
                this.Tables[strTableName].Columns.Add(mstrColumn_ResponseText, System.Type.GetType("System.String"));
                this.Tables[strTableName].Columns.Add(mstrColumn_CardType, System.Type.GetType("System.String"));
                this.Tables[strTableName].Columns.Add(mstrColumn_CustomPOSResponseText, System.Type.GetType("System.String"));

            }
            catch (Exception ex)
            {
                log.Error(UtilityManager.GlobalVar.gThreadNo(UtilityManager.GlobalVar.gintCurrentThread) + "Error in CreateTable : " + ex.Message.ToString());

            }
        }
        /// <summary>
        /// strResponseType is the table name given by the TableName attribute of a ResponseMapping
        /// element; the match on card type and response text is exact after trimming at load time.
        /// </summary>
        public  ClResponseParam FindResponseMessage(string strCardType, string strResponseType, string strResponseMessage, ref bool IsPresent)
        {
            ClResponseParam objResponse = new ClResponseParam();
            try
            {
                // An unknown table name yields null here and the Select call throws, which lands
                // in the catch below and is reported as not present.
                DataTable objTable = Tables[strResponseType];
                // Quotes are doubled so a card type or response text containing an apostrophe
                // cannot end the literal early in the DataTable filter expression.
                DataRow[] objFind = objTable.Select("CardType = '" + EscapeFilterValue(strCardType) + "' AND ResponseText = '" + EscapeFilterValue(strResponseMessage) + "'");
                // When several rows match, only the first one returned by Select is used.
                if (objFind == null || objFind.Length == 0)
                {
                    // A single space rather than null is returned in every field, so callers can
                    // read the fields without a null check and must use IsPresent to tell a miss
                    // from a hit.
                    objResponse.ResponseCode = " ";
                    objResponse.ResponseText = " ";
                    objResponse.CardType = " ";
                    objResponse.CustomPOSResponseText = " ";
                    IsPresent = false;
                    return objResponse;
                }

                objResponse.ResponseCode = objFind[0][mstrColumn_ResponseCode].ToString();
                objResponse.ResponseText = objFind[0][mstrColumn_ResponseText].ToString();
                objResponse.CardType = objFind[0][mstrColumn_CardType].ToString();
                objResponse.CustomPOSResponseText = objFind[0][mstrColumn_CustomPOSResponseText].ToString();
                IsPresent = true;
                return objResponse;
            }
            catch (Exception ex)
            {
                // Any lookup failure gives the same blank result as a miss, so callers never see
                // an exception from this method.
                objResponse.ResponseCode = " ";
                objResponse.ResponseText = " ";
                objResponse.CardType = " ";
                objResponse.CustomPOSResponseText = " ";
                IsPresent = false;
                log.Error(UtilityManager.GlobalVar.gThreadNo(1) + "Error in FindResponseMessage :" + ex.Message.ToString());
                return objResponse;
            }
        }
        private static string EscapeFilterValue(string strValue)
        {
            // A null value is passed through unchanged and becomes an empty literal in the filter.
            return strValue == null ? strValue : strValue.Replace("'", "''");
        }
        /// <summary>
        /// This method loads the response message xml file into a response message collection instance.
        /// Then the resultant object is assigned to the global response message collection
        /// </summary>
        public void LoadCustomMessages()
        {
            try
            {
                bool IsResponseXMLFilePresent = false;
                ResponseMessageHandler Msg = new ResponseMessageHandler();
                // The global collection is replaced even when loading fails, in which case it
                // becomes null.
                UtilityManager.GlobalVar.objResponseMessageCollection = Msg.LoadResponseMessageXML(ref IsResponseXMLFilePresent);
            }
            catch (Exception ex)
            {
                log.Error("Error in loading custom ResponseMessageHandler: " + ex.Message.ToString());
            }
        }
        /// <param name="strPath">File path</param>
        public void LoadCustomMessages(string strPath)
        {
            try
            {
                bool IsResponseXMLFilePresent = false;
                ResponseMessageHandler Msg = new ResponseMessageHandler();
                // strPath is the folder, and the file name is appended by the handler.
                UtilityManager.GlobalVar.objResponseMessageCollection = Msg.LoadResponseMessageXML(strPath,ref IsResponseXMLFilePresent);
            }
            catch (Exception ex)
            {
                log.Error("Error in loading custom ResponseMessageHandler: " + ex.Message.ToString());
            }
        }




    }
}
