/*
 * Sends a list of audits whose entries may be credit card, gift card or security audits. Write
 * puts a one-byte type tag before each audit, and Read uses that tag to choose the concrete type
 * to deserialize. The tag table in both methods must therefore agree.
 */
using System.Collections.Generic;
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Auditing;

namespace Pos.InStoreClientService.Message
{
    public class AddAuditsRequest : RequestBase
    {
        private List<Audit> _audits;

        public List<Audit> Audits { get { return _audits; } } 

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddAuditsRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AddAuditsRequest(List<Audit> audits)
        {
            _audits = audits;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The count prefix sizes the list, so a count of zero yields an empty list rather than
            // null.
            var count = reader.ReadInt32();
            _audits = new List<Audit>(count);
            for (var i = 0; i < count; i++)
            {
                Audit audit;
                var auditType = reader.ReadByte();
                if (auditType == 0)
                {
                    audit = reader.ReadObject<CreditCardAudit>();
                }
                else if (auditType == 1)
                {
                    audit = reader.ReadObject<GiftCardAudit>();
                }
                else if (auditType == 2)
                {
                    audit = reader.ReadObject<SecurityAudit>();
                }
                else
                {
                    // A tag other than 0, 1 or 2 stops reading with an exception, and the audits
                    // read before it stay in the list.
                    throw new InvalidDerivedTypeException();
                }

                _audits.Add(audit);
            }
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The audit list must be set before Write, because the parameterless constructor
            // leaves it null.
            writer.WriteInt32(_audits.Count);
            foreach (var audit in _audits)
            {
                // The type checks run in order. A type deriving from one of these classes gets
                // that class's tag; a subclass of GiftCardAudit, for example, is written with tag
                // 1 and read back through ReadObject<GiftCardAudit>.
                if (audit is CreditCardAudit)
                {
                    writer.WriteByte(0);
                }
                else if (audit is GiftCardAudit)
                {
                    writer.WriteByte(1);
                }
                else if (audit is SecurityAudit)
                {
                    writer.WriteByte(2);
                }
                else
                {
                    throw new InvalidDerivedTypeException();
                }

                writer.WriteObject(audit);
            }
        }
    }
}
