/*
 * Holds one keyed reference to an image by integer id and adds that id as a 32-bit value after the
 * base class's fields when read or written.
 */
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class GraphicalDisplayImage : KeyedSettingsObject
    {
        private int _imageId;

        [DataMember]
        public int ImageId
        {
            get { return _imageId; }
            set { SetProperty(ref _imageId, value, "ImageId"); }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _imageId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_imageId);
        }
    }
}
