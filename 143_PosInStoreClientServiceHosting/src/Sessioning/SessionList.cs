using System.Collections.Generic;

namespace Pos.InStoreClientService.Hosting.Sessioning
{
    /// <summary>
    /// Sessions, e.g. those of one location.
    /// </summary>
    public class SessionList : List<Session>
    {
        public SessionList()
        {
        }

        public SessionList(IEnumerable<Session> sessions) : base(sessions)
        {
        }
    }
}
