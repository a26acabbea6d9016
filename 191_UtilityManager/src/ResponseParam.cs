/*
 * Carries one response mapping. Every property starts as a single space, which is what a lookup
 * returns when no row matches.
 */
namespace UtilityManager
{
    public class ResponseParam
    {
        public string ResponseCode { get; set; }
        public string ResponseText { get; set; }
        public string CustomResponseText { get; set; }
        public string CardType { get; set; }

        public ResponseParam()
        {
            ResponseCode = " ";
            ResponseText = " ";
            CardType = " ";
            CustomResponseText = " ";
          
        }
        
    }
}
