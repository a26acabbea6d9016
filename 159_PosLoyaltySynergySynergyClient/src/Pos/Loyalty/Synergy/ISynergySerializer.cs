/*
 * Converts values to strings and parses strings into SynergyBaseResponse-derived types.
 */
namespace Pos.Loyalty.Synergy
{
    internal interface ISynergySerializer
    {
        string Serialize<T>(T value);

        T Deserialize<T>(string responseString) where T : SynergyBaseResponse;
    }
}
