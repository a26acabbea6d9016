/*
 * Part of the XML request builder holding two private indicator constants and a Dispose method.
 */
using AESDK.AES;
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Data.SQLite;
using System.Web;

namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {
        private const string mADSDK_Indicator = "2";
        private const string mADSDK_BELTETRA_Indicator = "0";
        public void Dispose()
        {
            // Dispose releases nothing itself; it only tells the runtime to skip finalizing this
            // instance.
            GC.SuppressFinalize(this);
        }
    }
}
