using System.Collections.Generic;
using Pos.Alerting;

namespace Pos.InStore.Messages
{
    /// <summary>
    /// One change to the store's alert rules: an added rule or new settings carry the whole rule,
    /// a delete only its id.
    /// </summary>
    public class AlertUpdatedMessage
    {
        public AlertUpdateType UpdateType { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public AlertType AlertType { get; set; }
        public AlertSettings Settings { get; set; }
        public List<int> RoleIds { get; set; } = new List<int>();
    }
}
