/*
 * Reply to a list-input request, nesting a ResultLists element with one ListItem string; neither
 * constructor assigns them.
 */
using System.Xml.Serialization;

namespace TransactionManager.MessageBuilder
{
    [XmlRoot(ElementName = "ResultLists")]
    public class ResultLists
    {
        [XmlElement(ElementName = "ListItem")]
        public string ListItem { get; set; }
    }

    [XmlRoot(ElementName = "GetListInputResponse")]
    public class GetListInputResponse : APIResponseBaseClass
    {
        /// <summary>
        /// When nested, the element takes its name from this attribute, and the XmlRoot on
        /// ResultLists applies only when that class is serialized on its own.
        /// </summary>
        [XmlElement(ElementName = "ResultLists")]
        public ResultLists ResultLists { get; set; }

        #region "Constructor"

        public GetListInputResponse() { }

        public GetListInputResponse(bool IsTrainingMode):base(true)
        {
           
        }

        #endregion
    }


}
