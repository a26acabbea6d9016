/*
 * Converts feature flags between the Syrator FeatureFlag type and the Pos FeatureFlag type by
 * copying Name and Value into new instances. The dictionary versions rebuild keys from each flag's
 * Name rather than the source keys, so two flags sharing a name make ToDictionary throw.
 */
using System.Collections.Generic;
using System.Linq;
using SyratorFeatureFlag = Syrator.FeatureFlags.Abstractions.FeatureFlag;
using PosFeatureFlag = Pos.InStoreClientService.Data.FeatureFlag;

namespace Pos.InStoreClientService.Utilities
{
    public static class FeatureFlagsExtensions
    {
        public static SyratorFeatureFlag ToFeatureFlag(this PosFeatureFlag flag)
        {
            return new SyratorFeatureFlag(flag.Name, flag.Value);
        }

        public static Dictionary<string, SyratorFeatureFlag> ToFeatureFlags(this IDictionary<string, PosFeatureFlag> flags)
        {
            return flags.Values.ToDictionary(flag => flag.Name, flag => new SyratorFeatureFlag(flag.Name, flag.Value));
        }

        public static Dictionary<string, PosFeatureFlag> ToPosFeatureFlags(this IDictionary<string, SyratorFeatureFlag> flags)
        {
            return flags.Values.ToDictionary(flag => flag.Name, flag => new PosFeatureFlag(flag.Name, flag.Value));
        }
    }
}
