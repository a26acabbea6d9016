/*
 * Holds the data for one host exchange as settable properties with no logic: the HostRequest sent,
 * the HostResponse received, two URLs, a timeout and several status and identifying strings.
 */
using ServiceManager.ResponseHandler;

namespace TransactionManager.MessageBuilder
{
    public class CommDataLayer
    {
        public string Request_Type { get; set; }
        public string Thread_Id { get; set; }
        public HostRequest Request { get; set; }
        public string Primary_URL { get; set; }
        public string Secondary_URL { get; set; }
        /// <summary>
        /// Kept as a string, so any parsing to a number and its units are left to the code that
        /// reads it.
        /// </summary>
        public string TimeOut { get; set; }
        public HostResponse Response { get; set; }
        public string ServerStatusCode { get; set; }
        public string POS_Name { get; set; }
        public string Mac_ID { get; set; }
        public string URL_Status { get; set; }
    }
}
