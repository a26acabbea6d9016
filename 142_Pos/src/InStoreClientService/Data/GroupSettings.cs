/*
 * Adds nothing to GroupClientSettings; it only gives that type a name in this namespace.
 */
using Pos.Groups;

namespace Pos.InStoreClientService.Data
{
    public class GroupSettings : GroupClientSettings
    {
        public GroupSettings()
        {
        }
    }
}
