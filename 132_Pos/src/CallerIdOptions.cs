/*
 * Holds one terminal's caller ID device settings and persists them in two forms: a positional
 * binary stream through ISerialize and named XML elements through IXmlSerialize. The binary Read
 * and Write must keep the same field order, because the values carry no names. LineCount is worked
 * out from Model each time instead of being stored, so it is excluded from serialization.
 */
using System;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Microsoft.Win32;
using Pos.Resources;

namespace Pos
{
    [Serializable]
    public class CallerIdOptions : ISerialize, IXmlSerialize
    {
        #region Properties
        public int TerminalId { get; set; }
        public CallerIdModel Model { get; set; }
        public CallerIdInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Fixed at 6, the largest count LineCount returns, and excluded from serialization so it
        /// is never persisted.
        /// </summary>
        [SerializeIgnore]
        public readonly int LineCountMaximum = 6;
        
        [XmlSerializeDefault("0")]
        public int ComPort { get; set; }

        [XmlSerializeDefault("true")]
        public bool ReverseCallerName { get; set; }

        [SerializeIgnore]
        public int LineCount
        {
            // Rochelle2045 gives 6 lines and Rochelle2050 gives 4. Any other model value gives 0,
            // including an unrecognized integer cast in during a read.
            get
            {
                if (this.Model == CallerIdModel.Rochelle2045)
                    return 6;
                else if (this.Model == CallerIdModel.Rochelle2050)
                    return 4;
                else // Unknown
                    return 0;
            }
        }
        #endregion Properties

        #region ISerialize Members
        void ISerialize.Read(IReader reader)
        {
            TerminalId = reader.ReadInt32();
            // Enums travel as Int32. The cast accepts any integer, so an unrecognized stored value
            // becomes an undefined model rather than an error.
            Model = (CallerIdModel)reader.ReadInt32();
            this.InterfaceType = (CallerIdInterfaceType)reader.ReadInt32();
            ComPort = reader.ReadInt32();
            ReverseCallerName = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(TerminalId);
            writer.WriteInt32((int)Model);
            writer.WriteInt32((int)this.InterfaceType);
            writer.WriteInt32(ComPort);
            writer.WriteBoolean(ReverseCallerName);
        }
        #endregion

        #region IXmlSerialize Members
        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The second argument is the fallback. TerminalId, Model and InterfaceType keep their
            // current values, while ComPort and ReverseCallerName fall back to 0 and true,
            // matching their XmlSerializeDefault attributes.
            TerminalId = reader.ReadInt32("TerminalId", TerminalId);
            Model = reader.ReadEnum<CallerIdModel>("Model", Model);
            this.InterfaceType = reader.ReadEnum<CallerIdInterfaceType>("InterfaceType", this.InterfaceType);
            ComPort = reader.ReadInt32("ComPort", 0);
            ReverseCallerName = reader.ReadBoolean("ReverseCallerName", true);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("TerminalId", TerminalId);
            writer.WriteEnum<CallerIdModel>("Model", Model);
            writer.WriteEnum<CallerIdInterfaceType>("InterfaceType", this.InterfaceType);
            writer.WriteInt32("ComPort", ComPort, 0);
            writer.WriteBoolean("ReverseCallerName", ReverseCallerName, true);
        }
        #endregion IXmlSerialize Members
    }

}
