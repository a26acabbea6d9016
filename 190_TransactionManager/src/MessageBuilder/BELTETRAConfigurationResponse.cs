/*
 * Defines the XML body of a BELTETRAConfigurationResponse message: one SessionId element on top of
 * APIResponseBaseClass, with two constructors that chain to the base class.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "BELTETRAConfigurationResponse")]
    public class BELTETRAConfigurationResponse : APIResponseBaseClass
    {
        [XmlElement(ElementName = "SessionId")]
        public string SessionId { get; set; }

        public BELTETRAConfigurationResponse()
            : base()
        { }

        public BELTETRAConfigurationResponse(bool IsTrainingMode)
            : base(true)
        {
        }
    }
}
