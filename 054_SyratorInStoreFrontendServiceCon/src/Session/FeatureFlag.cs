/*
 * A named boolean switch that defaults to false when unset.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    public class FeatureFlag
    {
        public string Name { get; set; }

        public bool Value { get; set; }
    }
}
