/*
 * List of Party with a constructor that copies an existing sequence.
 */
using System.Collections.Generic;

namespace Pos.State
{
    public sealed class PartyList : List<Party>
    {
        public PartyList()
        {
        }

        public PartyList(IEnumerable<Party> parties)
            : base(parties)
        {
        }
    }
}
