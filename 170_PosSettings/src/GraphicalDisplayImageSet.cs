/*
 * Holds a list of image items plus an ordering mode and a set type, serializing the items first as
 * a count and objects, then the two enums.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class GraphicalDisplayImageSet : KeyedSettingsObject
    {
        private List<GraphicalDisplayImageItem> _items;
        private ImageOrderType _orderType;
        private GraphicalDisplayImageSetType _type;


        [DataMember]
        public List<GraphicalDisplayImageItem> Items
        {
            get { return _items; }
            set { SetProperty(ref _items, value, "Items"); }
        }

        [DataMember]
        public ImageOrderType OrderType
        {
            get { return _orderType; }
            set { SetProperty(ref _orderType, value, "OrderType"); }
        }

        [DataMember]
        public GraphicalDisplayImageSetType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, "Type"); }
        }

        /// <summary>
        /// Starting with an empty list lets Write read its Count on a fresh instance.
        /// </summary>
        public GraphicalDisplayImageSet()
        {
            _items = new List<GraphicalDisplayImageItem>();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            Int32 itemsCount = reader.ReadInt32();
            _items = new List<GraphicalDisplayImageItem>(itemsCount);
            for (Int32 i = 0; i < itemsCount; i++)
            {
                GraphicalDisplayImageItem item = reader.ReadObject<GraphicalDisplayImageItem>();
                _items.Add(item);
            }

            // Each enum is stored as a 32-bit int but cast through byte on both sides, so any
            // value above 255 would keep only its low eight bits; for example, 300 would be
            // written and read back as 44.
            _orderType = (ImageOrderType)(byte)reader.ReadInt32();
            _type = (GraphicalDisplayImageSetType)(byte)reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(_items.Count);
            foreach (GraphicalDisplayImageItem item in _items)
            {
                writer.WriteObject(item);
            }

            // Write widens the byte back to int, so the stream holds values 0 to 255 in four
            // bytes, which is what Read's ReadInt32 expects.
            writer.WriteInt32((int)(byte)_orderType);
            writer.WriteInt32((int)(byte)_type);
        }
    }
}
