/*
 * Holds the single optional message of a line display and adds it after the base class's fields as
 * a nullable string in both Read and Write.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class LineDisplayOptions : OwnedSettingsObject
    {
        [SerializeNull]
        private string _message;


        [DataMember]
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value, "Message"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _message = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteStringNull(_message);
        }
    }
}
