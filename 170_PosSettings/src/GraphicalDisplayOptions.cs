/*
 * Holds settings for a graphical customer display: an image set for active use and one for idle
 * time, an idle image duration, an enable flag, a left and top position, and a flag for suggesting
 * an ideal order. Both image sets are nested objects created empty in the constructor and replaced
 * by Read. The remaining values follow as fixed-width ints and booleans, in the same order in Read
 * and Write.
 */
using System;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
    [DataContract]
    public class GraphicalDisplayOptions : OwnedSettingsObject
    {
        private GraphicalDisplayImageSet _activeImages;
        private GraphicalDisplayImageSet _idleImages;
        private int _idleImageDisplayDuration;
        private bool _isEnabled;
        private int _left;
        private bool _suggestIdealOrder;
        private int _top;


        [DataMember]
        public GraphicalDisplayImageSet ActiveImages
        {
            get { return _activeImages; }
            set { SetProperty(ref _activeImages, value, "ActiveImages"); }
        }

        [DataMember]
        public Int32 IdleImageDisplayDuration
        {
            get { return _idleImageDisplayDuration; }
            set { SetProperty(ref _idleImageDisplayDuration, value, "IdleImageDisplayDuration"); }
        }

        [DataMember]
        public GraphicalDisplayImageSet IdleImages
        {
            get { return _idleImages; }
            set { SetProperty(ref _idleImages, value, "IdleImages"); }
        }

        [DataMember]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, "IsEnabled"); }
        }

        /// <summary>
        /// Left and Top are stored as 32-bit ints and written separately, with the suggestion flag
        /// between them in the stream.
        /// </summary>
        [DataMember]
        public int Left
        {
            get { return _left; }
            set { SetProperty(ref _left, value, "Left"); }
        }

        [DataMember]
        public bool SuggestIdealOrder
        {
            get { return _suggestIdealOrder; }
            set { SetProperty(ref _suggestIdealOrder, value, "SuggestIdealOrder"); }
        }

        [DataMember]
        public int Top
        {
            get { return _top; }
            set { SetProperty(ref _top, value, "Top"); }
        }

        /// <summary>
        /// Both image sets start as empty instances, so a new object already holds the two nested
        /// sets that Write emits.
        /// </summary>
        public GraphicalDisplayOptions()
        {
            _activeImages = new GraphicalDisplayImageSet();
            _idleImages = new GraphicalDisplayImageSet();
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Active images come before idle images here and in Write, and swapping one side would
            // load each set into the other's slot.
            _activeImages = reader.ReadObject<GraphicalDisplayImageSet>();
            _idleImages = reader.ReadObject<GraphicalDisplayImageSet>();
            _idleImageDisplayDuration = reader.ReadInt32();
            _isEnabled = reader.ReadBoolean();
            _left = reader.ReadInt32();
            _suggestIdealOrder = reader.ReadBoolean();
            _top = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteObject(_activeImages);
            writer.WriteObject(_idleImages);
            writer.WriteInt32(_idleImageDisplayDuration);
            writer.WriteBoolean(_isEnabled);
            writer.WriteInt32(_left);
            writer.WriteBoolean(_suggestIdealOrder);
            writer.WriteInt32(_top);
        }
    }
}
