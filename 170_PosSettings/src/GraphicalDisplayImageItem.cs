/*
 * Pairs a day part id with a list of image references and serializes them as the id, then an image
 * count, then each image object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class GraphicalDisplayImageItem : KeyedSettingsObject
    {
        private int _dayPartId;
        private List<GraphicalDisplayImage> _images;


        [DataMember]
        public int DayPartId
        {
            get { return _dayPartId; }
            set { SetProperty(ref _dayPartId, value, "DayPartId"); }
        }

        [DataMember]
        public List<GraphicalDisplayImage> Images
        {
            get { return _images; }
            set { SetProperty(ref _images, value, "Images"); }
        }


        /// <summary>
        /// The list starts empty, so Write, which reads its Count, works on a new instance.
        /// </summary>
        public GraphicalDisplayImageItem()
        {
            _images = new List<GraphicalDisplayImage>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _dayPartId = reader.ReadInt32();

            // The count both bounds the loop and presets the capacity: for a stored count of 2,
            // two images are read in order and appended, and a count of 0 gives an empty list.
            Int32 imagesCount = reader.ReadInt32();
            _images = new List<GraphicalDisplayImage>(imagesCount);
            for (Int32 i = 0; i < imagesCount; i++)
            {
                GraphicalDisplayImage image = reader.ReadObject<GraphicalDisplayImage>();
                _images.Add(image);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_dayPartId);

            writer.WriteInt32(_images.Count);
            foreach (GraphicalDisplayImage image in _images)
            {
                writer.WriteObject(image);
            }
        }
    }
}
