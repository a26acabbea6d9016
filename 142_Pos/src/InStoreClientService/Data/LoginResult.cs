/*
 * Holds the result of a login attempt in two wire forms: JSON built through Newtonsoft's
 * constructor binding, and the binary ISerialize form. In the binary form, Read and Write must
 * walk the four fields in the same order.
 */
using System;
using Syrator.Foundation;
using Pos.State;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Data
{
    public class LoginResult : ISerialize
    {
        public LoginResult()
        {
        }

        /// <summary>
        /// Newtonsoft matches JSON names to these parameters. requireConsent is bound to the
        /// "RequireFingerprintConsent" name so it lines up with the property. Missing ids fall back
        /// to 0.
        /// </summary>
        [JsonConstructor]
        public LoginResult(LoginStatus status, [JsonProperty("RequireFingerprintConsent")] bool requireConsent, int employeeId = default, int duplicateTerminalId = default)
        {
            DuplicateTerminalId = duplicateTerminalId;
            EmployeeId = employeeId;
            RequireFingerprintConsent = requireConsent;
            Status = status;
        }

        public int DuplicateTerminalId { get; private set; }
        public int EmployeeId { get; private set; }
        public bool RequireFingerprintConsent { get; private set; }
        public LoginStatus Status { get; private set; }

        /// <summary>
        /// Reads in exactly the order Write writes, because each call takes the next value from the
        /// reader. A status byte outside the declared members still casts, which gives an unnamed
        /// LoginStatus value.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            DuplicateTerminalId = reader.ReadInt32();
            EmployeeId = reader.ReadInt32();
            RequireFingerprintConsent = reader.ReadBoolean();
            Status = (LoginStatus)reader.ReadByte();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(DuplicateTerminalId);
            writer.WriteInt32(EmployeeId);
            writer.WriteBoolean(RequireFingerprintConsent);
            writer.WriteByte((Byte)Status);
        }
    }
}
