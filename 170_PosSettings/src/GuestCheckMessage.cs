/*
 * Describes a message printed on a guest check: its text, its horizontal alignment and whether it
 * is shown. Property setters route through SetProperty, and Read and Write stream the three values
 * after the base settings data, so both methods must keep the same sequence.
 */
using Syrator.Foundation;
using System;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class GuestCheckMessage : SettingsObject
    {
        private HorizontalAlignment _alignment;
        private bool _isEnabled;
        [SerializeNull]
        private string _message;

        [DataMember]
        public HorizontalAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                SetProperty(ref _alignment, value, "Alignment");
            }
        }

        [DataMember]
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                SetProperty(ref _isEnabled, value, "IsEnabled");
            }
        }

        [DataMember]
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                SetProperty(ref _message, value, "Message");
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The enum travels as its Int32 value; the cast accepts any integer, including one not
            // defined in HorizontalAlignment.
            _alignment = (HorizontalAlignment)reader.ReadInt32();
            _isEnabled = reader.ReadBoolean();
            // Message may be null, hence the null-aware string read.
            _message = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32((Int32)_alignment);
            writer.WriteBoolean(_isEnabled);
            writer.WriteStringNull(_message);
        }
    }
}
