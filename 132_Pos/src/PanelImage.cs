/*
 * Places a stored image on a panel, identified by an integer id and drawn with a stretch mode.
 * Both forms run the base first. The binary form then writes the id and the stretch as two Int32
 * values, and the XML form uses 0 and None as the defaults on both sides.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class PanelImage : PanelControl
    {
        #region Properties

        [XmlSerializeDefault("0")]
        public int ImageId { get; set; }
        [XmlSerializeDefault("ImageStretch.None")]
        public ImageStretch Stretch { get; set; }

        #endregion

        #region Constructors

        public PanelImage()
            : base(PanelControlType.Image)
        {
        }

        #endregion

        #region Serialization

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ImageId = reader.ReadInt32();
            // The enum is cast through int, so the stored number must match an ImageStretch member
            // value to mean anything.
            Stretch = (ImageStretch)reader.ReadInt32();
        }
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(ImageId);
            writer.WriteInt32((int)Stretch);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ImageId = reader.ReadInt32("ImageId", 0);
            Stretch = reader.ReadEnum("Stretch", ImageStretch.None);
        }
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ImageId", ImageId, 0);
            writer.WriteEnum("Stretch", Stretch, ImageStretch.None);
        }

        #endregion
    }
}
