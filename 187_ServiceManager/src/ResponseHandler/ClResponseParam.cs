namespace ServiceManager.ResponseHandler
{
    /// <summary>
    /// This class object contains all the response message parameters:
    /// response code, custom POS response text, response text and card type columns of the response message xml table
    /// </summary>
    public class ClResponseParam
    {
        /// <summary>
        /// Each property mirrors the column of the same name; after a failed lookup all four hold a
        /// single space.
        /// </summary>
        public string ResponseCode
        {
            get;
            set;
        }
        public string ResponseText
        {
            get;
            set;
        }
        public string CustomPOSResponseText
        {
            get;
            set;
        }
        public string CardType
        {
            get;
            set;
        }
    }
}
