/*
 * Message carrying one serialized path string for an application to start.
 */
using System.Runtime.Serialization;

namespace Pos.InterprocessCommunication.Messages
{
    [DataContract]
    public class StartApplicationMessage : InterprocessMessage
    {
        [DataMember]
        public string ApplicationPath { get; set; }
    }
}
