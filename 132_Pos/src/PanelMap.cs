/*
 * Maps Guid keys to panels. It is marked SerializeIgnore and XmlSerializeIgnore, which keep it out
 * of both serializers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    [SerializeIgnore]
    [XmlSerializeIgnore]
    public sealed class PanelMap : Dictionary<Guid, Panel>
    {
        public PanelMap() { }

        public PanelMap(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
