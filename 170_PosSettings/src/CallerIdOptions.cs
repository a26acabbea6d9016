/*
 * Holds caller ID settings (port, interface type, model, caller name order, terminal) as
 * properties whose setters go through SetProperty. Read and Write move the five fields in one
 * fixed order after the base class's own data, so the two methods must stay in step.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
    [DataContract]
    public class CallerIdOptions : OwnedSettingsObject
    {
        /// <summary>
        /// ComPort, InterfaceType and TerminalId are nullable and use the reader and writer calls
        /// ending in Null; Model and ReverseCallerName use the plain calls.
        /// </summary>
        private int? _comPort;
        private CallerIdInterfaceType? _interfaceType;
        private CallerIdModel _model;
        private bool _reverseCallerName;
        private int? _terminalId;

        [DataMember]
        public int? ComPort
        {
            get { return _comPort; }
            set
            {
                SetProperty(ref _comPort, value);
            }
        }

        [DataMember]
        public CallerIdInterfaceType? InterfaceType
        {
            get { return _interfaceType; }
            set
            {
                SetProperty(ref _interfaceType, value);
            }
        }

        [DataMember]
        public CallerIdModel Model
        {
            get { return _model; }
            set
            {
                SetProperty(ref _model, value);
            }
        }

        [DataMember]
        public bool ReverseCallerName
        {
            get { return _reverseCallerName; }
            set
            {
                SetProperty(ref _reverseCallerName, value);
            }
        }

        [DataMember]
        public int? TerminalId
        {
            get { return _terminalId; }
            set
            {
                SetProperty(ref _terminalId, value);
            }
        }

        #region ISettableSettingsObject Members

        /// <summary>
        /// Assigns the backing fields directly rather than through the properties, so SetProperty
        /// is not called while loading. The read order must match Write call for call, or each
        /// later value takes the bytes of an earlier one.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _comPort = reader.ReadInt32Null();
            // The interface type is stored as a nullable byte, and the cast back accepts any byte,
            // including one that no CallerIdInterfaceType member names.
            _interfaceType = (CallerIdInterfaceType?)reader.ReadByteNull();
            _model = (CallerIdModel)reader.ReadByte();
            _reverseCallerName = reader.ReadBoolean();
            _terminalId = reader.ReadInt32Null();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32Null(_comPort);
            writer.WriteByteNull((byte?)_interfaceType);
            writer.WriteByte((byte)_model);
            writer.WriteBoolean(_reverseCallerName);
            writer.WriteInt32Null(_terminalId);
        }

        #endregion
    }
}
