namespace Syrator.Payment.DrameMex.Responses
{
    /// <summary>
    /// Subclasses implement FromXml to fill their own fields, plus ErrorData and ResponseCode, from
    /// the root element of a processor reply.
    /// </summary>
    public abstract class DrameMexResponse
    {
        /// <summary>
        /// The error data returned.
        /// </summary>
        public string ErrorData { get; set; }

        /// <summary>
        /// The response code.
        /// </summary>
        public string ResponseCode { get; set; }
        
        /// <summary>
        /// Parses the Xml response into this class.
        /// </summary>
        /// <param name="rootElement"></param>
        public abstract void FromXml(System.Xml.Linq.XElement rootElement);
    }
}
