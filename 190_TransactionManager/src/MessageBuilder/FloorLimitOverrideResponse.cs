/*
 * Serializable reply to a floor-limit override that carries only a SessionId next to the inherited
 * members, and its constructors set nothing of their own.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "FloorLimitOverrideResponse")]
    public class FloorLimitOverrideResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        #region "Constructor"

        public FloorLimitOverrideResponse() { }

        public FloorLimitOverrideResponse(bool IsTrainingMode) : base (true)
        {
            
        }

        #endregion       
    }
}
