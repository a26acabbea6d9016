/*
 * Carries login data of one type for a target employee, with an optional consent date. Write emits
 * the base fields, the Int32 employee id, the type as a single byte, the raw byte data and the
 * nullable date. Read reads them in that order, so the byte array stays between the type and the
 * date in both methods.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State.Data;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sets an employee's login data of a login type, with the date consent was given when there is one.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetLoginRequest : RequestBase
    {
        public int TargetEmployeeId { get; private set; }

        public LoginType Type { get; private set; }

        public byte[] Data { get; private set; }

        /// <summary>
        /// Null when there is no consent date, so it goes through ReadDateTimeNull and
        /// WriteDateTimeNull rather than the plain DateTime pair.
        /// </summary>
        public DateTime? ConsentDate { get; private set; }

        public SetLoginRequest()
        {
        }

        [JsonConstructor]
        public SetLoginRequest(int targetEmployeeId, LoginType type, byte[] data, DateTime? consentDate)
        {
            TargetEmployeeId = targetEmployeeId;
            Type = type;
            Data = data;
            ConsentDate = consentDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            TargetEmployeeId = reader.ReadInt32();
            Type = (LoginType)reader.ReadByte();
            Data = reader.ReadByteArray();
            ConsentDate = reader.ReadDateTimeNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(TargetEmployeeId);
            writer.WriteByte((byte)Type);
            writer.WriteByteArray(Data);
            writer.WriteDateTimeNull(ConsentDate);
        }
    }
}
