/*
 * Keeps custom response mappings in a DataSet. Each response type gets its own table, and every
 * table has the string columns ResponseCode, ResponseText, CardType and CustomPOSResponseText. A
 * loader calls CreateTable once for each table and then FillInDataSet once for each row. Later,
 * FindResponseMessage returns the first row that matches a card type and a response text. Each
 * method logs and swallows its own exceptions, so a failed step leaves the set partly built and
 * does not stop the caller. LoadCustomMessages rebuilds the set from file and swaps it into the
 * shared AesdkVariable.AesdkResponseMessage.
 */
using System;
using System.Data;

namespace UtilityManager
{
    public class AesdkCustomeResponse : DataSet
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string mstrColumn_ResponseCode = "ResponseCode";
        private readonly string mstrColumn_ResponseText = "ResponseText";
        private readonly string mstrColumn_CardType = "CardType";
        private readonly string mstrColumn_CustomPOSResponseText = "CustomPOSResponseText";
        public void FillInDataSet(string strTableName, string strResponseCode, string strResponseText, string strCardType, string strCustomPOSResponseText)
        {
            try
            {
                // A row can only be added after CreateTable has made the table. An unknown table
                // name makes Tables[...] null, so the row is dropped and the error is logged.
                DataRow dr = Tables[strTableName].NewRow();
                dr[mstrColumn_ResponseCode] = strResponseCode;
                dr[mstrColumn_ResponseText] = strResponseText;
                dr[mstrColumn_CardType] = strCardType;
                dr[mstrColumn_CustomPOSResponseText] = strCustomPOSResponseText;
                Tables[strTableName].Rows.Add(dr);
                
            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID()+"Error in FillInDataSet : " + ex.Message.ToString());

            }

        }
        public void CreateTable(string strTableName)
        {
            try
            {
                // If the name already exists, Tables.Add throws. The columns are then not added
                // again, and the existing table keeps its rows.
                Tables.Add(strTableName);
                Tables[strTableName].Columns.Add(mstrColumn_ResponseCode, System.Type.GetType("System.String"));
                Tables[strTableName].Columns.Add(mstrColumn_ResponseText, System.Type.GetType("System.String"));
                Tables[strTableName].Columns.Add(mstrColumn_CardType, System.Type.GetType("System.String"));
                Tables[strTableName].Columns.Add(mstrColumn_CustomPOSResponseText, System.Type.GetType("System.String"));
            }
            catch (Exception ex)
            {
               
                Log.Error(AesdkMethod.GetThreadID() + "Error in CreateTable : " + ex.Message.ToString());

            }

        }

        public ResponseParam FindResponseMessage(string strCardType,string strResponseType,string strResponseMessage, ref bool isPresent)
        {
             ResponseParam responseParam = new ResponseParam();
            // Callers must check isPresent. When no row matches, the returned object still holds
            // the single-space defaults that ResponseParam sets.
            isPresent = false;

            try
            {
                if (String.IsNullOrEmpty(strCardType))
                    return responseParam;

                if (Tables.Count > 0)//if file is empty return empty
                {
                    // An unknown response type gives a null table. The Select call then throws,
                    // and that exception is logged and ends in the not-found result.
                    DataTable dtTable = Tables[strResponseType];
                    // The values are quoted inside the filter expression, so every single quote is
                    // doubled first. For example, a card type of O'NE appears as 'O''NE' in the
                    // filter. Only the first matching row is used.
                    DataRow[] aRow = dtTable.Select("CardType = '" + EscapeFilterValue(strCardType) + "' AND ResponseText = '" + EscapeFilterValue(strResponseMessage) + "'");
                    if (aRow != null && aRow.Length > 0)
                    {
                        responseParam.ResponseCode = aRow[0][mstrColumn_ResponseCode].ToString();
                        responseParam.ResponseText = aRow[0][mstrColumn_ResponseText].ToString();
                        responseParam.CardType = aRow[0][mstrColumn_CardType].ToString();
                        responseParam.CustomResponseText = aRow[0][mstrColumn_CustomPOSResponseText].ToString();
                        isPresent = true;
                        Log.Info(AesdkMethod.GetThreadID() + "In FindResponseMessage - Found");  
                        return responseParam;
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(AesdkMethod.GetThreadID() + "Error in FindResponseMessage :" + ex.Message.ToString());
            }

            return responseParam;
        }

        private static string EscapeFilterValue(string value)
        {
            // A null value stays null, and string concatenation then puts nothing between the
            // quotes.
            return value == null ? null : value.Replace("'", "''");
        }
       
        public void LoadCustomMessages()
        {
            try
            {
                bool isResponseXMLFilePresent = false;
                ResponseMessageHandler _ResponseMessageHandler = new ResponseMessageHandler();
                // The whole set is replaced rather than merged. The flag that tells whether the
                // file exists is not passed on.
                AesdkVariable.AesdkResponseMessage = _ResponseMessageHandler.LoadResponseMessageXML(ref isResponseXMLFilePresent);
            }
            catch (Exception ex)
            {
                Log.Error("Error in loading custom ResponseMessageHandler: " + ex.Message.ToString());
            }

        }



    }
}
