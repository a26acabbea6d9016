/*
 * Pairs an entry Id with an optional integration id, and provides a list type for many such pairs;
 * both serialize in binary and XML. In binary, the list writes its count and then each entry. Each
 * entry writes Id and then the nullable IntegrationId through null-aware calls, so a missing
 * integration comes back as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Core;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
    [Serializable]
    public class RegisterIntegration : IUniqueKeyInt32, ISerialize, IXmlSerialize
    {
        public int Id { get; set; }
        public int? IntegrationId { get; set; }

        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            this.Id = reader.ReadInt32();
            // The null-aware read matches WriteInt32Null in Write; a plain ReadInt32 here would
            // misread the stream.
            this.IntegrationId = reader.ReadInt32Null();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteInt32Null(this.IntegrationId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Id = reader.ReadInt32("Id", this.Id);
            // Both reads fall back to the current values when their elements are absent.
            this.IntegrationId = reader.ReadInt32Null("IntegrationId", IntegrationId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("Id", this.Id);
            writer.WriteInt32Null("IntegrationId", IntegrationId);
        }
        #endregion Interface Implementation
    }

    [Serializable]
    public class RegisterIntegrations : List<RegisterIntegration>, ISerialize, IXmlSerialize
    {
        #region Interface Implementation
        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Sizing Capacity from the count requires an empty list and a non-negative count,
            // otherwise List throws ArgumentOutOfRangeException.
            this.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                RegisterIntegration item = reader.ReadObject<RegisterIntegration>();
                this.Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this.Count);
            foreach (var item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Read and write both use Integration as the element name for each entry.
            reader.ReadObjectListItems("Integration", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("Integration", this);
        }
        #endregion
    }
}
